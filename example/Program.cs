// The start: does the engine's part for the app's launch. It builds the permission scene and the
// Intro scene's FadeManager, presses Back to close the popup and runs frames until "Main" loads
// or the app quits. Each argument is a permission that the user refuses.
using System;
using UnityEngine;
using UnityEngine.UI;

const string Storage = "android.permission.WRITE_EXTERNAL_STORAGE";
foreach (string refused in args) PermissionSystem.Current.UserRefuses.Add(refused);

Engine.Scenes.AddRange(new[] { "Permission", "Intro", "Main" });
Text description = null;
Engine.Builders["Permission"] = () =>
{
    new GameObject("Main Camera") { tag = "MainCamera" }.AddComponent<Camera>();
    PermissionPopup popup = new GameObject("PermissionPopup").AddComponent<PermissionPopup>();
    description = new GameObject("Description").AddComponent<Text>();
    description.transform.parent = popup.transform;
    popup.Set("m_description", description).gameObject.SetActive(false);
    new GameObject("PermissionChecker").AddComponent<PermissionChecker>().Set("m_popup", popup)
        .Set("m_multiPermissions", new[] { Storage }).Set("m_needPermissions", new[] { Storage });
};
Engine.Builders["Intro"] = () =>
{
    new GameObject("Main Camera") { tag = "MainCamera" }.AddComponent<Camera>().transform.position = new Vector3(0, 0, -10);
    GameObject fade = new GameObject("FadeManager");
    fade.AddComponent<SpriteRenderer>().sprite = new Sprite();
    fade.AddComponent<FadeInOut>().m_FadeMaterial = new Material();
};
Engine.SceneLoaded += scene => Console.WriteLine("scene loaded: " + scene);

Engine.Load("Permission");
bool backPressed = false;
for (int frame = 0; frame < 6000 && !Engine.HasQuit && Application.loadedLevelName != "Main"; frame++)
{
    Engine.Frame();
    if (!backPressed && description.gameObject.activeInHierarchy)
    {
        Console.WriteLine("popup: " + description.text);
        Engine.PressBack();
        backPressed = true;
    }
}
Console.WriteLine(Engine.HasQuit ? "the app quit" : "the app did not quit");
