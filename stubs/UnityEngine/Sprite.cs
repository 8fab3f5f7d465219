// Stand-in for Unity's Sprite: a blank placeholder picture.
namespace UnityEngine
{
    public class Sprite : Object
    {
    }
}
