using UnityEngine;

/// <summary>
/// The player's script. The enemy scripts find it with FindObjectOfType and lower hp when they touch
/// the player.
/// </summary>
public class FPSShoot : MonoBehaviour
{
    public float hp;
}
