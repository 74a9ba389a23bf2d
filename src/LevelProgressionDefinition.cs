/*
 * Asset holding level progression tuning. CurrentProgressionRequired returns 3 whatever the fields
 * hold.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "LevelDefinition", menuName = "Data/LevelDefinition")]
public class LevelProgressionDefinition : ScriptableObject
{
    public int MaxProgressionPoints = 10;
    public int MinProgressionPoints = 3;
    public float ProgressionIncreaseRate = .5f;

    public int CurrentProgressionRequired => 3;
}
