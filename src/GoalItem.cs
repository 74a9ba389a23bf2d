using TMPro;
using UnityEngine;

/// <summary>
/// One mission goal row; MissionComplete reveals the tick or the cross after a round.
/// </summary>
public class GoalItem : MonoBehaviour
{
    public TextMeshProUGUI _text;
    public GameObject _imageTick;
    public GameObject _imageCross;

    public void SetGoal(GoalTypes type, int value)
    {
        _text.text = MissionDefinition.GetMissionDescription(type, value);
        _imageTick.SetActive(false);
        _imageCross.SetActive(false);
    }
}
