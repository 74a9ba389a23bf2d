/*
 * Throws a ball on a ballistic arc to target. Launch moves the ball under this object, turns its
 * physics on, sets the global Physics.gravity to this launcher's gravity, and applies the velocity
 * from CalculateLaunchData plus a spin torque. It lights the ball's first child for some balls and
 * reports accuracy to HoopGameManager and GameManager when they exist. CalculateLaunchData solves
 * for an arc that rises newh above the ball and lands at the target after timeToTarget. When
 * debugPath is on, DrawPath draws the accuracy-1 arc in the Scene view each frame.
 */
using UnityEngine;
using DG.Tweening;

public class BallLauncher : MonoBehaviour
{
    public Rigidbody ball;
    public Transform target;
    public float h = 3;
    public float gravity = -18f;
    public bool debugPath = false;

    struct LaunchData{
        public readonly Vector3 initialVelocity;
        public readonly float timeToTarget;

        public LaunchData(Vector3 initialVelocity, float timeToTarget)
        {
            this.initialVelocity = initialVelocity;
            this.timeToTarget = timeToTarget;
        }
    }
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        if(debugPath && ball != null)
        {
            DrawPath();
        }
    }

    /// <summary>
    /// spinAxis is the axis the ball spins around. accuracy is 1 for a perfect throw, and lower
    /// values both offset the aim and flatten the arc.
    /// </summary>
    public void Launch(Rigidbody ball, Vector3 spinAxis, float accuracy = 1, float pressTime = -1)
    {
        this.ball = ball;
        // Raised so the spin torque below is not clamped by the rigidbody's angular velocity
        // limit.
        ball.maxAngularVelocity = 100;
        // The real flight only matches the calculated arc if physics uses the same gravity. This
        // setting is global and affects every rigidbody.
        Physics.gravity = Vector3.up * gravity;
        ball.gameObject.transform.SetParent(transform);
        // The ball is destroyed 5 seconds after launch, whatever it hits.
        Destroy(ball.gameObject, 5);
        ball.isKinematic = false;
        ball.angularDrag = 0.05f;
        ball.useGravity = true;
        ball.velocity = CalculateLaunchData(accuracy).initialVelocity;
        ball.rotation = Quaternion.identity;
        ball.AddTorque(spinAxis * -10, ForceMode.VelocityChange);

        // BallPool names each ball by its pool index. int.Parse throws if the name is not a
        // number.
        int index = int.Parse(ball.gameObject.name);
        // Without the A/B flag, indices 4, 9, 14, 19 and every index from 20 up light the child.
        // With the flag, only throws with accuracy above 0.9 do.
        if ((index >= 20 || (index + 1) % 5 == 0) && !ABTestController.HapticsRewardsWording)
        {
            ball.transform.GetChild(0).gameObject.SetActive(true);
        }
        else if(ABTestController.HapticsRewardsWording && accuracy > 0.9f)
        {
            ball.transform.GetChild(0).gameObject.SetActive(true);
        }

        if(HoopGameManager.Instance!=null)
        {
            HoopGameManager.Instance.ShootAccuracy(accuracy ,index, pressTime);
        }

        if(GameManager.Instance!=null)
        {
            GameManager.Instance.ShowHint(accuracy, pressTime);
        }
    }

    LaunchData CalculateLaunchData(float accuracy)
    {
        
        float displacementY = target.position.y - ball.position.y;
        // Adds a horizontal miss of up to 0.35 × (1 − accuracy) in a random direction. With accuracy
        // 0.8 that is ±0.07.
        var randomX = (Random.Range(0,2)>0?1:-1)*(accuracy - 1) * 0.35f;
        var randomZ = (Random.Range(0,2)>0?1:-1)*(accuracy - 1) * 0.35f;

        Vector3 displacementXZ = new Vector3(target.position.x - ball.position.x + randomX, 0, target.position.z - ball.position.z + randomZ);
        // Lower accuracy lowers the apex. With accuracy 0.8 and h 3, the apex is 2.9.
        var newh = h + (accuracy - 1) * 0.5f;
        // This is the time up to the apex plus the time down to the target, and it needs the
        // target no higher than the apex or the second root is NaN. With h 3, gravity -18,
        // accuracy 1 and the target 1 above the ball: 0.577 + 0.471 = 1.05 s.
        float timeToTarget = Mathf.Sqrt(-2*newh/gravity) + Mathf.Sqrt(2*(displacementY - newh)/gravity);
        Vector3 velocityXZ = displacementXZ / timeToTarget;
        Vector3 velocityY = Vector3.up * Mathf.Sqrt(-2*gravity*newh);
        // With negative gravity, -Sign(gravity) is +1, so the vertical part points up.
        return new LaunchData(velocityXZ + velocityY * -Mathf.Sign(gravity), timeToTarget);
    }

    void DrawPath()
    {
        // The ball comes from the last Launch, and the arc drawn is the ideal one, without the
        // random miss.
        LaunchData launchData = CalculateLaunchData(1);
        Vector3 previousDrawPoint = ball.position;

        int resolution = 30;
        for(int i = 1; i <= resolution; i++)
        {
            float simulationTime = i/(float)resolution * launchData.timeToTarget;
            // Position under constant acceleration: v·t + g·t²/2 on the vertical axis.
            Vector3 displacement = launchData.initialVelocity * simulationTime + Vector3.up * gravity * simulationTime * simulationTime/2;
            Vector3 drawPoint = ball.position + displacement;
            Debug.DrawLine(previousDrawPoint, drawPoint, Color.green);
            previousDrawPoint = drawPoint;
        }
    }
}
