/*
 * Records the last enabled camera to render in the static current field.
 */
using UnityEngine;

public class GameCamera : MonoBehaviour {
  public static Camera current;

  Camera cam;

  void Start() {
    cam = GetComponent<Camera>();
  }

  void OnPreRender() {
    if (cam && cam.enabled) {
      current = cam;
    }
  }
}
