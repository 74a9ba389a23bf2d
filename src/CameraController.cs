/*
 * Awake records each child's local position and rotation and subscribes to GameManager's phase
 * change. Whenever the phase becomes GAME, every child is put back to those recorded values. It
 * also keeps the follow-player camera's starting world position in PlayerFollowPosition. OnDestroy
 * unsubscribes.
 */
using System.Collections.Generic;
using UnityEngine;
using TalraTia.Tech;
using Cinemachine;

public class CameraController : SingletonMB<CameraController>
{
    public CinemachineVirtualCamera CMFollowBall;
    public CinemachineVirtualCamera CMFollowPlayer;
    public Transform lookTarget;
    public Vector3 PlayerFollowPosition { get; internal set; }

    private void Awake()
    {
        PlayerFollowPosition = CMFollowPlayer.transform.position;
        // Children are read only here, so children added later are never reset.
        _resets = new List<ObjectResetPositions>();

        for (var i = 0; i < this.transform.childCount; i++)
        {
            var child = this.transform.GetChild(i);

            ObjectResetPositions reset;
            reset.obj = child;
            reset.pos = child.localPosition;
            reset.rot = child.localRotation;

            this._resets.Add(reset);
        }

        GameManager.onGamePhaseChanged += GamePhaseChanged;
    }

    private void OnDestroy()
    {
        // The event is static, so without this it would keep calling into a destroyed object.
        GameManager.onGamePhaseChanged -= GamePhaseChanged;
    }

    private List<ObjectResetPositions> _resets = new List<ObjectResetPositions>();

    void GamePhaseChanged(GamePhase _oldPhase, GamePhase _newPhase)
    {
        if (_newPhase == GamePhase.GAME)
        {
            foreach (var r in this._resets)
            {
                r.obj.localRotation = r.rot;
                r.obj.localPosition = r.pos;
            }
        }
    }
}
