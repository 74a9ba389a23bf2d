/*
 * Keeps inactive instances of prefab under this object for reuse. Awake prewarms count of them,
 * GetObject activates a queued one or instantiates a new one when the queue is empty, and Putback
 * deactivates an object and queues it again.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class ObjectPool : MonoBehaviour
{
    public GameObject prefab;
    public int count = 2;
    
    void Awake()
    {
        m_poolQueue.Clear();
        for (int i = 0; i < count; i++)
        {
            GameObject obj = Instantiate(prefab);
            obj.transform.SetParent(transform);
            m_poolQueue.Enqueue(obj);
            obj.SetActive(false);
        }
    }
    
    Queue<GameObject> m_poolQueue = new Queue<GameObject>();
    
    public GameObject GetObject()
    {
        GameObject obj;
        if (m_poolQueue.Count > 0)
        {
            obj = m_poolQueue.Dequeue();
        }
        else
        {
            obj = Instantiate(prefab);
            obj.transform.SetParent(transform);
        }
		
        obj.SetActive(true);
        return obj;
    }

    public void Putback(GameObject obj)
    {
        obj.SetActive(false);
        // Returning the same object twice leaves only one queue entry, so it cannot be handed out
        // twice at once.
        if (m_poolQueue.Contains(obj))
        {
            return;
        }
        m_poolQueue.Enqueue(obj);
        
    }
}
