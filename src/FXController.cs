/*
 * Holds the explosion template and the music source set up by the scene builder; each explosion is
 * an unrotated copy of the template placed at the given point.
 */
using UnityEngine;

/// <summary>
/// Explosions and the level's music.
/// </summary>
public class FXController : MonoBehaviour
{
    public GameObject ExplosionPrefab;
    public AudioSource Music;

    public void CreateUnitExplosion(Vector3 position)
    {
        Instantiate(ExplosionPrefab, position, Quaternion.identity);
    }

    public void MusicStop()
    {
        Music.Stop();
    }
}
