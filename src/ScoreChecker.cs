using UnityEngine;

/// <summary>
/// The hoop's trigger: a ball that enters it scores for the side that threw it.
/// </summary>
public class ScoreChecker : MonoBehaviour
{
	void OnTriggerEnter(Collider other)
	{
		// Balls are named by their shot index, as MissBallChecker reads them.
		int index = int.Parse(other.gameObject.name);

		if (other.gameObject.tag == "playerBall")
		{
			if (HoopGameManager.Instance != null)
				HoopGameManager.Instance.AddScore(index);
			else if (GameManager.Instance != null)
				GameManager.Instance.AddScore(index);
		}
		else if (other.gameObject.tag == "opponentBall")
		{
			if (HoopGameManager.Instance != null)
				HoopGameManager.Instance.AddOpponentScore(index);
		}
	}
}
