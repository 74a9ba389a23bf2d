/*
 * Plays collisionAudio through HoopGameManager on every collision, when a HoopGameManager exists.
 */
using UnityEngine;

public class CollisionHandler : MonoBehaviour
{
    public AudioClip collisionAudio;
    void OnCollisionEnter(Collision collision)
    {
        if(HoopGameManager.Instance!=null)
        {
            HoopGameManager.Instance.PlaySound(collisionAudio);
        }
    }
}
