namespace TalraTia.Tech
{
    /// <summary>
    /// The managers' name for the one scene singleton.
    /// </summary>
    public class SingletonMB<T> : Singleton<T> where T : UnityEngine.MonoBehaviour
    {
    }
}
