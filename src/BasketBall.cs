/*
 * Toggles the money-ball skin object on this ball.
 */
using UnityEngine;

public class BasketBall : MonoBehaviour
{
    public GameObject ballSkin;
    
    public void SetMoneyBall(bool isMoneyBall)
    {
        ballSkin.SetActive(isMoneyBall);
    }
}
