/*
 * Plays this object's AudioSource whenever anything collides with it or enters its trigger.
 */
using UnityEngine;

public class Basket : MonoBehaviour
{
    public GameObject score;
    public AudioClip basket;

    private void OnCollisionEnter()
    {
        GetComponent<AudioSource>().Play();
    }

    private void OnTriggerEnter()
    {
        GetComponent<AudioSource>().Play();
    }
}
