using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds a disable flag and a list of test names set in the inspector.
/// </summary>
public class AbTestEnabler : MonoBehaviour
{
    public bool disable;
    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    public List<string> tests = new List<string>();
}
