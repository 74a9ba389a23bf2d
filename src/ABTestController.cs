/*
 * Holds the active A/B test as one static string and exposes one flag per variant. Each flag is
 * true only when test matches its name exactly, and the names all differ, so at most one flag is
 * on at a time. Nothing here sets test; SceneLoader reads it to choose the start scene.
 */
using UnityEngine;
using Random = UnityEngine.Random;

public class ABTestController : MonoBehaviour

{
    /// <summary>
    /// A null or unmatched value leaves every flag false.
    /// </summary>
    public static string test;

    public static bool ContreAdFrequency
    {
        get { return test == "ContreAdFrequency"; }
    }

    public static bool SimplifiedUI
    {
        get { return test == "SimplifiedUI"; }
    }

    public static bool ImprovedTutorial
    {
        get { return test == "ImprovedTutorial"; }
    }

    public static bool HapticsRewardsWording
    {
        get { return test == "HapticsRewardsWording"; }
    }

    public static bool AiMode1 {
        get { return test == "AiMode1"; }
    }

    public static bool AiMode2 {
        get { return test == "AiMode2"; }
    }
    
    public static bool NewProgression {
        get { return test == "NewProgression"; }
    }
    
    public static bool NewProgressionWithAds {
        get { return test == "NewProgressionWithAds"; }
    }
    
    public static bool NewMissions {
        get { return test == "NewMissions"; }
    }
    
    public static bool IncrementalSystem {
        get { return test == "IncrementalSystem"; }
    }
}
