/*
 * Drives two creature scripts frame by frame and checks what they do over time. The shark test
 * builds an animator, an audio source and a rock, then steps the clock past each keyframe. The
 * mosasaur test arrives in its scene through Arrive and measures turning with Yaw, Turn and Rate,
 * where each Rate call runs one frame. It follows the creature through chase, attack, flee and a
 * second chase, checking the speed cap, the sound and the push the player gets.
 */
using System;
using UnityEngine;
using Xunit;

public class CreatureTests : EngineTest
{
    [Fact]
    public void SharkKeyframesPlaySoundsThenHide()
    {
        // Two different clips let the asserts tell which keyframe last set the source's clip.
        AudioClip a = new AudioClip(), b = new AudioClip();
        GameObject rock = null;
        Animator shark = null;
        AudioSource source = null;
        Engine.Build(() =>
        {
            rock = new GameObject("Rock");
            shark = Add<Animator>("Shark");
            shark.clip = new AnimationClip { length = 2 };
            source = shark.gameObject.AddComponent<AudioSource>();
            shark.gameObject.AddComponent<SharkEvent>().Set("m_SharkAniClip", shark.clip).Set("m_Source", source)
                .Set("m_EventKeyFrame", new float[] { 15, 30, 45 }).Set("m_SharkEventSound", new[] { a, b })
                .Set("m_DisableObject", rock);
        });
        // The keyframes must fall between the checks: the first before 0.75 s, the second before
        // 1.25 s, the third before 1.75 s. The shark hides after its 2-second clip, before 2.1 s.
        Engine.Run(0.75f);
        Assert.Equal((a, 1), (source.clip, source.plays));
        Engine.Run(0.5f);
        Assert.Equal((b, 2, true), (source.clip, source.plays, rock.activeSelf));
        Engine.Run(0.5f);
        Assert.Equal((false, true), (rock.activeSelf, shark.gameObject.activeSelf));
        Engine.Run(0.35f);
        Assert.False(shark.gameObject.activeSelf);
    }

    /// <summary>
    /// Yaw about the up axis, measured from +z toward +x: forward (1, 0, 0) gives π/2 and (0, 0,
    /// -1) gives π.
    /// </summary>
    static float Yaw(Vector3 v) => MathF.Atan2(v.x, v.z);

    /// <summary>
    /// Wraps into [-π, π] so the shorter way round counts: to = -3 and from = 3 give -6 + 2π ≈
    /// 0.28, not -6.
    /// </summary>
    static float Turn(float to, float from) => (float)Math.IEEERemainder(to - from, 2 * Math.PI);

    /// <summary>Runs a frame; the share of the angle to the player turned, per second.</summary>
    static float Rate(Transform mosa, Transform player)
    {
        float from = Yaw(mosa.forward);
        Engine.Frame();
        // The needed turn is measured from the yaw before the frame. At the start the mosasaur
        // faces +x (π/2) and the player lies toward -z (π), so the gap is π/2; turning π/2 ×
        // FrameTime in one frame gives 1.
        return Turn(Yaw(mosa.forward), from) / Turn(Yaw(player.position - mosa.position), from) / Engine.FrameTime;
    }

    [Fact]
    public void MosasaurChasesAttacksFleesAndChasesAgain()
    {
        Transform player = null, mosa = null;
        Animator animator = null;
        AudioSource sound = null;
        Arrive("Scene07_Mosa", () =>
        {
            PlayerCollisionCheck check = Add<PlayerCollisionCheck>("Player");
            player = check.transform;
            foreach (Type t in new[] { typeof(Rigidbody), typeof(Collider), typeof(Cardboard) }) player.gameObject.Add(t);
            animator = Add<Animator>("Mosa");
            animator.clip = new AnimationClip { length = 1 };
            mosa = animator.transform;
            mosa.position = new Vector3(0, 0, 12);
            mosa.rotation = Quaternion.Euler(new Vector3(0, 90, 0));
            mosa.gameObject.AddComponent<Rigidbody>();
            mosa.gameObject.AddComponent<Collider>();
            Collider trigger = mosa.gameObject.AddComponent<Collider>();
            trigger.isTrigger = true;
            trigger.size = Vector3.one * 8;
            sound = mosa.gameObject.AddComponent<AudioSource>();
            mosa.gameObject.AddComponent<EventMosa>().m_Source = sound;
            mosa.gameObject.AddComponent<MosaEvent>().Set("m_MosaAnimator", animator).Set("m_Player", check)
                .Set("m_MosaClip", animator.clip).Set("m_MaxVelocity", 3f).Set("m_RotSpeed", 1f);
        });
        Rigidbody body = mosa.GetComponent<Rigidbody>();
        // With m_RotSpeed 1, the first chase frame is expected to turn a share of 1 per second of
        // the remaining angle.
        Assert.Equal(1, Rate(mosa, player), 0.01);
        Engine.Run(0.4f);
        Assert.Equal(0, sound.plays);
        Engine.Run(0.2f);
        Assert.Equal(1, sound.plays);
        // Chases for up to 600 frames until the attack starts, with the speed held to
        // m_MaxVelocity 3 plus rounding slack in every frame.
        for (int i = 0; i < 600 && !animator.GetBool("Attack"); i++)
        {
            Engine.Frame();
            Assert.InRange(body.velocity.magnitude, 0, 3.001f);
        }
        // While attacking, the expected share doubles to 2.
        Assert.Equal(2, Rate(mosa, player), 0.01);
        // Waits until the player has been moved off the origin, then expects a small push of at
        // most 0.35.
        for (int i = 0; i < 600 && player.position == Vector3.zero; i++) Engine.Frame();
        Assert.InRange(player.position.magnitude, 1e-5f, 0.35f);
        Vector3 away = body.velocity.normalized;
        // The expected flee heading is the last velocity with x pushed 0.2 further from zero: (0,
        // 0, -1) gives (0.2, 0, -1), normalized about (0.196, 0, -0.981).
        away.x += away.x >= 0 ? 0.2f : -0.2f;
        Engine.Run(10);
        Assert.InRange(Vector3.Distance(mosa.forward, away.normalized), 0, 0.01f);
        Engine.Run(10.5f);
        // Once it chases again, half the first rate is expected.
        Assert.Equal(0.5, Rate(mosa, player), 0.01);
    }
}
