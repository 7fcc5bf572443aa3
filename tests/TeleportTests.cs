/*
 * Builds a Cardboard player whose head carries the main camera, with a TeleportLegacyUI cube 2
 * units ahead. It then checks how gaze, the trigger and the three GUI buttons change the cube and
 * the player, and that drawing happens only within a frame's GUI callback.
 */
using UnityEngine;
using Xunit;

public class TeleportTests : EngineTest
{
    TeleportLegacyUI cube;
    Transform head;

    void Build() => Engine.Build(() =>
    {
        head = Add<CardboardHead>("Head").transform;
        head.parent = Add<Cardboard>("Player").transform;
        GameObject camera = new GameObject("Main Camera") { tag = "MainCamera" };
        camera.AddComponent<Camera>();
        camera.AddComponent<StereoController>().transform.parent = head;
        cube = Add<Collider>("Cube").gameObject.AddComponent<TeleportLegacyUI>();
        cube.gameObject.AddComponent<MeshRenderer>();
        cube.transform.localPosition = new Vector3(0, 0, 2);
    });

    [Fact]
    public void GazeColoursTriggerTeleportsAndButtonsWork()
    {
        Build();
        Material look = cube.GetComponent<Renderer>().material;
        Engine.Frame();
        // With the head unrotated, the cube at z = 2 is in view and turns green.
        Assert.Equal(Color.green, look.color);
        head.localRotation = Quaternion.Euler(new Vector3(0, 90, 0));
        Cardboard.PullTrigger();
        Engine.Frame();
        // Once the head has turned 90 degrees away, the cube is red and pulling the trigger leaves
        // it where it was.
        Assert.Equal((Color.red, new Vector3(0, 0, 2)), (look.color, cube.transform.localPosition));
        GUI.Click("Recenter");
        Engine.Frame();
        Assert.Equal(Quaternion.identity, head.localRotation);
        Cardboard.PullTrigger();
        Engine.Frame();
        Vector3 spot = cube.transform.localPosition;
        // After recentering, the trigger moves the cube to a new spot between 1.5 and 3.5 units
        // away, and above y = 0.
        Assert.InRange(spot.magnitude, 1.5f, 3.5f);
        Assert.True(spot.y > 0);
        GUI.Click("Reset");
        Engine.Frame();
        Assert.Equal(new Vector3(0, 0, 2), cube.transform.localPosition);
        GUI.Click("VR Mode");
        Engine.Frame();
        Assert.False(Cardboard.SDK.VRModeEnabled);
    }

    [Fact]
    public void DrawsOnlyInTheCallbackAndNotOnceDestroyed()
    {
        Build();
        Engine.Frame();
        Assert.Equal(new[] { "Reset", "Recenter", "VR Mode" }, GUI.drawn);
        // Calling OnGUI outside the engine's callback adds nothing to the three buttons already
        // drawn.
        cube.SendMessage("OnGUI");
        Assert.Equal(3, GUI.drawn.Count);
        Engine.Load("Main");
        Engine.Frame();
        Assert.Empty(GUI.drawn);
    }
}
