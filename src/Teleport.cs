using UnityEngine;

[RequireComponent(typeof(Collider))]
public class Teleport : MonoBehaviour {
  private Vector3 startingPosition;

  void Start() {
    startingPosition = transform.localPosition;
    SetGazedAt(false);
  }

  public void SetGazedAt(bool gazedAt) {
    GetComponent<Renderer>().material.color = gazedAt ? Color.green : Color.red;
  }
 
  public void Reset() {
    transform.localPosition = startingPosition;
  }

  public void TeleportRandomly() {
    // Pick a random location.  Make sure it's not too close.
    Vector3 direction = Random.onUnitSphere;
    // The height is kept at 0.5 to 1 of the direction before it is normalized, so the object
    // always appears above the centre.
    direction.y = Mathf.Clamp(direction.y, 0.5f, 1f);
    // The distance is between 1.5 and 3.5 units.
    float distance = 2f * Random.value + 1.5f;

    transform.localPosition = direction.normalized * distance;
  }
}
