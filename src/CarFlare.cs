/*
 * Fades a flare in when nothing on the layer mask lies between it and the current game camera, and
 * fades it out when something does. A coroutine casts a ray after each physics step and sets the
 * target alpha and fade speed. LateUpdate then eases the material alpha toward that target every
 * frame.
 */
using System.Collections;

using UnityEngine;

public class CarFlare : MonoBehaviour {
  Transform tf;
  Renderer r;
  Material mat;
  Color currColor;
  int frame;
  bool isVisible;
  float targetAlpha = 1f;
  float fadeSpeed = 3f;
  public LayerMask layerMask;
  int layerMaskInt;

  public int eachFrames;

  public bool loggingEnabled;

  void Start() {
    tf = transform;
    r = GetComponent<Renderer>();
    // Reading Renderer.material gives this renderer its own material instance, so only this flare
    // fades; alpha starts at 0, so the flare fades in.
    mat = r.material;
    currColor = mat.color;
    currColor.a = 0f;
    layerMaskInt = (int)layerMask;

    this.StartCoroutine(Check);
  }

  IEnumerator Check() {
    while (true) {
      yield return new WaitForFixedUpdate();

      frame++;

      bool changed = false;
      frame -= eachFrames;

      var cam = GameCamera.current;
      if (cam) {
        Vector3 camPos = tf.position;
        RaycastHit hit;
        bool isHit = Physics.Raycast(camPos, cam.transform.position - camPos, out hit, 40f, layerMaskInt);
        // The target changes only when visibility flips, and nothing changes while no camera is
        // current; occluders farther than 40 units are ignored.
        if (isVisible != !isHit) {
          changed = true;
          isVisible = !isHit;
        }
      }

      if (changed) {
        targetAlpha = isVisible ? 1f: 0f;
        // Showing uses speed 15, so it is slower than hiding at 30.
        fadeSpeed = isVisible ? 15f: 30f;
      }
    }
  }

  void LateUpdate() {
    currColor.a = Mathf.Lerp(currColor.a, targetAlpha, Time.deltaTime * fadeSpeed);
    mat.color = currColor;
  }
}
