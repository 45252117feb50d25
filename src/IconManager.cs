using UnityEngine;

/// <summary>
/// The attacks the player owns, shown as icons.
/// </summary>
public class IconManager : MonoBehaviour
{
    public static int AttackNumber = 1;
    // The attack categories Movement.Shuffle may offer.
    public static int[] Attack_idx = { 3, 4, 5, 7, 8 };
    // 1-based: the categories owned, in the order they were taken. The power shot is owned from the start.
    public static int[] AttacksList = { 0, 3, 0, 0, 0, 0 };
}
