/*
 * Reports balls that hit this collider as misses. The ball's name gives its shot index, and its
 * tag decides whether a player miss or an opponent miss is recorded.
 */
using UnityEngine;
using TalraTia.Tech;

public class MissBallChecker : MonoBehaviour
{
	
	
	void OnCollisionEnter(Collision collision)
	{
		// int.Parse throws for names that are not integers.
		int index = int.Parse(collision.gameObject.name);
		
		if (collision.gameObject.tag == "playerBall")
		{
			if (HoopGameManager.Instance != null)
				HoopGameManager.Instance.MissBall(index, collision.gameObject);
		}else if (collision.gameObject.tag == "opponentBall")
		{
			if (HoopGameManager.Instance != null)
				HoopGameManager.Instance.OpponentMissBall(index, collision.gameObject);
		}
		
	}
}
