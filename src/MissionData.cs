/*
 * Serializable mission data: an array of goals, each pairing a goal type with an integer value.
 */
using UnityEngine;
using UnityEngine.Serialization;
using Object = UnityEngine.Object;

[System.Serializable]
public class MissionData
{
    public GoalData[] goals;
}

[System.Serializable]
public class GoalData
{
    public GoalTypes type;
    public int value;
}
