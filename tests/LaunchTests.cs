/*
 * Walks the app's launch path through the Permission scene and the Intro, with PermissionSystem
 * standing for the user's answers. Launch stores the refusals, builds a hidden popup and a
 * PermissionChecker that needs only Storage, loads the scene and runs one frame. A back press then
 * stands for closing the popup, which sends the request. The tests check the popup's language, the
 * quit when a needed permission is refused, the single request, the Intro's fade into Main, and
 * unlocks that must survive a restart.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LaunchTests : EngineTest
{
    /// <summary>
    /// Storage alone is in m_needPermissions; the camera is asked for but optional.
    /// </summary>
    const string Storage = "android.permission.WRITE_EXTERNAL_STORAGE", CameraPermission = "android.permission.CAMERA";

    /// <summary>
    /// These are fields because the scene builder runs inside Engine.Load and the tests read the
    /// objects afterwards.
    /// </summary>
    PermissionChecker m_Checker;
    Text m_Description;

    /// <summary>
    /// The refusals go into the stub before the scene exists, so the first request already meets
    /// them.
    /// </summary>
    void Launch(params string[] userRefuses)
    {
        PermissionSystem.Current.UserRefuses.UnionWith(userRefuses);
        Engine.Builders["Permission"] = () =>
        {
            PermissionPopup popup = Add<PermissionPopup>("PermissionPopup");
            m_Description = Add<Text>("Description");
            m_Description.transform.parent = popup.transform;
            popup.Set("m_description", m_Description).gameObject.SetActive(false);
            m_Checker = Add<PermissionChecker>("PermissionChecker").Set("m_popup", popup).Set("m_singlePermission", CameraPermission)
                .Set("m_multiPermissions", new[] { Storage, CameraPermission }).Set("m_needPermissions", new[] { Storage });
        };
        Engine.Load("Permission");
        // One frame lets the checker choose between showing the popup and loading the Intro.
        Engine.Frame();
    }

    [Fact]
    public void LaunchShowsThePopupAndBackRequestsThePermissionsThenIntroLoads()
    {
        Application.systemLanguage = SystemLanguage.Korean;
        Launch();
        Assert.True(m_Description.gameObject.activeInHierarchy);
        Assert.StartsWith("[필수적 접근 권한]", m_Description.text);
        Assert.False(PermissionSystem.Current.IsGranted(Storage));

        Engine.PressBack();
        Engine.Frame();
        Assert.False(m_Description.gameObject.activeInHierarchy);
        Assert.True(PermissionSystem.Current.IsGranted(Storage) && PermissionSystem.Current.IsGranted(CameraPermission));
        Assert.Equal("Intro", Application.loadedLevelName);
    }

    [Fact]
    public void PopupTextIsEnglishOutsideKorean()
    {
        Launch();
        Assert.StartsWith("[Request Essential Permissions]", m_Description.text);
    }

    [Fact]
    public void RefusingANeededPermissionQuitsAfterASecondAndAnOptionalOneGoesOn()
    {
        Launch(Storage);
        Engine.PressBack();
        // A refused Storage quits only after about a second, not yet at 0.9 s but by 1.1 s, and no
        // scene loads.
        Engine.Run(0.9f);
        Assert.False(Engine.HasQuit);
        Engine.Run(0.2f);
        Assert.True(Engine.HasQuit);
        Assert.Equal("Permission", Application.loadedLevelName);

        // The second half needs a fresh engine with its scene list added again. It shows that a
        // refused optional camera still reaches the Intro.
        Engine.Reset();
        Engine.Scenes.AddRange(BuildScenes);
        Launch(CameraPermission);
        Engine.PressBack();
        Engine.Frame();
        Assert.Equal("Intro", Application.loadedLevelName);
    }

    [Fact]
    public void WithAllGrantedIntroLoadsAtOnce()
    {
        PermissionSystem.Current.Request(new[] { Storage, CameraPermission });
        Launch();
        Assert.False(m_Description.gameObject.activeInHierarchy);
        Assert.Equal("Intro", Application.loadedLevelName);
    }

    [Fact]
    public void SinglePermissionIsRequestedOnlyWhenNeverAsked()
    {
        Launch(CameraPermission);
        PermissionSystem.Current.UserRefuses.Clear();
        // In this run the camera was never asked, since back was never pressed, so the check asks
        // now and the user, no longer refusing, grants it.
        m_Checker.CheckPermission();
        Assert.True(PermissionSystem.Current.IsGranted(CameraPermission));

        Engine.Reset();
        Engine.Scenes.AddRange(BuildScenes);
        Launch(CameraPermission);
        Engine.PressBack();
        Engine.Frame();
        PermissionSystem.Current.UserRefuses.Clear();
        // Here the back press asked for the camera and it was refused, so the stub now reports a
        // rationale. The check does not ask again, and the camera stays ungranted although the
        // user would now grant it.
        m_Checker.CheckPermission();
        Assert.False(PermissionSystem.Current.IsGranted(CameraPermission));
    }

    [Fact]
    public void IntroFadesInThenOutAndLoadsMainKeepingTheFadeManager()
    {
        Engine.Builders["Main"] = () =>
        {
            Add<CanvasGroup>("Canvas").gameObject.AddComponent<CanvasFader>();
            Add<CardBoardScreeFade>("Main Camera").gameObject.AddComponent<Camera>().gameObject.tag = "MainCamera";
        };
        Engine.Load("Intro");
        FadeInOut fade = FadeManager;
        SpriteRenderer sprite = fade.GetComponent<SpriteRenderer>();
        // The fade sprite must cover the view 10 units in front of the camera, which BuildIntro
        // places at z = -10; sizes are compared to 3 decimals.
        Rect view = Utility.bound3D(10);
        Assert.Equal(view.width, sprite.bounds.size.x, 3);
        Assert.Equal(view.height, sprite.bounds.size.y, 3);
        Assert.Equal(1, fade.m_FadeMaterial.color.a);
        Assert.False(GlobalVariance.gvEnableAnimals[0]);

        // The fade-in is over by 1.1 s, and by 3.3 s the fade-out has begun.
        Engine.Run(1.1f);
        Assert.Equal(0, fade.m_FadeMaterial.color.a);
        Assert.Equal(0, sprite.color.a);
        Engine.Run(2.2f);
        Assert.True(fade.m_FadeMaterial.color.a > 0);
        RunUntilLoaded("Main", 1);
        // The same FadeManager object must survive the load of Main.
        Assert.Same(fade, FadeManager);

        fade.FadeOut();
        Engine.Run(0.25f);
        CanvasGroup canvas = GameObject.Find("Canvas").GetComponent<CanvasGroup>();
        // Mid-fade the canvas and the fade material move in opposite directions, so their alphas
        // sum to about 1.
        Assert.InRange(canvas.alpha + fade.m_FadeMaterial.color.a, 1, 1.05f);
        Assert.InRange(canvas.alpha, 0.2f, 0.8f);
    }

    [Fact]
    public void UnlocksAreKeptAcrossARestart()
    {
        Assert.True(PlayerPrefs.HasKey("FirstGame"));
        Assert.All(GlobalVariance.gvEnableAnimals, Assert.False);
        GlobalVariance.SaveAnimalOnOpened(2);

        // A second InitializeFirstGame, as on a restart, must keep the unlock saved for index 2
        // and leave the other eight locked.
        GlobalVariance.InitializeFirstGame();
        Assert.Equal(new[] { false, false, true, false, false, false, false, false, false }, GlobalVariance.gvEnableAnimals);
    }
}
