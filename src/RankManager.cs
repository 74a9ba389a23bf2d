using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// The player's rank score and a few rivals' scores, kept in PlayerPrefs. A level-up draws new
/// rivals around the player's score.
/// </summary>
public static class RankManager
{
	const int Rivals = 4;
	const string PlayerKey = "rankScore";
	const string RivalKey = "rankRival";

	public static void GenerateNewRanks()
	{
		int playerScore = PlayerPrefs.GetInt(PlayerKey, 0);
		for (int i = 0; i < Rivals; i++)
		{
			PlayerPrefs.SetInt(RivalKey + i, Mathf.Max(0, playerScore + Random.Range(-40, 41)));
		}
	}

	public static void UpdatePlayerScore(int value)
	{
		PlayerPrefs.SetInt(PlayerKey, PlayerPrefs.GetInt(PlayerKey, 0) + value);
	}

	/// <summary>
	/// Best first; rivals are drawn on the first read.
	/// </summary>
	public static List<(string name, int score, bool isPlayer)> GetRanks()
	{
		if (!PlayerPrefs.HasKey(RivalKey + 0))
			GenerateNewRanks();

		var ranks = new List<(string name, int score, bool isPlayer)> { ("You", PlayerPrefs.GetInt(PlayerKey, 0), true) };
		for (int i = 0; i < Rivals; i++)
		{
			ranks.Add(("Rival " + (i + 1), PlayerPrefs.GetInt(RivalKey + i, 0), false));
		}
		return ranks.OrderByDescending(r => r.score).ToList();
	}
}
