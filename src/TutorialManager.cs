/*
 * Shows and hides a tutorial object and sets the animator's HoldDown flag: true for the start
 * prompt and false for the end prompt. The show methods switch the object off and then on, which
 * re-runs its enable handling even when it is already visible.
 */
using UnityEngine;
using TalraTia.Tech;

public class TutorialManager : SingletonMB<TutorialManager>
{
    public GameObject _startTutorial;
    public Animator _anim;

    private void Start()
    {
        _startTutorial.SetActive(false);
        _anim.SetBool("HoldDown", true);
    }

    public void ShowStartTutorial()
    {
        _startTutorial.SetActive(false);
        _startTutorial.SetActive(true);
        _anim.SetBool("HoldDown", true);
    }

    public void ShowEndTutorial()
    {
        _startTutorial.SetActive(false);
        _startTutorial.SetActive(true);
        _anim.SetBool("HoldDown", false);
    }

    public void HideStartTutorial()
    {
        _startTutorial.SetActive(false);
    }

    internal bool StartTutorialShowing()
    {
        return _startTutorial.activeInHierarchy;
    }
}
