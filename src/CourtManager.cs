/*
 * Builds the current court and the upcoming court from the definition's floor and prop prefabs,
 * and animates the swap between them when a level ends. GenerateCourts fills two slots: one at the
 * origin and one parked 50 units along x. GenerateNextCourt runs a coroutine that sinks the hoop,
 * slides the old court out and the waiting court in, then builds a fresh court to wait in the next
 * slot. Each slot is a tuple of parent, floor and props. The parent fields and group tuples are
 * rotated together so they keep pointing at the same objects. The coroutine reads the level from
 * GameManager and moves the camera follow and the player's balls during the swap.
 */
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TalraTia.Tech;

public class CourtManager : SingletonMB<CourtManager>
{
    public CourtDefintion _courtDefinition;

    GameObject _currentCourt;
    GameObject _currentProps;

    public GameObject _currentCourtParent;
    public GameObject _nextCourtParent;

    public Tuple<GameObject, GameObject, GameObject> _currentCourtGroup;
    public Tuple<GameObject, GameObject, GameObject> _nextCourtGroup;

    public GameObject _hoop;

    private void Awake()
    {
        _currentCourtParent.transform.parent = transform;
        _nextCourtParent.transform.parent = transform;

        // The next parent starts 50 units along x, so the upcoming court is built out of view
        // beside the current one until the transition slides it to x 0.
        _nextCourtParent.transform.Translate(new Vector3(50, 0, 0));
    }


    public void GenerateCourts()
    {
        // Level 1 maps to floor and prop index 0, and the index wraps by list size; with 3 floors,
        // level 5 gives (5-1) % 3 = 1.
        _currentCourtGroup = GenerateLevel(_currentCourtParent.transform, (GameManager.Instance.CurrentLevel - 1) % _courtDefinition._courtFloors.Count,
                                                                          (GameManager.Instance.CurrentLevel - 1) % _courtDefinition._props.Count);

        // The next court takes the following index, which can equal the list size; with 3 floors,
        // level 3 gives 1 + 2 = 3, which GenerateLevel wraps to 0.
        _nextCourtGroup = GenerateLevel(_nextCourtParent.transform, 1 + (GameManager.Instance.CurrentLevel - 1) % _courtDefinition._courtFloors.Count,
                                                                    1 + (GameManager.Instance.CurrentLevel - 1) % _courtDefinition._props.Count);
    }

    public Tuple<GameObject, GameObject, GameObject> GenerateLevel(Transform _parent, int _courtIndex, int _propIndex)
    {
        // Only one subtraction is done, so an index wraps into range only when it is below twice
        // the count; the callers' 1 + (n % count) stays within that.
        if (_courtIndex >= _courtDefinition._courtFloors.Count)
        {
            _courtIndex -= _courtDefinition._courtFloors.Count;
        }
        if (_propIndex >= _courtDefinition._props.Count)
        {
            _propIndex -= _courtDefinition._props.Count;
        }

        if (_courtDefinition != null)
        {
            if (_courtDefinition._courtFloors != null && _courtDefinition._courtFloors.Count > 0)
            {
                _currentCourt = Instantiate(_courtDefinition._courtFloors[_courtIndex]);
                _currentCourt.transform.SetParent(_parent);
                // Floor and props sit at the parent's origin, so the parent's position alone
                // places the whole court.
                _currentCourt.transform.localPosition = Vector3.zero;
            }

            if (_courtDefinition._props != null && _courtDefinition._props.Count > 0)
            {
                _currentProps = Instantiate(_courtDefinition._props[_propIndex]);
                _currentProps.transform.SetParent(_parent);
                _currentProps.transform.localPosition = Vector3.zero;
                // Props are turned half a circle about the floor's vertical axis through its
                // position.
                _currentProps.transform.RotateAround(_currentCourt.transform.position, _currentCourt.transform.up, 180);
            }
        }
        // Item1 is the parent, Item2 the floor and Item3 the props; TransitionCourts tweens Item1
        // and Item3 and destroys Item2 and Item3.
        return new Tuple<GameObject, GameObject, GameObject>(_parent.gameObject,_currentCourt,_currentProps);
    }

    internal void GenerateNextCourt(Action onCompleted = null)
    {
        StartCoroutine(TransitionCourts(onCompleted ));
    }

    IEnumerator TransitionCourts(Action onCompleted = null)
    {
        // A new empty parent becomes the next waiting slot once the swap finishes; it is placed
        // beside the manager, not under it.
        GameObject _nextGroup = new GameObject();
        _nextGroup.transform.parent = transform.parent;

        Tuple<GameObject, GameObject, GameObject> nextGrouping = GenerateLevel(_nextGroup.transform, 1 + (GameManager.Instance.CurrentLevel - 1) % _courtDefinition._courtFloors.Count,
                                                                                                     1 + (GameManager.Instance.CurrentLevel - 1) % _courtDefinition._props.Count);
        // Built at x 100, the new court slides to 50 below, into the spot the old next slot
        // leaves.
        _nextGroup.transform.position = new Vector3 (100, 0, 0);
        CameraController.Instance.CMFollowPlayer.enabled = false;

        float startPoint = _hoop.transform.position.y;
        // The props flatten over 1 s while the hoop sinks, before anything slides sideways.
        _currentCourtGroup.Item3.transform.DOScaleY(0, 1);
        _currentCourtGroup.Item3.transform.DOMoveY(-0.1f, 0.25f);

        _hoop.transform.DOMoveY(-1.0f, 1.0f);
        yield return new WaitForSeconds(1.0f);

        // These tweens run together during the 1 s wait below: the balls and the old court leave
        // toward negative x while the waiting court reaches the origin.
        PlayerController.Instance.balls.transform.DOMoveX(-50, 1);
        _currentCourtGroup.Item1.transform.DOMoveX(-25, .5f);

        _nextGroup.transform.DOMoveX(50, 1);
        _nextCourtGroup.Item1.transform.DOMoveX(0, 1);

        yield return new WaitForSeconds(1.0f);
        Destroy(_currentCourtGroup.Item2);
        Destroy(_currentCourtGroup.Item3);
        // The emptied old parent is moved out of view before it is destroyed below.
        _currentCourtGroup.Item1.transform.position = new Vector3(50, 0, 0);

        yield return new WaitForSeconds(0.5f);
        yield return null;

        // The slots are rotated: the court now at the origin becomes current, the new group
        // becomes next, and the old parent is destroyed.
        _currentCourtGroup = _nextCourtGroup;
        GameObject oldParent = _currentCourtParent;
        _currentCourtParent = _nextCourtParent;
        _nextCourtParent = _nextGroup;
        Destroy(oldParent);
        _nextCourtGroup = nextGrouping;

        // The hoop returns to the height saved before the swap, then pops to 1.3 scale and back;
        // onCompleted runs about 0.45 s into the rise.
        _hoop.transform.DOMoveY(startPoint, .5f);
        yield return new WaitForSeconds(0.45f);
        _hoop.transform.DOScale(Vector3.one * 1.3F, 0.2f).OnComplete(() => _hoop.transform.DOScale(Vector3.one, 0.2f));
        onCompleted?.Invoke();

        yield return new WaitForSeconds(0.1f);

        yield return new WaitForSeconds(5.0f);
        // Camera follow stays off until 5.1 s after onCompleted.
        CameraController.Instance.CMFollowPlayer.enabled = true;
    }

}
