using UnityEngine;

/// <summary>
/// The player. A press while grounded jumps with the ball, the power bar fills while it is held,
/// and the release shoots with the bar's value. As defender in ai_mode_2 a press only jumps.
/// </summary>
public class PlayerController : Singleton<PlayerController>
{
    public BallLauncher ballLauncher;
    public Transform hand;
    public Rigidbody ball;
    public Vector3 ballPosition;
    public float gravity = -10;
    public bool isDefender = false;
    public BallPool ballPool;
    public GameObject balls;

    public int shots;

    Animator animator;
    CharacterController controller;
    private float velocityY;
    // Seconds the shot has been held; below 0 while no shot is held.
    private float pressTime = -1;

    void Start()
    {
        animator = GetComponent<Animator>();
        controller = GetComponent<CharacterController>();
    }

    // Timers come from whichever game is loaded, as BallLauncher checks both managers.
    float JumpTimer => HoopGameManager.Instance != null ? HoopGameManager.Instance.jumpTimer : GameManager.Instance.jumpTimer;
    int MaxShots => HoopGameManager.Instance != null ? HoopGameManager.Instance.maxShots : GameManager.Instance.maxShots;

    public void SetPant(bool pant)
    {
        animator.SetBool("pant", pant);
    }

    public void Win(bool win)
    {
        if (win)
        {
            animator.SetTrigger("win");
        }
        else
        {
            animator.SetTrigger("lose");
        }
    }

    void PickBall()
    {
        GameObject newBall = ballPool.GetBall();
        if (newBall == null)
        {
            // The rack is used up, so the next five balls are put on it.
            ballPool.ResetBallPosition();
            newBall = ballPool.GetBall();
        }
        ball = newBall.GetComponent<Rigidbody>();
        ball.isKinematic = true;
        ball.useGravity = false;
        ball.transform.SetParent(hand);
        ball.transform.localPosition = ballPosition;
    }

    void ShootBegin()
    {
        // Same jump as the AI's: the apex comes after jumpTimer seconds.
        velocityY = -gravity * JumpTimer;
        animator.SetTrigger("prepare");
        pressTime = 0;

        if (HoopGameManager.Instance == null)
            return;

        //close menu at first shoot
        if (HoopGameManager.Instance.ShowingMainMenu)
        {
            HoopGameManager.Instance.ShowingMainMenu = false;
        }

        if (HoopGameManager.FirstPlay() == 1)
        {
            if (ABTestController.ImprovedTutorial)
            {
                if (TutorialManager.Instance.StartTutorialShowing())
                    TutorialManager.Instance.ShowEndTutorial();
            }
            else if (HoopGameManager.Instance.tutorialPress.activeSelf)
            {
                HoopGameManager.Instance.tutorialPress.SetActive(false);
                HoopGameManager.Instance.tutorialRelease.SetActive(true);
            }
        }
    }

    void Shoot()
    {
        float accuracy = SliderUpdater.Instance.UpdateSlider(pressTime, JumpTimer);
        SliderUpdater.Instance.Hide();
        shots++;
        ball.tag = "playerBall";
        if (GameManager.Instance != null)
        {
            GameManager.Instance.SetClothColliders(ball.GetComponent<SphereCollider>());
        }
        ballLauncher.Launch(ball, transform.right, accuracy, pressTime);
        animator.SetTrigger("shoot");
        ball = null;
        pressTime = -1;

        if (HoopGameManager.Instance != null && HoopGameManager.FirstPlay() == 1)
        {
            if (ABTestController.ImprovedTutorial)
                TutorialManager.Instance.HideStartTutorial();
            else
                HoopGameManager.Instance.tutorialRelease.SetActive(false);
        }

        if (GameManager.Instance != null && shots == MaxShots)
        {
            GameManager.Instance.GameEnd();
        }
    }

    void ShowTooSlow()
    {
        pressTime = -1;
        SliderUpdater.Instance.Hide();
        if (HoopGameManager.Instance != null)
            HoopGameManager.Instance.ShowTooSlow();
        else
            GameManager.Instance.ShowTooSlow();
    }

    void Update()
    {
        // Manual gravity, because CharacterController applies none itself.
        velocityY += Time.deltaTime * gravity;
        controller.Move(Vector3.up * velocityY * Time.deltaTime);
        if (controller.isGrounded)
        {
            velocityY = 0;
        }
        animator.SetBool("ground", controller.isGrounded);

        if (isDefender)
        {
            if (controller.isGrounded && Input.GetMouseButtonDown(0))
            {
                velocityY = -gravity * HoopGameManager.Instance.defendJumpTimer;
                animator.SetTrigger("defend");
            }
            return;
        }

        // The next ball is picked up once the player is back on the ground.
        if (ball == null && shots < MaxShots && controller.isGrounded)
        {
            PickBall();
        }

        if (pressTime < 0)
        {
            if (ball != null && controller.isGrounded && Input.GetMouseButtonDown(0))
                ShootBegin();
            return;
        }

        pressTime += Time.deltaTime;
        if (Input.GetMouseButtonUp(0))
            Shoot();
        else if (pressTime >= 2 * JumpTimer)
            ShowTooSlow(); // still held when it lands again
        else
            SliderUpdater.Instance.UpdateSlider(pressTime, JumpTimer);
    }
}
