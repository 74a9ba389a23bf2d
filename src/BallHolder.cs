/*
 * Hands out this object's children as balls. The first call caches every child, and each call
 * returns the first child that is inactive in the hierarchy, or null if all are active.
 */
using UnityEngine;

public class BallHolder : Singleton<BallHolder>
{
    GameObject[] balls;

    void Init()
    {
        balls = new GameObject[transform.childCount];

        for(int i = 0;i < transform.childCount; i++)
        {
            balls[i] = transform.GetChild(i).gameObject;
        }
    }

    public GameObject GetBall()
    {
        if (balls==null)
        {
            Init();
        }
        
        for(int i = 0; i < balls.Length; i++)
        {
            // BallPool activates each ball it takes, so the same child is not handed out twice.
            if(balls[i].activeInHierarchy==false)
            {
                return balls[i];
            }
        }
        return null;
    }
}
