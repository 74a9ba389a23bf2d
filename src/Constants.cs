/*
 * Holds the storage key strings that GameManager passes to BinaryPrefs to save the level,
 * progression, high score, accuracy, coins and offline levels, the offline timestamp and the coin
 * count.
 */
using UnityEngine;

public class Constants
{
    public static string CurrentLevel = "CURRENTLEVEL_PREF";
    public static string CurrentProgression = "CURRENTPROGRESSION_PREF";

    public static string HighScore = "HIGHSCORE_PREF";
    public static string AccuracyLevel = "ACCURACYLEVEL_PREF";
    public static string CoinsLevel = "COINSLEVEL_PREF";
    public static string OfflineLevel = "OFFLINELEVEL_PREF";

    public static string OfflineTime = "OFFLINETIME_PREF";

    public static string Coins = "COINS_PREF";
}
