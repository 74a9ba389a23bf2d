/*
 * Moves a bonus ring back and forth along z, between 2 units behind and 2 units in front of its
 * start, taking speed seconds per leg. When something enters its trigger during a hoop game, it
 * may play a success haptic for the player's ball, then runs Reset. Reset returns the ring to the
 * start, hides it and disables the collider for three seconds while confetti plays.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TalraTia.Tech;
using TalraTia.Tool.Vibrations;

public class BonusController : SingletonMB<BonusController>
{
    public GameObject _ring;
    public ParticleSystem _confetti;

    bool _isMovingRight = true;
    Collider _collider;
    Vector3 _startPos;
    Vector3 _endPos;
    /// <summary>
    /// This is the duration of one leg in seconds, not a distance per second.
    /// </summary>
    public float speed;

    float _timer = 0;

    // Start is called before the first frame update
    void Start()
    {
        _collider = GetComponent<Collider>();

        _startPos = transform.position + new Vector3(0,0,-2);
        _endPos = transform.position + new Vector3(0,0,2);
    }

    IEnumerator Reset()
    {
        transform.position = _startPos;
        // Update places the ring by the timer, so the timer goes back to the start too.
        _timer = 0;
        // With the collider off, nothing can trigger the bonus again during the three-second
        // pause.
        _collider.enabled = false;

        _ring.SetActive(false);
        _confetti.Play();
        yield return new WaitForSeconds(3);

        _ring.SetActive(true);
        _collider.enabled = true;
    }

    private void OnTriggerEnter(Collider other) {
        if(HoopGameManager.Instance != null)
        {
            // The haptic plays only for "playerBall", with the A/B flag on and the "HapticActive"
            // pref at 1, which is its default.
            if(other.tag == "playerBall" && ABTestController.HapticsRewardsWording && PlayerPrefs.GetInt("HapticActive",1) == 1)
            {
                Vibrations.Haptic(HapticTypes.Success);
            }

            StartCoroutine(Reset());
        }
    }

    // Update is called once per frame
    void Update()
    {
        if(_isMovingRight)
        {
            _timer += Time.deltaTime;
            // The timer is clamped to the leg length before reversing, so the lerp fraction stays
            // between 0 and 1.
            if(_timer >= speed)
            {
                _isMovingRight = false;
                _timer = speed;
            }
        }
        else{
            _timer -= Time.deltaTime;
            if(_timer <= 0)
            {
                _isMovingRight = true;
                _timer = 0;
            }
        }

        transform.position = Vector3.Lerp(_startPos, _endPos, _timer/speed);
    }
}
