/*
 * Spins the object one full turn about local y over one second at even speed, then deactivates it.
 */
using DG.Tweening;

using UnityEngine;

public class GFXLoader : MonoBehaviour {
  void Start() {
    transform.DOLocalRotate(new Vector3(0f, 360f, 0f), 1f, RotateMode.LocalAxisAdd).SetEase(Ease.Linear).OnComplete(() => {
      if (gameObject) {
        gameObject.SetActive(false);
      }
    });
  }
}
