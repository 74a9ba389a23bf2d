/*
 * Checks four components on objects the test builds by hand: a pool, a wheel controller, a swipe
 * handler and a skybox rotator. Each test begins with Host.Reset, and most step time with Host.Run
 * before checking results. Components whose fields must be set before they wake are made through
 * Make, then switched on.
 */
using TalraTia.Tech;
using TalraTia.Tech.Demo;
using UnityEngine;
using Xunit;

/// <summary>Parts that no scene of the game holds, on objects the test makes.</summary>
public class PartsTests
{
    /// <summary>An inactive object, so the test sets fields before the script wakes.</summary>
    static T Make<T>(GameObject go) where T : Component
    {
        go.SetActive(false);
        return go.AddComponent<T>();
    }

    [Fact]
    public void ObjectPool_grows_when_empty_and_never_queues_an_object_twice()
    {
        Host.Reset();
        var pool = Make<ObjectPool>(new GameObject("Pool"));
        pool.prefab = new GameObject("Item");
        // With one pooled item, the second GetObject finds the pool empty and must create a new
        // object.
        pool.count = 1;
        pool.gameObject.SetActive(true);
        var first = pool.GetObject();
        var grown = pool.GetObject();
        Assert.NotSame(first, grown);
        Assert.True(grown.activeSelf);
        // Putting the same object back twice must queue it once. After one GetObject returns it,
        // the next call must give a different object.
        pool.Putback(first);
        pool.Putback(first);
        Assert.False(first.activeSelf);
        Assert.Same(first, pool.GetObject());
        Assert.NotSame(first, pool.GetObject());
    }

    [Fact]
    public void The_wheel_spins_with_the_arrow_keys_and_hands_its_motion_to_the_material()
    {
        Host.Reset();
        var wheel = Make<ExampleWheelController>(new GameObject("Wheel"));
        wheel.gameObject.AddComponent<Rigidbody>().useGravity = false;
        wheel.motionVectorRenderer = wheel.gameObject.AddComponent<Renderer>();
        // With acceleration 10, one run is expected to give _MotionAmount near 0.1, to two
        // decimals. After five runs in all it should be 0.25.
        wheel.acceleration = 10;
        wheel.gameObject.SetActive(true);
        Input.SetKey(KeyCode.UpArrow, true);
        Host.Run(1);
        Assert.Equal(0.1f, wheel.motionVectorRenderer.material.GetFloat("_MotionAmount"), 2);
        Host.Run(4);
        Input.SetKey(KeyCode.UpArrow, false);
        Assert.Equal(0.25f, wheel.motionVectorRenderer.material.GetFloat("_MotionAmount"));
    }

    [Fact]
    public void A_swipe_offset_moves_the_player_sideways()
    {
        Host.Reset();
        var go = new GameObject("Swiper");
        go.transform.position = new Vector3(1, 2, 3);
        ISwipeController swipe = go.AddComponent<Player_Swipe>();
        // Offsets add on x: 1 + 0.5 + 0.25 = 1.75, while y and z stay 2 and 3.
        swipe.OnMove(0.5f);
        swipe.OnMove(0.25f);
        Assert.Equal(new Vector3(1.75f, 2, 3), go.transform.position);
    }

    [Fact]
    public void The_skybox_rotator_turns_the_sky_only_while_switched_on()
    {
        Host.Reset();
        RenderSettings.skybox = new Material(Shader.Find("Skybox"));
        var rotator = new GameObject("Rotator").AddComponent<SkyboxRotator>();
        rotator.RotationPerSecond = 2;
        Host.Run(1);
        // Rotation starts switched off, so a run leaves _Rotation at 0.
        Assert.Equal(0, RenderSettings.skybox.GetFloat("_Rotation"));
        rotator.ToggleSkyboxRotation();
        Host.Run(1);
        // While on, _Rotation should be RotationPerSecond times Time.time, here 2 × Time.time, to
        // three decimals.
        Assert.Equal(2 * Time.time, RenderSettings.skybox.GetFloat("_Rotation"), 3);
        rotator.ToggleSkyboxRotation();
        // Reading the value right after switching off records where it stopped, and a further run
        // must not change it.
        float stopped = RenderSettings.skybox.GetFloat("_Rotation");
        Host.Run(1);
        Assert.Equal(stopped, RenderSettings.skybox.GetFloat("_Rotation"));
    }
}
