/*
 * Moves the object through the path transforms at speed units per second, moving on to the next
 * node once it is within 0.001 units of the current one. After the last node it wraps to the first
 * if loop is set, and otherwise stops. Unless ABTestController.AiMode1 is on, the object disables
 * itself at start.
 */
using UnityEngine;

public class FloatingObject : MonoBehaviour
{

    public float speed = 1.0f;
    public Transform[] path;
    int _nextPathNode;
    bool _floating = true;
    public bool loop;

    // Start is called before the first frame update
    void Start()
    {
        _nextPathNode = 0;
        if (!ABTestController.AiMode1)
        {
            gameObject.SetActive(false);
        }
    }

    public void Reset()
    {
        // This restarts the walk from node 0 but leaves the object where it is, so it travels from
        // its current spot back to the first node.
        _nextPathNode = 0;
        _floating = true;
    }

    // Update is called once per frame
    void Update()
    {
        if (_floating)
        {
            Vector3 newPos = Vector3.MoveTowards(transform.position, 
                path[_nextPathNode].position, speed * Time.deltaTime);
            transform.position = newPos;
            if (Vector3.Distance(transform.position, path[_nextPathNode].position) < 0.001f)
            {
                _nextPathNode++;
                // Past the last node the index equals path.Length, so it has to wrap or stop here
                // before the next frame reads path with it.
                if (_nextPathNode >= path.Length)
                {
                    if (loop)
                    {
                        _nextPathNode = 0;
                        return;
                    }

                    _floating = false;
                }
            }
        }
    }
}
