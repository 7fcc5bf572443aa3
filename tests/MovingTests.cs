/*
 * Tests gaze, walking and scene changes for a VR player built by Go. A gaze at an ExitRaycast
 * fills RayMoveController's timer over about two seconds. It then leads to a scene or to a quit,
 * by rules that depend on the current scene and the unlocked animals; animal i goes with
 * BuildScenes[i + 5], so index 2 is Scene03_Seal. Gazing at the walk marker toggles walking, which
 * moves the body where the camera looks. Further tests cover FishSelection, the fish triggers, the
 * player's fade, the barrier warning, the shake and the back key.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MovingTests : EngineTest
{
    Rigidbody m_Body;
    RayMoveController m_Ray;
    PlayerCollisionCheck m_Player;
    GameObject m_Cross, m_Effect, m_NotArea;

    /// <summary>Arrives in the scene holding the Player, its camera with RayMoveController, and what extra builds.</summary>
    void Go(string scene, Action extra, params int[] unlocked) => Arrive(scene, () =>
    {
        // The camera, crosshair and timer hang under the body, so moving the body moves where the
        // gaze starts. The warning and the move effect start hidden.
        GameObject player = new GameObject("Player") { tag = "Player" };
        player.AddComponent<Cardboard>();
        m_Body = player.AddComponent<Rigidbody>();
        player.AddComponent<Collider>();
        m_NotArea = new GameObject("NotArea");
        m_NotArea.SetActive(false);
        m_Player = player.AddComponent<PlayerCollisionCheck>();
        m_Player._notArea = m_NotArea;
        GameObject camera = new GameObject("Main Camera") { tag = "MainCamera" };
        camera.transform.parent = player.transform;
        camera.AddComponent<Camera>();
        camera.AddComponent<AudioSource>().clip = new AudioClip { length = 1 };
        m_Cross = new GameObject("Crosshair3D");
        m_Cross.transform.parent = camera.transform;
        m_Effect = new GameObject("MoveEffect");
        m_Effect.SetActive(false);
        m_Ray = camera.AddComponent<RayMoveController>();
        // A speed of 3 per second, later checked as about 3 units of travel in one second of
        // walking.
        m_Ray._moveSpeed = 3;
        m_Ray.m_ParentImage = Add<Image>("Timer");
        m_Ray.m_TimerSlider = Add<Image>("TimerSlider");
        m_Ray.m_moveEffect = m_Effect;
        extra?.Invoke();
    }, unlocked);

    T Place<T>(string name, Vector3 at) where T : Component
    {
        // The collider is what the gaze and the triggers hit.
        T c = Add<T>(name);
        c.transform.position = at;
        c.gameObject.AddComponent<Collider>();
        return c;
    }

    ExitRaycast Exit(string scene, Vector3 at)
    {
        ExitRaycast exit = Place<ExitRaycast>(scene, at);
        exit._controller = m_Ray;
        exit._sceneName = scene;
        return exit;
    }

    /// <summary>
    /// Euler (0, 90, 0) turns the camera's forward from +z to +x, away from exits at z = 5; (90, 0,
    /// 0) turns it to -y, down onto the walk marker.
    /// </summary>
    void Look(Vector3 euler) => m_Ray.transform.localRotation = Quaternion.Euler(euler);

    [Fact]
    public void UnbrokenGazeFillsTheTimerOverTwoSecondsThenPlaysAndFadesToTheUnlockedAnimal()
    {
        Go("Scene00_Select", () => Exit("Scene03_Seal", new Vector3(0, 0, 5)), 2);
        Look(new Vector3(0, 90, 0));
        // Half a second looking aside shows the crosshair.
        Engine.Run(0.5f);
        Assert.True(m_Cross.activeSelf);
        Look(Vector3.zero);
        // After a second on the exit the timer is about half full and the crosshair is hidden.
        Engine.Run(1);
        Assert.False(m_Cross.activeSelf);
        Assert.True(m_Ray.m_ParentImage.enabled);
        Assert.InRange(m_Ray.m_TimerSlider.fillAmount, 0.45f, 0.5f);
        Look(new Vector3(0, 90, 0));
        // Two frames looking away must reset the timer and bring back the crosshair.
        Engine.Frame();
        Engine.Frame();
        Assert.True(m_Cross.activeSelf);
        Assert.Equal(0, m_Ray.m_TimerSlider.fillAmount);
        Look(Vector3.zero);
        // A fresh gaze is just short of full at 1.95 s and plays the sound only once full, while
        // the load still waits for the fade.
        Engine.Run(1.95f);
        Assert.InRange(m_Ray.m_TimerSlider.fillAmount, 0.95f, 0.99f);
        Assert.False(m_Ray.GetComponent<AudioSource>().isPlaying);
        Engine.Run(0.1f);
        Assert.True(m_Ray.GetComponent<AudioSource>().isPlaying);
        Assert.Equal("Scene00_Select", Application.loadedLevelName);
        RunUntilLoaded("Scene03_Seal", 1);
    }

    /// <summary>
    /// From Select, a locked animal (the Seal while only 3 is open) goes nowhere, and Main, the
    /// Demo and "Exit" lead on. From an animal's scene Main leads to Select, and from the Demo to
    /// Main.
    /// </summary>
    [Theory]
    [InlineData("Scene01_Whale", "Main", new[] { 0 }, "Scene00_Select")]
    [InlineData("Scene00_Demo", "Main", new int[0], "Main")]
    [InlineData("Scene00_Select", "Main", new[] { 0 }, "Main")]
    [InlineData("Scene00_Select", "Scene03_Seal", new[] { 3 }, "Scene00_Select")]
    [InlineData("Scene00_Select", "Scene00_Demo", new int[0], "Scene00_Demo")]
    [InlineData("Scene00_Select", "Exit", new[] { 0 }, null)]
    public void GazeTargetsLeadWhereTheRulesSay(string from, string target, int[] unlocked, string expected)
    {
        // The target sits straight ahead, so the gaze starts at once, and 3 s covers the fill and
        // the fade.
        Go(from, () => Exit(target, new Vector3(0, 0, 5)), unlocked);
        Engine.Run(3);
        // A null expected scene means the gaze must quit and leave the current scene loaded.
        Assert.Equal(expected == null, Engine.HasQuit);
        Assert.Equal(expected ?? from, Application.loadedLevelName);
    }

    [Fact]
    public void AFullGazeAtALockedAnimalLeavesTheGazeWorking()
    {
        Go("Scene00_Select", () =>
        {
            Exit("Scene03_Seal", new Vector3(0, 0, 5));
            Exit("Main", new Vector3(5, 0, 0));
        }, 0);
        // A full 2.5 s gaze at the locked seal loads nothing, yet turning to the Main exit must
        // still complete within 4 s.
        Engine.Run(2.5f);
        Assert.Equal("Scene00_Select", Application.loadedLevelName);
        Look(new Vector3(0, 90, 0));
        RunUntilLoaded("Main", 4);
    }

    [Fact]
    public void EachNewGazeAtTheMarkerTogglesWalkingAndTheBodyMovesWhereTheCameraLooks()
    {
        WalkObjChecker walk = null;
        Texture walkTx = new Texture(), stillTx = new Texture();
        Go("Scene01_Whale", () =>
        {
            // The marker hangs 2 units below the body, where looking down finds it.
            walk = Place<WalkObjChecker>("WalkObj", new Vector3(0, -2, 0));
            walk.transform.parent = m_Body.transform;
            walk.gameObject.AddComponent<MeshRenderer>();
            walk.gameObject.AddComponent<AudioSource>().clip = new AudioClip { length = 1 };
            walk._walkAnimator = walk.gameObject.AddComponent<Animator>();
            walk._controller = m_Ray;
            walk._walkTx = walkTx;
            walk._nonWalkTx = stillTx;
        }, 0);
        Engine.Run(0.5f);
        Assert.False(m_Ray._isWalk);
        // Only a new gaze at the marker, after half a second looking forward, starts walking.
        Look(new Vector3(90, 0, 0));
        Engine.Run(0.5f);
        Assert.True(m_Ray._isWalk && m_Effect.activeSelf && walk._walkAnimator.GetBool("Walk"));
        Assert.True(walk.GetComponent<AudioSource>().isPlaying);
        Assert.Same(walkTx, walk.GetComponent<MeshRenderer>().material.GetTexture("_MainTex"));
        Look(new Vector3(0, 90, 0));
        Vector3 from = m_Body.transform.position;
        Engine.Run(1);
        Vector3 moved = m_Body.transform.position - from;
        // About three units in one second along +x, the look direction, with y and z unchanged.
        Assert.InRange(moved.x, 2.8f, 3.2f);
        Assert.InRange(Math.Abs(moved.y) + Math.Abs(moved.z), 0, 0.01f);
        Look(new Vector3(90, 0, 0));
        // Looking down again toggles walking off within a single frame.
        Engine.Frame();
        Assert.False(m_Ray._isWalk || m_Effect.activeSelf || walk._walkAnimator.GetBool("Walk"));
        Assert.Same(stillTx, walk.GetComponent<MeshRenderer>().material.GetTexture("_MainTex"));
        from = m_Body.transform.position;
        Engine.Run(0.5f);
        Assert.Equal(from, m_Body.transform.position);
    }

    [Fact]
    public void SelectSceneGivesOnlyUnlockedAnimalsTheMaterialAndTheGaze()
    {
        MeshRenderer[] menus = new MeshRenderer[7], boxes = new MeshRenderer[7];
        Material material = new Material();
        Go("Scene00_Select", () =>
        {
            for (int i = 0; i < 7; i++)
            {
                menus[i] = Add<MeshRenderer>("Menu");
                // Animal i's exit stands at x = 3i, z = 5 and leads to BuildScenes[i + 5]; i = 1
                // gives Scene02_Shark at x = 3.
                menus[i].transform.parent = Exit(BuildScenes[i + 5], new Vector3(i * 3, 0, 5)).transform;
                boxes[i] = Add<MeshRenderer>("Box");
            }
            FishSelection selection = Add<FishSelection>("FishSelection");
            selection._menus = menus;
            selection._boxes = boxes;
            selection._mat = material;
        }, 1, 4);
        // One frame lets FishSelection give the material and an enabled gaze only to the unlocked
        // animals 1 and 4.
        Engine.Frame();
        for (int i = 0; i < 7; i++)
        {
            bool open = i == 1 || i == 4;
            Assert.Equal(open, menus[i].sharedMaterial == material);
            Assert.Equal(open, boxes[i].sharedMaterial == material);
            Assert.Equal(open, menus[i].transform.parent.GetComponent<ExitRaycast>().enabled);
        }
        Engine.Run(0.5f);
        // From the origin the gaze meets the disabled exit of locked animal 0, so no exit is held.
        Assert.Null(m_Ray.m_ExitRay);
        // At x = 3 the gaze lines up with animal 1, which is unlocked.
        m_Body.transform.position = new Vector3(3, 0, 0);
        Engine.Run(0.5f);
        Assert.Same(menus[1].transform.parent.GetComponent<ExitRaycast>(), m_Ray.m_ExitRay);
    }

    [Fact]
    public void SwimmingIntoAnUnlockedAnimalsTriggerStopsWalkingAndFadesToItsSceneOnce()
    {
        FishEventCheck locked = null, open = null;
        Go("Scene00_Select", () =>
        {
            locked = Place<FishEventCheck>("Shark", new Vector3(0, 0, 2));
            open = Place<FishEventCheck>("Seal", new Vector3(0, 0, 4));
            // Event numbers match animal indexes: 1 is locked here and 2 is unlocked.
            locked.m_MyEventNum = 1;
            open.m_MyEventNum = 2;
            locked.GetComponent<Collider>().isTrigger = open.GetComponent<Collider>().isTrigger = true;
        }, 2);
        // The locked shark's trigger is hidden during arrival, before any frame runs.
        Assert.False(locked.gameObject.activeSelf);
        Engine.Frame();
        m_Ray._isWalk = true;
        // Walking forward into the seal's trigger must stop walking, hide the trigger so that it
        // fires once, and load the Seal scene.
        Engine.Run(1.2f);
        Assert.False(m_Ray._isWalk);
        Assert.False(open.gameObject.activeSelf);
        RunUntilLoaded("Scene03_Seal", 1);
    }

    [Fact]
    public void PlayerFadesInFollowsVrModeIsWarnedAtTheBarrierAndShakesBack()
    {
        Go("Scene01_Whale", () => Place<Collider>("Barrier", new Vector3(0, 0, 3)).gameObject.tag = "OutBarrier", 0);
        Material fade = FadeManager.m_FadeMaterial;
        // Arriving through Arrive never turns VR mode on, so Cardboard's VR mode stays off.
        Assert.False(m_Player.GetComponent<Cardboard>().VRModeEnabled);
        Assert.Equal(1, fade.color.a);
        // The scene's fade-in is expected partway through at 0.75 s and done by 1.25 s.
        Engine.Run(0.75f);
        Assert.InRange(fade.color.a, 0.1f, 0.9f);
        Engine.Run(0.5f);
        Assert.Equal(0, fade.color.a);
        m_Body.velocity = new Vector3(0, 0, 3);
        // Swimming at 3 toward the barrier at z = 3 must end in a stop with the warning shown.
        Engine.Run(1);
        Assert.Equal(Vector3.zero, m_Body.velocity);
        Assert.True(m_NotArea.activeSelf);
        m_Body.velocity = new Vector3(0, 0, -3);
        // One frame of moving away hides the warning.
        Engine.Frame();
        Assert.False(m_NotArea.activeSelf);
        m_Body.velocity = Vector3.zero;
        Vector3 origin = m_Body.transform.position;
        m_Player.ShakeCamera();
        Engine.Run(1);
        Vector3 d = m_Body.transform.position - origin;
        Assert.True(d.magnitude > 0);
        // The shake moves each axis by at most 0.2, and after 2.1 s in all the body is back where
        // it began, within the stub's 1e-5 equality.
        Assert.InRange(Math.Max(Math.Abs(d.x), Math.Max(Math.Abs(d.y), Math.Abs(d.z))), 0, 0.2001f);
        Engine.Run(1.1f);
        Assert.Equal(origin, m_Body.transform.position);
    }

    /// <summary>
    /// Back from Select leads to Main, from an animal's scene to Select, and from the Demo to Main.
    /// </summary>
    [Theory]
    [InlineData("Scene00_Select", new[] { 1 }, "Main")]
    [InlineData("Scene02_Shark", new[] { 1 }, "Scene00_Select")]
    [InlineData("Scene00_Demo", new int[0], "Main")]
    public void BackFadesToTheSceneTheRulesSay(string from, int[] unlocked, string expected)
    {
        Go(from, null, unlocked);
        Engine.PressBack();
        Engine.Frame();
        RunUntilLoaded(expected, 1);
    }
}
