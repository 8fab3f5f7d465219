// Stand-in for Unity's AudioSource: plays nothing, playing from the start.
namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        public bool isPlaying = true;

        public void Stop()
        {
            isPlaying = false;
        }
    }
}
