using UnityEngine;

/// <summary>
/// The menu's choices that the match reads: the level that a win marks "Done", the names on the score
/// texts, and whether the loading screen opens the online game.
/// </summary>
public class Menue : MonoBehaviour
{
    public static string level_name = "Level 1";
    public static string PlayerName = "Player";
    public static string ComputerName = "Computer";
    public static bool IsOnline = false;
}
