/*
 * Holds the leaderboard identifier as a shared static string.
 */
using UnityEngine;

public class GlobalConstants : MonoBehaviour
{
    public static string leaderBoardId = "com.money.alltime";
}
