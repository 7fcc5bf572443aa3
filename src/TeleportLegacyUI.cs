/*
 * Adds legacy Cardboard controls to the teleport target. It colours itself by whether the head's
 * gaze hits its collider and teleports when the trigger fires while gazed at. It also draws Reset,
 * Recenter and VR Mode buttons through CardboardOnGUI.
 */
using UnityEngine;

public class TeleportLegacyUI : Teleport {
  private CardboardHead head;

  void Awake() {
    head = Camera.main.GetComponent<StereoController>().Head;

    CardboardOnGUI.IsGUIVisible = true;
    CardboardOnGUI.onGUICallback += this.OnGUI;
  }

  void Update() {
    RaycastHit hit;
    bool hitSomething = GetComponent<Collider>().Raycast(
        head.Gaze, out hit, Mathf.Infinity);
    SetGazedAt(hitSomething);

    if (Cardboard.SDK.CardboardTriggered && hitSomething) {
      TeleportRandomly();
    }
  }

  void OnGUI() {
    // No need to draw into a VR framebuffer.
    if (!CardboardOnGUI.OKToDraw(this))
      return;

    if (GUI.Button(new Rect(50, 50, 200, 50), "Reset"))
      Reset();
    if (GUI.Button(new Rect(50, 110, 200, 50), "Recenter"))
      Cardboard.SDK.Recenter();
    if (GUI.Button(new Rect(50, 170, 200, 50), "VR Mode"))
      Cardboard.SDK.ToggleVRMode();
  }

  void OnDestroy() {
    // Removes the handler Awake added, so CardboardOnGUI keeps no call into a destroyed object.
    CardboardOnGUI.onGUICallback -= this.OnGUI;
  }
}
