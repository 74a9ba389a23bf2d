/*
 * Shows one randomly chosen positive-feedback object beside the player for 3 s after an optional
 * delay. Each new call hides the current object, stops the running timer and starts over, so only
 * the latest call's timer hides the parent.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TalraTia.Tech;

public class ReinforcementController : SingletonMB<ReinforcementController>
{
    public List<GameObject> _positiveReinforcement;
    public GameObject _animationParent;

    public Vector3 offset;
    public float distance;

    private void Start()
    {
        _animationParent.SetActive(false);
    }

    public IEnumerator DelayThenShow(float delay = 0)
    {
        yield return new WaitForSeconds(delay);
        _animationParent.SetActive(true);
        yield return new WaitForSeconds(3f);
        _animationParent.SetActive(false);
        CurrentCo = null;
    }

    IEnumerator CurrentCo;

    public void ShowPositive(float delay = 0)
    {
        // The object turns to face opposite the player's right, then is placed at the offset plus
        // distance units along its own left.
        transform.forward = - PlayerController.Instance.transform.right;
        transform.position = PlayerController.Instance.transform.position + offset + (distance * -transform.right);
        _animationParent.SetActive(false);

        foreach (GameObject reinforcement in _positiveReinforcement)
        {
            reinforcement.SetActive(false);
        }
        // Random.Range with ints excludes the upper bound, so any list entry can be picked.
        _positiveReinforcement[UnityEngine.Random.Range(0, _positiveReinforcement.Count)].SetActive(true);

        // Stopping the previous coroutine keeps an older timer from hiding this newer display
        // early.
        if (CurrentCo != null)
        {
            StopCoroutine(CurrentCo);
        }
        CurrentCo = DelayThenShow(delay);
        StartCoroutine(CurrentCo);
    }


}
