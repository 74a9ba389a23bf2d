/*
 * Rotates the current skybox over time while rotation is toggled on.
 */
using UnityEngine;

public class SkyboxRotator : MonoBehaviour
{
    public float RotationPerSecond = 1f;

    private bool _rotate;

    protected void Update()
    {
        if (_rotate)
        {
            // The angle comes from total elapsed time, so turning rotation back on jumps to the
            // angle for the current time instead of carrying on from where it stopped.
            RenderSettings.skybox.SetFloat("_Rotation", Time.time * RotationPerSecond);
        }
    }

    public void ToggleSkyboxRotation()
    {
        _rotate = !_rotate;
    }
}
