/*
 * Spins a rigidbody wheel with the arrow keys and passes its spin speed to a shader for a motion
 * effect.
 */
using UnityEngine;

public class ExampleWheelController : MonoBehaviour
{
    private Rigidbody m_Rigidbody;

    public float acceleration;
    public Renderer motionVectorRenderer;

    private void Start()
    {
        m_Rigidbody = GetComponent<Rigidbody>();
        // This cap matches the divisor of 100 used below.
        m_Rigidbody.maxAngularVelocity = 100.0f;
    }

    private void Update()
    {
        if (Input.GetKey(KeyCode.UpArrow))
            m_Rigidbody.AddRelativeTorque(new Vector3(-1.0f * acceleration, 0.0f, 0.0f), ForceMode.Acceleration);
        else if (Input.GetKey(KeyCode.DownArrow))
            m_Rigidbody.AddRelativeTorque(new Vector3(1.0f * acceleration, 0.0f, 0.0f), ForceMode.Acceleration);

        // For example, an x angular velocity of -20 gives 0.2. The clamp below stops the value
        // from rising past 25 rad/s of spin.
        float val = -m_Rigidbody.angularVelocity.x / 100.0f;

        if (motionVectorRenderer)
            motionVectorRenderer.material.SetFloat(Uniforms._MotionAmount, Mathf.Clamp(val, -0.25f, 0.25f));
    }

    /// <summary>
    /// Looks up the shader property ID once, so each frame does not repeat the string lookup.
    /// </summary>
    private static class Uniforms
    {
        internal static readonly int _MotionAmount = Shader.PropertyToID("_MotionAmount");
    }
}
