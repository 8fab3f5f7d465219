using UnityEngine;

/// <summary>
/// The metal in a wreck.
/// </summary>
public class Metal : MonoBehaviour
{
    public int Amount;
}
