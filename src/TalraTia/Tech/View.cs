using System.Runtime.CompilerServices;
using UnityEngine;

namespace TalraTia.Tech
{
    /// <summary>
    /// A singleton screen shown and hidden through the CanvasGroup on its object, so it keeps running
    /// while hidden.
    /// </summary>
    public class View<T> : SingletonMB<T> where T : MonoBehaviour
    {
        protected CanvasGroup m_Group;
        protected bool m_Visible;

        protected virtual void Awake()
        {
            m_Group = GetComponent<CanvasGroup>();
            Init();
        }

        /// <summary>
        /// Called once on Awake: views start hidden and not interactable.
        /// </summary>
        protected virtual void Init()
        {
            SetVisible(false);
        }

        public virtual void Show([CallerFilePath] string callerFilePath = "")
        {
            SetVisible(true);
        }

        public virtual void Hide()
        {
            SetVisible(false);
        }

        protected virtual void Update()
        {
        }

        void SetVisible(bool visible)
        {
            m_Visible = visible;
            m_Group.alpha = visible ? 1f : 0f;
            m_Group.interactable = visible;
            m_Group.blocksRaycasts = visible;
        }
    }
}
