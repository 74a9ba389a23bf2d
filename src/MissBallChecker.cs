using UnityEngine;
using TalraTia.Tech;

public class MissBallChecker : MonoBehaviour
{
	
	
	void OnCollisionEnter(Collision collider)
	{
		// Ball objects must be named by their shot index; any other name makes int.Parse throw
		// before the tag is checked.
		int index = int.Parse(collider.gameObject.name);
		
		if (collider.gameObject.tag == "playerBall")
		{
			// Guards collisions that occur when no manager exists in the scene.
			if (HoopGameManager.Instance != null)
				HoopGameManager.Instance.MissBall(index, collider.gameObject);
		}else if (collider.gameObject.tag == "opponentBall")
		{
			if (HoopGameManager.Instance != null)
				HoopGameManager.Instance.OpponentMissBall(index, collider.gameObject);
		}
		
	}
}
