using UnityEngine;

/// <summary>
/// The scene's one live object of type T, found on first use and cached. A destroyed or missing one
/// reads as null, so a reloaded scene's object is found again and Instance != null tells which game
/// is loaded.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
    static T _instance;

    public static T Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<T>();
            }
            return _instance;
        }
    }
}
