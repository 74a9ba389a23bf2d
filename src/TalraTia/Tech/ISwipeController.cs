/*
 * Swipe callbacks along one axis: start and end receive positions, while each move receives an
 * offset.
 */
using UnityEngine;

namespace TalraTia.Tech
{
    public interface ISwipeController
    {
        void OnStartMove(float _Pos);
        void OnMove(float _Offset);
        void OnEndMove(float _Pos);
    }
}
