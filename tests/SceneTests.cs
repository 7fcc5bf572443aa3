/*
 * Checks the scene behaviours by building each scene's objects inside Arrive, advancing the engine
 * by frames or seconds, and then asserting on positions, velocities, material offsets and sound
 * plays. BuildShark sets the shared m_Area and m_Flock fields, and the Sharks and Distance helpers
 * read them, so the two shark tests must call BuildShark before using either helper. The other
 * tests keep their objects in locals that the setup lambda fills.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class SceneTests : EngineTest
{
    AerialArea m_Area;
    BoidControllerShark m_Flock;

    /// <summary>A flock of four spawned around the origin, and its area 30 units ahead.</summary>
    void BuildShark(bool rotatingTarget)
    {
        m_Area = Add<Collider>("Area").gameObject.AddComponent<AerialArea>();
        m_Area.GetComponent<Collider>().size = new Vector3(6, 4, 6);
        m_Area.transform.position = new Vector3(0, 0, 30);
        m_Flock = Add<Collider>("Flock").gameObject.AddComponent<BoidControllerShark>();
        m_Flock.GetComponent<Collider>().size = new Vector3(4, 2, 4);
        m_Flock.flockSize = 4;
        m_Flock.m_Area = m_Area;
        m_Flock.m_IsTargetRotate = rotatingTarget;
        // The prefab's speed range of 1 to 4 is the range the velocity assertions check later.
        m_Flock.m_SharkPrefab = Add<Rigidbody>("Shark").gameObject.AddComponent<SharkMoving>();
        m_Flock.m_SharkPrefab.m_RotSpeed = 2;
        m_Flock.m_SharkPrefab.m_MinVelocity = 1;
        m_Flock.m_SharkPrefab.m_MaxVelocity = 4;
        m_Flock.m_SharkPrefab.m_RandomWaitTime = new Vector2(0.1f, 0.3f);
        m_Flock.m_SharkPrefab.m_Randomness = 0.5f;
        SharkTarget target = Add<SharkTarget>("Target");
        target.m_MoveSpeed = 30;
        target.m_IsRotate = rotatingTarget;
        target.m_Target = m_Area.transform;
        target.transform.position = new Vector3(10, 0, 30);
        m_Flock.m_TargetPrefab = target.transform;
        Engine.Prefab(m_Flock.m_SharkPrefab);
        // The target becomes a prefab only in the non-rotating case. That is why the first test
        // counts one SharkTarget per shark under the flock, and the rotating test finds none and
        // looks up the single scene Target instead.
        if (!rotatingTarget) Engine.Prefab(target);
    }

    SharkMoving[] Sharks => m_Flock.GetComponentsInChildren<SharkMoving>();

    /// <summary>The turn from +x toward +z, seen from above, in degrees.</summary>
    static float Degrees(Vector3 v) => System.MathF.Atan2(v.z, v.x) * 180 / System.MathF.PI;

    static float Distance(SharkMoving shark) => Vector3.Distance(shark.transform.position, shark.m_Target.position);

    [Fact]
    public void SharksSpawnInTheFlockAndChaseTargetsThatRoamTheArea()
    {
        Arrive("Scene02_Shark", () => BuildShark(false));
        Assert.Equal(4, Sharks.Length);
        Assert.Equal(4, m_Flock.GetComponentsInChildren<SharkTarget>().Length);
        // The flock collider is 4 wide, so a spawn inside it keeps x within ±2 of the origin.
        Assert.All(Sharks, s => Assert.InRange(s.transform.position.x, -2, 2));
        Engine.Run(1.5f);
        float[] before = Sharks.Select(Distance).ToArray();
        Engine.Run(2);

        Bounds area = m_Area.GetComponent<Collider>().bounds;
        foreach (SharkTarget target in m_Flock.GetComponentsInChildren<SharkTarget>())
            for (int i = 0; i < 3; i++) Assert.InRange(target.transform.position[i], area.min[i], area.max[i]);
        for (int i = 0; i < 4; i++)
        {
            // The small tolerances absorb float error at the prefab's limits of 1 and 4.
            Assert.InRange(Sharks[i].GetComponent<Rigidbody>().velocity.magnitude, 0.999f, 4.001f);
            Assert.True(Distance(Sharks[i]) < before[i]);
        }
    }

    [Fact]
    public void SharksShareARotatingTargetAtHigherSpeeds()
    {
        Arrive("Scene02_Shark", () => BuildShark(true));
        SharkTarget target = GameObject.Find("Target").GetComponent<SharkTarget>();
        Assert.Equal(4, Sharks.Length);
        Assert.Empty(m_Flock.GetComponentsInChildren<SharkTarget>());
        Assert.All(Sharks, s => Assert.Same(target.transform, s.m_Target));

        Engine.Run(2);
        // The target starts at (10,0,30) and the area is at (0,0,30), so it must keep a radius of
        // 10 while it circles.
        Assert.Equal(10, Vector3.Distance(target.transform.position, m_Area.transform.position), 3);
        // A negative angle from Degrees means the target has turned from +x toward −z.
        Assert.Equal(-6, Degrees(target.transform.position - m_Area.transform.position), 1);
        Assert.All(Sharks, s => Assert.Equal(5.2f, s.m_MaxVelocity, 3));
        Assert.All(Sharks, s => Assert.InRange(s.GetComponent<Rigidbody>().velocity.magnitude, 1.299f, 5.201f));
    }

    [Fact]
    public void WaterScrollsAndTurnsTheCookieRollsAndObjectsDriftInAUnitCube()
    {
        MoveWater water = null;
        CookieAutoRotation cookie = null;
        RandomMove drifter = null;
        Arrive("Scene01_Whale", () =>
        {
            water = Add<MoveWater>("Water");
            water.waterRender = new Renderer[] { Add<MeshRenderer>("Surface") };
            cookie = Add<CookieAutoRotation>("Light");
            cookie.scrollSpeedY = 30;
            drifter = Add<RandomMove>("Plankton");
            drifter.m_MoveSpeed = 2;
            drifter.transform.parent = new GameObject("School").transform;
            drifter.transform.parent.position = new Vector3(5, 5, 5);
        });
        float start = Time.time;
        Vector3 first = drifter.transform.localPosition;
        bool moved = false;
        for (int frame = 0; frame < 120; frame++)
        {
            Engine.Frame();
            // Relative to its parent at (5,5,5), the drifter's local position must stay inside a
            // unit cube centred on that parent on every frame.
            for (int i = 0; i < 3; i++) Assert.InRange(drifter.transform.localPosition[i], -0.5f, 0.5f);
            moved |= drifter.transform.localPosition != first;
        }
        Assert.True(moved);

        Material surface = water.waterRender[0].material;
        // The expected offset is linear in Time.time. For example, at 2 seconds it would be 0.01.
        Assert.Equal(Time.time * 0.005f, surface.GetTextureOffset("_MainTex").x, 4);
        Assert.Equal(Time.time * 0.005f, surface.GetTextureOffset("_BumpMap").y, 4);
        // A yaw of 359.2 is −0.8 degrees wrapped into 0 to 360, which is 0.4 degrees for each of
        // the two seconds.
        Assert.Equal(360 - 2 * 0.4f, water.transform.rotation.eulerAngles.y, 2);
        Assert.Equal(60, cookie.transform.rotation.eulerAngles.z, 2);
        // 120 frames taking 2 seconds means each frame advances the clock by 1/60 second.
        Assert.Equal(2, Time.time - start, 3);
    }

    [Fact]
    public void SoundsPlayAtRandomIntervalsWithoutOverlapping()
    {
        AudioSource source = null;
        Arrive("Scene04_Dolphin", () =>
        {
            source = Add<AudioSource>("Dolphin");
            RandomPlaySound sound = source.gameObject.AddComponent<RandomPlaySound>();
            sound.m_Clip = new AudioClip { length = 1 };
            sound.m_SoundTimeVariance = new Vector2(0.5f, 1);
        });
        for (int frame = 0; frame < 600; frame++)
        {
            bool wasPlaying = source.isPlaying;
            int plays = source.plays;
            Engine.Frame();
            // A rise in the play count while the source was already playing would mean two sounds
            // overlapped.
            Assert.False(wasPlaying && source.plays > plays);
        }
        // The bounds leave margin around the expected number of plays of a 1-second clip with a
        // 0.5 to 1 second variance across 600 frames.
        Assert.InRange(source.plays, 4, 7);
    }

    [Fact]
    public void AnObjectCirclesItsTargetAndFollowersKeepPace()
    {
        RotateAroundObject circler = null;
        FollowTarget follower = null, mosa = null;
        Arrive("Scene07_Mosa", () =>
        {
            circler = Add<RotateAroundObject>("Whale");
            circler.m_Target = new GameObject("Centre").transform;
            circler.m_RotAngle = 36;
            circler.transform.position = new Vector3(10, 0, 0);
            Transform lookAt = new GameObject("LookAt").transform;
            lookAt.position = new Vector3(0, 0, 100);
            follower = Add<FollowTarget>("Calf");
            mosa = Add<FollowTarget>("Mosa");
            follower.m_TargetObj = mosa.m_TargetObj = circler;
            follower.m_LookAt = mosa.m_LookAt = lookAt;
            mosa.m_IsMosa = true;
        });
        Engine.Run(1);
        Vector3 position = circler.transform.position;
        // Starting at (10,0,0) around a centre at the origin, the circler must keep a radius of
        // 10.
        Assert.Equal(10, position.magnitude, 3);
        Assert.Equal(36, Degrees(position), 1);

        // This is the arc length for 36 degrees at radius 10, which is 2π, about 6.28. The
        // follower is expected to have covered that distance from the origin, lagging by at most
        // 0.15.
        float arc = 2 * System.MathF.PI * 10 * 36 / 360;
        Assert.InRange(follower.transform.position.magnitude, arc - 0.15f, arc + 0.01f);
        // The mosa follower covers 0.6 of the arc, about 3.77.
        Assert.InRange(mosa.transform.position.magnitude, arc * 0.6f - 0.1f, arc * 0.6f + 0.01f);
        Assert.True(follower.transform.forward == (new Vector3(0, 0, 100) - follower.transform.position).normalized);
    }
}
