// Test helpers: a fresh engine for every test (tests run one at a time, since the engine's state
// is static), and the app's way into a scene: the Intro's FadeManager, then "Main", then the scene.
using System;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class EngineTest
{
    protected static readonly string[] BuildScenes =
    {
        "Permission", "Intro", "Main", "Scene00_Select", "Scene00_Demo", "Scene01_Whale", "Scene02_Shark",
        "Scene03_Seal", "Scene04_Dolphin", "Scene05_Jellyfish", "Scene06_Manta", "Scene07_Mosa"
    };

    protected EngineTest()
    {
        Engine.Reset();
        Engine.Scenes.AddRange(BuildScenes);
        Engine.Builders["Intro"] = BuildIntro;
        ButtonEventList.__ButtonDepth = 0;
        GlobalVariance.InitializeFirstGame();
    }

    /// <summary>The Intro scene: a main camera and the FadeManager with its sprite and fade material.</summary>
    protected static void BuildIntro()
    {
        Camera camera = new GameObject("Main Camera") { tag = "MainCamera" }.AddComponent<Camera>();
        camera.transform.position = new Vector3(0, 0, -10);
        GameObject fade = new GameObject("FadeManager");
        fade.AddComponent<SpriteRenderer>().sprite = new Sprite();
        fade.AddComponent<FadeInOut>().m_FadeMaterial = new Material();
    }

    /// <summary>Goes from the Intro through "Main" to the scene, with these animals unlocked.</summary>
    protected static void Arrive(string scene, Action build, params int[] unlocked)
    {
        Engine.Builders[scene] = build;
        Engine.Load("Intro");
        foreach (int animal in unlocked) GlobalVariance.SaveAnimalOnOpened(animal);
        while (Application.loadedLevelName != "Main") Engine.Frame();
        if (scene != "Main") Engine.Load(scene);
    }

    protected static T Add<T>(string name) where T : Component => new GameObject(name).AddComponent<T>();

    protected static FadeInOut FadeManager => GameObject.Find("FadeManager").GetComponent<FadeInOut>();

    /// <summary>Runs frames until the scene loads, for at most the given time.</summary>
    protected static void RunUntilLoaded(string scene, float seconds = 5)
    {
        for (float t = 0; t < seconds && Application.loadedLevelName != scene; t += Engine.FrameTime) Engine.Frame();
        Assert.Equal(scene, Application.loadedLevelName);
    }
}
