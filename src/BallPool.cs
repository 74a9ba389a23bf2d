/*
 * Takes maxBalls balls from BallHolder, names each by its index, places the first five at ballsPos
 * and hides the rest. Balls whose index has i % 5 == 4, or is above 14, show the money-ball skin.
 * GetBall hands out balls in order, at most five per rack. ResetBallPosition shows the next five
 * balls, starting where handing out stopped, and starts a new rack count.
 */
using System.Collections.Generic;
using UnityEngine;

public class BallPool : MonoBehaviour
{
    List<GameObject> balls = new List<GameObject>(); 
    public int maxBalls = 5;
    public List<Transform> ballsPos;

    int pickIndex = 0;
    int ballIndex = 0;
    void Start()
    {
        for(int i = 0; i < maxBalls; i++)
        {
            var ball = BallHolder.Instance.GetBall();
            balls.Add(ball);
            ball.transform.SetParent(transform);
            // There are only five spots, so later balls wait hidden until a reset.
            if(i<5)
                ball.transform.position = ballsPos[i].position;

            ball.SetActive(true);
            // BallLauncher parses this name back into the index.
            ball.name = i + "";

            var basketBall = ball.GetComponent<BasketBall>();
            if(basketBall!=null)
            {
                basketBall.SetMoneyBall((i % 5 == 4 || i > 14));
            }
        }

        for(int i = 5; i < maxBalls; i++)
        {
            balls[i].SetActive(false);
        }
    }

    public int BallLeft()
    {
        // pickIndex counts picks in the current rack, so this is maxBalls minus picks so far, not
        // the balls truly remaining.
        return maxBalls - pickIndex;
    }

    public void ResetBallPosition()
    {
        for(int j = 0; j < 5; j++)
        {
            // ballIndex is the next ball not yet handed out, so each reset racks the following
            // five balls.
            int i = ballIndex + j;
            balls[i].gameObject.SetActive(true);
            balls[i].transform.position = ballsPos[j].position;
            balls[i].GetComponent<Rigidbody>().velocity = Vector3.zero;
            // Turns off the child that BallLauncher may have lit.
            balls[i].transform.GetChild(0).gameObject.SetActive(false);
        }
        pickIndex = 0;
    }

    public GameObject GetBall()
    {
        if(pickIndex < 5)
        {
            pickIndex++;
            return balls[ballIndex++];
        }
        return null;
    }
}
