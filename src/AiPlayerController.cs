/*
 * Drives a computer opponent. Each frame it applies gravity to a vertical velocity through a
 * CharacterController and passes ground and ball state to the Animator. In ai_mode_1, or when it
 * is not the defender, it steps through shootState: idle with balls left goes to prepare, and
 * holding a ball goes to shooting and starts ShootCO. ShootCO waits, faces the target, times a
 * random jump, turns the timing error into accuracy and calls Shoot to fire the "shoot" trigger.
 * ShootBall hands the held ball to BallLauncher and returns to idle. In ai_mode_2 as defender it
 * keeps jumping through Defend.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class AiPlayerController : MonoBehaviour
{
    public BallLauncher ballLauncher;
    public Transform hand;
    public Rigidbody ball;
    public Vector3 ballPosition;
    public Transform target;
    /// <summary>
    /// ShootCO waits a random time between waitTime and waitTime + 1 seconds before each shot.
    /// </summary>
    public float waitTime = 10;
    public float shootTime = 0.5f;
    /// <summary>
    /// Gravity must be negative, so -gravity * timer gives an upward speed that gravity cancels
    /// after timer seconds.
    /// </summary>
    public float gravity = -10;
    public bool isDefender = true;

    Animator animator;
    CharacterController controller;
    public BallPool ballPool;

    private int shots;
    int[] shotsResult;
    private float accuracy;
    private float velocityY;

    private int shootState = 0; //0 idle, 1 prepare, 2 shooting, 3 shoot out

    bool isDefending = false;
    void Start()
    {
        HoopGameManager.Instance.opponent = this;
        animator = GetComponent<Animator>();
        controller = GetComponent<CharacterController>();
    }

    public void ShootBegin()
    {
        float timer = HoopGameManager.Instance.jumpTimer;
        // Chooses the speed so the apex comes jumpTimer seconds into the jump. With gravity -10
        // and jumpTimer 0.6, velocityY is 6, which falls to 0 after 0.6 s.
        velocityY = -gravity * timer;
    }

    void Shoot()
    {   
        // Fires only from state 2, which is set when ShootCO starts, and only while fewer than
        // maxShots shots have been fired.
        if( shootState == 2 && shots < HoopGameManager.Instance.maxShots)
        {
            shootState = 3;
            shots++;
            animator.SetTrigger("shoot");
        }
    }

    public bool FinishAll()
    {
        return shots == HoopGameManager.Instance.maxShots;
    }

    public void LookTarget()
    {
        transform.LookAt(target);
    }

    public void ShootCancel(){

    }

    public void PickBall()
    {
        if(!this.enabled)
            return;
        
        // BallPool returns null after five picks in a rack, so no ball is taken then.
        GameObject newBall = ballPool.GetBall();
        if(newBall!=null)
        {
            Rigidbody ball = newBall.GetComponent<Rigidbody>();
            // Kinematic and without gravity, the ball stays fixed at ballPosition in the hand
            // while parented.
            ball.isKinematic = true;
            ball.useGravity = false;
            ball.transform.SetParent(hand);
            ball.transform.localPosition = ballPosition;
            // Storing the ball here is what Update checks to move from prepare to shooting.
            this.ball = ball;
        }
    }

    IEnumerator PickBallCO()
    {
        yield return new WaitForSeconds(1);
        PickBall();
    }

    public void ShootBall()
    {
        if(ball)
        {
            // BonusController reacts only to "playerBall", so this tag keeps the opponent's throws
            // from triggering its haptic.
            ball.tag = "opponentBall";
            // transform.right is passed as the spin axis, and accuracy sets how far the throw
            // strays.
            ballLauncher.Launch(ball, transform.right, accuracy);
            ball = null;
            // Back to idle, so Update can prepare the next shot if shots and balls remain.
            shootState = 0;
            Debug.Log("shoot out");
        }
        
    }

    public void SetPant(bool pant)
    {
        animator.SetBool("pant", pant);
    }

    public void SetDefender(bool isDefender)
    {
        this.isDefender = isDefender;
        if(!isDefender)
        {
            animator.SetBool("defendIdle",false);
        }
    }

    IEnumerator ShootCO()
    {
        Debug.Log("shoot");
        yield return new WaitForSeconds(Random.Range(waitTime,waitTime + 1));
        LookTarget();
        Debug.Log("1");
        animator.SetTrigger("prepare");
        float timer = HoopGameManager.Instance.jumpTimer;
        // The jump wait lands within 0.1 s either side of jumpTimer, so the release is early or
        // late by up to that much.
        accuracy = Random.Range(timer - 0.1f, timer + 0.1f);

        yield return new WaitForSeconds(accuracy);
        // Turns the timing error into accuracy, which is 1 when the wait equals jumpTimer and
        // falls off linearly. With timer 0.5 and a wait of 0.58, accuracy is (0.5 - 0.08) / 0.5 =
        // 0.84.
        accuracy = (timer - Mathf.Abs(accuracy - timer)) / timer;
        Shoot();
    }

    IEnumerator Defend()
    {
        // A random 0–1 s delay before each defensive jump.
        yield return new WaitForSeconds(Random.Range(0f,1f));
        float timer = HoopGameManager.Instance.defendJumpTimer;

        // Same jump rule as ShootBegin, but timed by defendJumpTimer.
        velocityY = -gravity * timer;
        animator.SetTrigger("defend");
        yield return new WaitForSeconds(1);
        // Clearing the flag about a second after the jump lets Update start the next Defend, so
        // the defender keeps jumping.
        isDefending = false;
    }

    public void Win(bool win)
    {
        if(win)
        {
            animator.SetTrigger("win");
        }
        else{
            animator.SetTrigger("lose");
        }


    }
    private void OnCollisionEnter(Collision collision) {
        
    }

    void Update()
    {   
        // Move takes a displacement, so the velocity is integrated and then scaled by the frame
        // time.
        velocityY += Time.deltaTime * gravity;
        Vector3 center = Vector3.up * velocityY;
        controller.Move(center * Time.deltaTime);

        if(controller.isGrounded)
        {
            // Resets on the ground so downward speed does not build up while standing.
            velocityY = 0;
        }
        animator.SetBool("ground", controller.isGrounded);

        if(HoopGameManager.Instance.gameMode == GameMode.ai_mode_1 || isDefender==false)
        {
            if(ball)
            {
                animator.SetBool("hasBall", true);
                // The move from state 1 to state 2 happens once per held ball, so ShootCO starts
                // once per ball.
                if(shootState == 1)
                {
                    shootState = 2;
                    StartCoroutine(ShootCO());

                    //close menu at first shoot
                    if(HoopGameManager.Instance!=null)
                    if(HoopGameManager.Instance.ShowingMainMenu)
                    {
                        HoopGameManager.Instance.ShowingMainMenu = false;
                    }
                }
            }
            else 
            {
                // Moves to prepare only when shots remain, the controller is idle and the current
                // rack still has balls.
                if(shots < HoopGameManager.Instance.maxShots && shootState == 0 && ballPool.BallLeft() > 0)
                {
                    shootState = 1;
                    // The Rigidbody converts to false when no ball is held.
                    animator.SetBool("hasBall", ball);
                }
            }
        }
        else if(HoopGameManager.Instance.gameMode == GameMode.ai_mode_2 && isDefender)
        {
            animator.SetBool("defendIdle", true);

            if(isDefender && !isDefending)
            {
                isDefending = true;
                StartCoroutine(Defend());
            }
        }
    }
}
