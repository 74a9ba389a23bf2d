/*
 * Loads the start scene for the active A/B test: the first pair whose Key equals
 * ABTestController.test wins, and _defaultScene is loaded if none matches.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneLoader : MonoBehaviour
{
    public List<ScenePair> _scenePairs = new List<ScenePair>();

    public string _defaultScene;
    
    private void Start()
    {
        foreach (var pair in _scenePairs)
        {
            if (pair.Key == ABTestController.test)
            {
                SceneManager.LoadScene(pair.Value);
                return;
            }
        }
        SceneManager.LoadScene( _defaultScene);
    }
}
