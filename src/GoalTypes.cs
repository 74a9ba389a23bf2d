/*
 * Enumerates goal kinds: points, streaks, perfect shots, money, shots and totals.
 */
using UnityEngine;

public enum GoalTypes
{
    points,
    pointsInRow,
    perfect,
    perfectInRow,
    noUse,
    moneyInGame,
    shots,
    totalPoints
}
