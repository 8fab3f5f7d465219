using UnityEngine;

/// <summary>
/// Counts the attackers that remain.
/// </summary>
public class SpawnController : MonoBehaviour
{
    public int EnemiesRemain;

    public bool HaveAttackers()
    {
        return EnemiesRemain > 0;
    }
}
