/*
 * Moves the object sideways in response to swipe callbacks, keeping a buffered position that each
 * move offset is added to.
 */
using UnityEngine;

namespace TalraTia.Tech.Demo
{
    public class Player_Swipe : MonoBehaviour, ISwipeController
    {
        private Transform m_Transform;
        private Vector3   m_PosBuffer;

        private void Awake ()
        {
            m_Transform = transform;
            
            m_PosBuffer = m_Transform.position;
        }

        public void OnEndMove (float _Pos)
        {

        }

        public void OnMove (float _Offset)
        {
            // Because the buffer is written back whole, position changes made elsewhere are
            // overwritten on the next move.
            m_PosBuffer.x += _Offset;
            
            m_Transform.position = m_PosBuffer;
        }

        public void OnStartMove (float _Pos)
        {

        }

        
    }
}
