/*
 * Holds the mission list and builds localized mission descriptions. Missions repeat in order as
 * levels rise, starting at level 1. Each description joins a translated verb, the number and a
 * translated noun phrase, and a goal type without a case gives an empty string.
 */
using Lean.Localization;
using UnityEngine;

[CreateAssetMenu(fileName = "MissionDefinition", menuName = "Data/MissionDefinition")]
public class MissionDefinition : ScriptableObject
{
    public MissionData[] missions;

    public MissionData GetMissionData(int level)
    {
        // With 4 missions, levels 1 and 5 both get the first one. Level must be at least 1, since
        // level 0 gives index -1 because the C# remainder keeps its sign.
        return missions[(level - 1) % missions.Length];
    }
    
    public static string GetMissionDescription(GoalTypes type, int value)
    {
        switch (type)
        {
            case GoalTypes.points:
                return LeanLocalization.GetTranslationText("Score") + " " + value + " " + LeanLocalization.GetTranslationText("points");
               
            case GoalTypes.pointsInRow:
                return LeanLocalization.GetTranslationText("Make") + " " + value + " " + LeanLocalization.GetTranslationText("shots in a row");
                
            case GoalTypes.perfect:
                return LeanLocalization.GetTranslationText("Make") + " " + value + " " + LeanLocalization.GetTranslationText("perfects");
            
            case GoalTypes.perfectInRow:
                return LeanLocalization.GetTranslationText("Make") + " " + value + " " + LeanLocalization.GetTranslationText("perfects in a row");
             
            case GoalTypes.moneyInGame:
                return LeanLocalization.GetTranslationText("Make") + " " + value + " " + LeanLocalization.GetTranslationText("money balls");
            
            default:
                return "";
        }
    }
}
