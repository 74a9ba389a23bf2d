using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The rank screen after a won match: one row per entry, best first, the player's row marked.
/// </summary>
public class RankUI : MonoBehaviour
{
	public Text[] rows;

	void OnEnable()
	{
		Refresh();
	}

	public void Refresh()
	{
		var ranks = RankManager.GetRanks();
		for (int i = 0; i < rows.Length; i++)
		{
			rows[i].text = i < ranks.Count ? (i + 1) + ". " + ranks[i].name + " " + ranks[i].score + (ranks[i].isPlayer ? " <" : "") : "";
		}
	}
}
