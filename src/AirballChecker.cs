/*
 * Reports an airball to HoopGameManager whenever any collider enters this trigger.
 */
using UnityEngine;

public class AirballChecker : MonoBehaviour
{
    private void OnTriggerEnter(Collider other) {
        if(HoopGameManager.Instance!=null)
        {
            HoopGameManager.Instance.Airball();
        }
    }
}
