/*
 * Draws a level progress bar with a current-level label, a next-level label and a row of point
 * images filled from the left. UpdateProgression stores the level and progression, then either
 * redraws at once or runs LevelUp. LevelUp hides the points right to left, pops the current-level
 * label with DOTween, then reveals the points left to right. AddProgression works from the stored
 * state, so UpdateProgression must run first. The layout is rebuilt after each visibility change
 * so the row reflows immediately.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class ProgressionBar : TalraTia.Tech.View<ProgressionBar>
{
    private int currentLevel;
    private int nextLevel;
    private int currentProgression;
    private int maxProgression;

    public Color activatedColor;
    public Color deactivatedColor;
    public TextMeshProUGUI _currentLevelText;
    public TextMeshProUGUI _nextLeveltext;
    public RectTransform _layout;

    public List<Image> _points = new List<Image>();

    public void UpdateProgression(int _currentLevel,int _currentProgression, int _maxProgression ,bool animate = false)
    {
        currentLevel = _currentLevel;
        // The next level is always one above the current one; level 4 shows "4" and "5".
        nextLevel = currentLevel + 1;
        currentProgression = _currentProgression;
        maxProgression = _maxProgression;
        if (!animate)
        {
            // Hiding every point first clears points beyond the new maximum that EnablePoints
            // would not touch.
            ResetAllPoints();
            _currentLevelText.text = _currentLevel + "";
            _nextLeveltext.text = nextLevel + "";
            EnablePoints(_currentProgression, _maxProgression);
            return;
        }
        StartCoroutine(LevelUp());
    }

    private IEnumerator LevelUp()
    {
        // Hides points from the last index down to 0, 0.05 s apart; with 5 points this takes 0.25
        // s. _points must hold at least maxProgression entries.
        for (int j = maxProgression-1;j>=0;j--)
        {
            yield return new WaitForSeconds(.05f);
            _points[j].gameObject.SetActive(false);
            LayoutRebuilder.ForceRebuildLayoutImmediate(_layout);
        }

        yield return new WaitForSeconds(.1f);
        // The next-level box is hidden before the labels change, and both boxes are shown again
        // further down.
        _nextLeveltext.transform.parent.gameObject.SetActive(false);
        LayoutRebuilder.ForceRebuildLayoutImmediate(_layout);
        
        ResetAllPoints();
        yield return new WaitForSeconds(.2f);
        // Grows the label's parent to 1.5x over 0.2 s, and the matching tween below shrinks it
        // back.
        _currentLevelText.transform.parent.DOScale(Vector3.one * 1.5f, .2f);
        _currentLevelText.text = currentLevel + "";

        yield return new WaitForSeconds(.2f);
        _currentLevelText.transform.parent.DOScale(Vector3.one, .2f);
        yield return new WaitForSeconds(.2f);
        _currentLevelText.transform.parent.gameObject.SetActive(true);
        LayoutRebuilder.ForceRebuildLayoutImmediate(_layout);
        _nextLeveltext.text = nextLevel + "";
        
        yield return new WaitForSeconds(.1f);
        _nextLeveltext.transform.parent.gameObject.SetActive(true);
        for (int j = 0;j<maxProgression;j++)
        {
            yield return new WaitForSeconds(.05f);
            _points[j].gameObject.SetActive(true);
            LayoutRebuilder.ForceRebuildLayoutImmediate(_layout);
            // A point is lit when its index is below currentProgression; with 2 of 5, indices 0
            // and 1 are lit.
            _points[j].color = j >= currentProgression ? deactivatedColor : activatedColor;


        }
    }
    
    private void Start() {}
    
    /// <summary>
    /// Hides and dims every point in the list, whatever the current maximum.
    /// </summary>
    public void ResetAllPoints()
    {
        foreach (var point in _points)
        {
            point.gameObject.SetActive(false);
            point.color = deactivatedColor;
        }
    }
    public void AddProgression(int progressionMade, bool levelUp, System.Action onComplete = null)
    {
        // Only points from the current progression onward change. Newly filled points get a
        // punch-scale. With current 2, gain 2 and max 5, indices 2 and 3 pulse and light up, and
        // index 4 stays dim.
        for(int i=currentProgression;i<maxProgression;i++){

            if(i<currentProgression+progressionMade)
                _points[i].transform.DOPunchScale(Vector3.one * 1.01f, .25f, 1, 1);
            _points[i].color = i >= currentProgression+progressionMade ? deactivatedColor : activatedColor;
        }

        currentProgression += progressionMade;
    }


    private IEnumerator ProgressionCO(int progressionMade, bool levelUp, System.Action onComplete)
    {
        yield return new WaitForSeconds(2);
        for(int i=0;i<maxProgression;i++){
            _points[i].gameObject.SetActive(true);
            _points[i].color = i >= currentProgression ? deactivatedColor : activatedColor;
        }
    
        var newProgression = progressionMade + currentProgression;
        for(int i=currentProgression;i<maxProgression;i++){
            yield return new WaitForSeconds(.5f);
           _points[i].gameObject.SetActive(true);
            _points[i].color = i >= newProgression ? deactivatedColor : activatedColor;
        }
        yield return new WaitForSeconds(2);
        onComplete?.Invoke();
    }

    /// <summary>
    /// A positive delay reveals the points one by one in a coroutine; otherwise they all appear in
    /// the same call.
    /// </summary>
    public void EnablePoints(int numPoints, int maxPoints, float delay = 0)
    {
        if (delay > 0)
        {
            StartCoroutine(EnablePointsCO(numPoints, maxPoints, delay));
            return;
        }

        for(int i=0;i<maxPoints;i++){
            _points[i].gameObject.SetActive(true);
            _points[i].color = i >= numPoints ? deactivatedColor : activatedColor;
        }
    }
    private IEnumerator EnablePointsCO(int numPoints, int maxPoints, float delay = 0)
    {

        for (int i = 0; i < maxPoints; i++)
        {
            // The wait comes before each point, so the first point appears only after one delay.
            yield return new WaitForSeconds(delay);
            _points[i].gameObject.SetActive(true);
            _points[i].color = i >= numPoints ? deactivatedColor : activatedColor;
        }
    }
}
