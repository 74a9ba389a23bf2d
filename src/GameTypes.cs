/*
 * Declares shared game modes, phases, score kinds and two small data structs; none of them carries
 * behavior.
 */
using UnityEngine;
using DG.Tweening;
using System;
using TalraTia.Tech;

public enum GameMode { single, ai_mode_1, ai_mode_2 };

#region SV
/// <summary>
/// Serializable, so Unity can store and edit these string key-value pairs in the inspector.
/// </summary>
[System.Serializable]
public struct ScenePair
{
    public string Key;
    public string Value;
}
#endregion

#region CE
public enum GamePhase
{
    MAIN_MENU,
    GAME,
    SUCCESS,
    FAILURE,
    COMPLETE,
    PAUSE
}

public enum SCORE_TYPE
{
	normal,
	perfect,
	moneyBall,
	combo
}


/// <summary>
/// Pairs a transform with a stored rotation and position.
/// </summary>
public struct ObjectResetPositions
{
	public Transform obj;
	public Quaternion rot;
	public Vector3 pos;
}
#endregion
