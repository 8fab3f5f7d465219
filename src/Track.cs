using System;
using UnityEngine;

/// <summary>
/// A track mark left by a fast unit.
/// </summary>
public class Track : MonoBehaviour
{
    public DateTime CreationTime { get; private set; }

    void Awake()
    {
        CreationTime = DateTime.Now;
    }
}
