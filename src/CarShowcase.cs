/*
 * Shows one car model in a menu scene and lets the player spin the camera around it. ShowCar
 * clears the previous model and places the dealer and customize cameras by whether the car is in
 * the big-car list. It then spawns and sets up the model under spawnPoint and plays a falling-down
 * entrance. Update turns the shared rotationSpeed, which Dragged adds to, into angles on
 * currentCameraPivot; SetForDealer or SetForCustomize assigns that pivot. SetActive counts
 * activation requests and replays an entrance each time it is turned on with a model present. The
 * SetCurrentCar methods restyle the shown model and do nothing when none is shown.
 */
using Nightingale.Utilities;
using UnityEngine;
using DG.Tweening;

public class CarShowcase : MonoBehaviour
{
    public Camera cameraDealer;
    public Camera cameraCustomize;
    public AudioSource carSwitch;

    /// <summary>
    /// Written only by Focus and Unfocus in this class.
    /// </summary>
    [HideInInspector]
    public bool isFocused;

    public Transform cameraPivot;
    public Transform cameraPivot2;

    [HideInInspector]
    public Transform currentCameraPivot;

    /// <summary>
    /// Bounds for the pivot's local z angle, which Update clamps every frame.
    /// </summary>
    public float minCameraXRot = -15f;
    public float maxCameraXRot = 15f;
    
    /// <summary>
    /// Bounds for the pivot's local y angle, applied only when yRotClamped is true.
    /// </summary>
    public float minCameraYRot = -15f;
    public float maxCameraYRot = 15f;
    
    public float minCameraDistance = 8;
    public float maxCameraDistance = 16;
    
    public bool yRotClamped = false;

    private Vector2 lastTouchPosition;
    /// <summary>
    /// Degrees per second: x turns the pivot's y angle and y turns its z angle. Dragged adds to it
    /// and Update decays it.
    /// </summary>
    public Vector2 rotationSpeed;
    public float rotationSpeedFactor = 1;
    /// <summary>
    /// Multiplier applied to rotationSpeed once per frame while the pointer is not held.
    /// </summary>
    public float rotationDrag = 0.99f;

    private bool isHeld = false;

    public Transform spawnPoint;
    private CarModel model;
    private string currentCarId;
    public Transform particleAnchor;
    /// <summary>
    /// The first SetActive(true) with a model plays the drive-in animation, and later ones play the
    /// falling-down animation.
    /// </summary>
    private bool firstTime = true;
    public Transform debugQuad;

    [Header("DealerSpawn")]
    public Vector3 dealerSpawnPosition;
    public Vector3 dealerSpawnEulers;
    [Header("CustomizeSpawn")]
    public Vector3 customizeSpawnPosition;
    public Vector3 customizeSpawnEulers;

    public float defaultCarLength = 1;

    /// <summary>
    /// Open SetActive(true) requests minus SetActive(false) requests, never below zero.
    /// </summary>
    private int activeCount = 0;

    public RuntimeAnimatorController root;
    public RuntimeAnimatorController body;
    public RuntimeAnimatorController wheelF;
    public RuntimeAnimatorController wheelB;

    /// <summary>
    /// Moves the spawn point to the dealer pose and makes cameraPivot2 the active pivot. The
    /// previous pivot is deactivated so only one pivot is active.
    /// </summary>
    public void SetForDealer()
    {
        spawnPoint.localPosition = dealerSpawnPosition;
        spawnPoint.localEulerAngles = dealerSpawnEulers;
        if (currentCameraPivot)
            currentCameraPivot.gameObject.SetActive(false);
        currentCameraPivot = cameraPivot2;
        currentCameraPivot.gameObject.SetActive(true);
    }

    public void SetForCustomize()
    {
        spawnPoint.localPosition = customizeSpawnPosition;
        spawnPoint.localEulerAngles = customizeSpawnEulers;
        if (currentCameraPivot)
            currentCameraPivot.gameObject.SetActive(false);
        currentCameraPivot = cameraPivot;
        currentCameraPivot.gameObject.SetActive(true);
    }

    /// <summary>
    /// Compared against the car data's id, not the carId argument.
    /// </summary>
    private string[] bigCarIds = { "15", "78", "79", "80", "81", "82" };

    private Vector3 cameraDealerNormalPos = new Vector3(-5f, 0.9f, -0.4f);
    private Vector3 cameraDealerMonsterPos = new Vector3(-6.31f, 1.1f, 0.29f);

    /// <summary>
    /// Null before the first car, true after a normal car, false after a big car. It decides
    /// whether the dealer camera snaps or tweens.
    /// </summary>
    private bool? lastNormal = null;

    public void ShowCar(string carId, int colorId = 0, string decalId = "1")
    {
        // Runs before the lookup, so an unknown id or a missing modelId leaves nothing shown.
        ClearModel();

        var carData = CarManager.Instance.GetCar(carId);
        if (carData == null || string.IsNullOrEmpty(carData.modelId))
            return;

        if (System.Array.IndexOf(bigCarIds, carData.id) != -1)
        {
            // From a normal car to a big car (lastNormal true), the camera starts at the normal
            // position and tweens over 0.8 s to the big-car position. On the first car, or big
            // after big, it snaps.
            if (lastNormal == null || lastNormal.Value == false)
                cameraDealer.transform.localPosition = cameraDealerMonsterPos;
            else
            {
                cameraDealer.transform.localPosition = cameraDealerNormalPos;
                cameraDealer.transform.DOLocalMove(cameraDealerMonsterPos, 0.8f).SetEase(Ease.InOutQuad);
            }
            lastNormal = false;

            cameraCustomize.transform.localPosition = new Vector3(-5.34f, 1.13f, 0.49f);
        }
        else
        {
            if (lastNormal == null || lastNormal.Value == true)
                cameraDealer.transform.localPosition = cameraDealerNormalPos;
            else
            {
                cameraDealer.transform.localPosition = cameraDealerMonsterPos;
                // The reverse tween uses DOTween's default ease instead of InOutQuad.
                cameraDealer.transform.DOLocalMove(cameraDealerNormalPos, 0.8f);
            }
            lastNormal = true;

            cameraCustomize.transform.localPosition = new Vector3(-4.91f, 0.61f, 0);
        }

        model = CarModel.Spawn(carData.modelId);
        
        // If spawning fails, model stays null and currentCarId is not updated.
        if (!model) return;

        model.Setup(CarManager.Instance.GetColor(colorId), decalId, false);

        // Parents first so the local reset is relative to spawnPoint.
        model.transform.parent = spawnPoint;
        model.transform.ResetLocal();

        model.SetForMenu();

        model.SetPlate(carData.tier);

        // The scale is set after ResetLocal so the reset does not overwrite it.
        if(carData.modelId == "Car_02"){
            model.transform.localScale = new Vector3(0.85f, 0.85f, 0.85f);
        }

        // Puts the particle anchor at half the model length minus 2.02. A length of 4 gives 2 -
        // 2.32 + 0.3 = -0.02.
        particleAnchor.SetLocalPositionZ(model.GetLength() / 2f - 2.32f + 0.3f);
        currentCarId = carId;

        if (model != null)
        {
            PlayFallingDownAnimation(model);
        }
    }

    /// <summary>
    /// Plays Drive_Into on the root, the body group, both front wheels and every child of the
    /// back-wheel transforms. The front-wheel animators are re-enabled because the falling-down
    /// animation turns them off.
    /// </summary>
    public void PlayDriveInAnimation(CarModel carModel)
    {
        carModel.shadowQuad.SetActive(true);
        var carAnimator = carModel.gameObject.GetComponent<Animator>();
        if (carAnimator)
        {
            carAnimator.Play("Drive_Into");
        }

        var bodyGroupAnimator = carModel.bodyGroup.gameObject.GetComponent<Animator>();
        if (bodyGroupAnimator)
        {
            bodyGroupAnimator.Play("Drive_Into");
        }

        var frontWheelLAnimator = carModel.frontWheelL.gameObject.GetComponent<Animator>();
        if (frontWheelLAnimator) {
            frontWheelLAnimator.Play("Drive_Into");
            frontWheelLAnimator.enabled = true;
        }

        var frontWheelRAnimator = carModel.frontWheelR.gameObject.GetComponent<Animator>();
        if (frontWheelRAnimator) {
            frontWheelRAnimator.Play("Drive_Into");
            frontWheelRAnimator.enabled = true;
        }

        foreach(Transform backWheel in carModel.backWheelL){
            var backWheelLAnimator = backWheel.gameObject.GetComponent<Animator>();
            if (backWheelLAnimator)
            {
                backWheelLAnimator.Play("Drive_Into");
            }
        }

        foreach(Transform backWheel in carModel.backWheelR){
            var backWheelRAnimator = backWheel.gameObject.GetComponent<Animator>();
            if (backWheelRAnimator)
            {
                backWheelRAnimator.Play("Drive_Into");
            }
        }
    }

    /// <summary>
    /// Hides the shadow and plays Falling_Down on the root and the body group. After 0.25 s the
    /// model's ShowShadow is invoked by name and the switch sound plays. The front-wheel animators
    /// are disabled so the fixed -20 degree steer set below stays in place.
    /// </summary>
    public void PlayFallingDownAnimation(CarModel carModel)
    {
        carModel.shadowQuad.SetActive(false);
        var carAnimator = carModel.gameObject.GetComponent<Animator>();
        if (carAnimator)
        {
            carAnimator.Play("Falling_Down");
        }
        var bodyGroupAnimator = carModel.bodyGroup.gameObject.GetComponent<Animator>();
        if (bodyGroupAnimator)
        {
            bodyGroupAnimator.Play("Falling_Down");
        }

        carModel.Invoke("ShowShadow", 0.25f);

        carSwitch.PlayDelayed(0.25f);

        var frontWheelRAnimator = carModel.frontWheelR.gameObject.GetComponent<Animator>();
        frontWheelRAnimator.enabled = false;
        var frontWheelLAnimator = carModel.frontWheelL.gameObject.GetComponent<Animator>();
        frontWheelLAnimator.enabled = false;

        carModel.frontWheelR.localRotation = Quaternion.Euler(new Vector3(0, -20, 0));
        carModel.frontWheelL.localRotation = Quaternion.Euler(new Vector3(0, -20, 0));
    }

    public void ShowCurrentPlayerCar()
    {
        // The decal colour is applied after ShowCar because ShowCar replaces the model.
        var playerCar = CarManager.Instance.CurrentPlayerCar;
        if (playerCar != null)
        {
            ShowCar(playerCar.carId, playerCar.currentColorId, playerCar.GetCurrentDecalId());
            SetCurrentCarDecalColorId(playerCar.currentDecalColorId);
        }
    }

    /// <summary>
    /// Looks up the colour through the current car id, unlike SetCurrentCarColorId, which passes
    /// only the id.
    /// </summary>
    public void SetCurrentCarColorIndex(int colorIndex)
    {
        if (model) model.SetColor(CarManager.Instance.GetColor(currentCarId, colorIndex));
    }

    public void SetCurrentCarColorId(int colorId)
    {
        if (model) model.SetColor(CarManager.Instance.GetColor(colorId));
    }

    public void SetCurrentCarColor(CarColorPreset color)
    {
        if (model) model.SetColor(color);
    }

    public void SetCurrentCarDecalColorId(int colorId)
    {
        if (model) model.SetDecalColor(CarManager.Instance.GetDecalColor(colorId));
    }

    public void SetCurrentCarDecalColor(Color color)
    {
        if (model) model.SetDecalColor(color);
    }

    public void SetCurrentCarDecal(string id)
    {
        if (model) model.SetDecal(id);
    }

    /// <summary>
    /// The default is the first entry of the car's decals. An empty array leaves the decal
    /// unchanged.
    /// </summary>
    public void SetCurrentCarDecalToDefault()
    {
        if (model)
        {
            var carData = CarManager.Instance.GetCar(currentCarId);
            var decals = carData.decals;
            if (decals.Length > 0)
            {
                model.SetDecal(decals[0].decalId);
            }
        }
    }

    public void ClearModel()
    {
        if (model)
        {
            Destroy(model.gameObject);
            model = null;
            currentCarId = null;

            // Frees loaded assets that no longer have references after the model is destroyed.
            Resources.UnloadUnusedAssets();
        }
    }

    /// <summary>
    /// Adds the rotation speed to the active pivot's angles, clamps them, then decays the speed and
    /// keeps a slow idle spin going.
    /// </summary>
    void Update()
    {
        Vector3 newLocalEuler = currentCameraPivot.localEulerAngles;
        newLocalEuler.y += rotationSpeed.x * Time.deltaTime;
        if (yRotClamped)
            newLocalEuler.y = ClampAngle(newLocalEuler.y,minCameraYRot,maxCameraYRot); // Clamp to min and max

        newLocalEuler.z += rotationSpeed.y * Time.deltaTime;
        newLocalEuler.z = ClampAngle(newLocalEuler.z, minCameraXRot, maxCameraXRot);

        currentCameraPivot.localEulerAngles = newLocalEuler;

        // Applied per frame: 0.8 while held, so a drag stops quickly, and rotationDrag otherwise.
        float drag = isHeld ? 0.8f : rotationDrag;
        rotationSpeed *= drag;

        // After release, a small x speed eases 6% per frame toward 5, so the car keeps turning
        // slowly. From 0 it reaches 0.3 on the first frame.
        if (!isHeld && Mathf.Abs(rotationSpeed.x) < 5)
            rotationSpeed.x = Mathf.Lerp(rotationSpeed.x, 5f, 0.06f);
    }

    public void Pressed()
    {
        isHeld = true;
    }

    /// <summary>
    /// Scales the pointer delta by rotationSpeedFactor and frame time and adds it to the speed that
    /// Update uses.
    /// </summary>
    public void Dragged(Vector2 delta)
    {
        rotationSpeed += delta * rotationSpeedFactor * Time.deltaTime;
    }

    public void Released()
    {
        isHeld = false;
    }

    public void Focus()
    {
        isFocused = true;
    }

    public void Unfocus()
    {
        isFocused = false;
    }

    /// <summary>
    /// Returns the first Camera under the active pivot.
    /// </summary>
    public Camera GetCurrentCamera()
    {
        return currentCameraPivot.GetComponentInChildren<Camera>();
    }

    /// <summary>
    /// Works as a reference count: true, true, false leaves the count at 1 and the object active.
    /// An extra false stays at 0.
    /// </summary>
    public void SetActive(bool active)
    {
        activeCount += active ? 1 : -1;
        if (activeCount < 0)
            activeCount = 0;

        gameObject.SetActive(activeCount > 0);

        if(active && model != null){
            if(firstTime){
                PlayDriveInAnimation(model);
                firstTime = false;
            }else{
                PlayFallingDownAnimation(model);
            }
        }
    }

    /// <summary>
    /// Brings all three values into [0,360). The angle counts as past min if it lies within 180
    /// degrees above min, and before max if within 180 degrees below max; otherwise it snaps to
    /// that bound. With min -15 (345) and max 15, 20 gives 15 and 350 stays 350. The result is
    /// never negative, so -15 comes back as 345.
    /// </summary>
    public static float ClampAngle(float angle, float min, float max)
    {
      angle = Mathf.Repeat(angle, 360);
      min = Mathf.Repeat(min, 360);
      max = Mathf.Repeat(max, 360);
      bool inverse = false;
      var tmin = min;
      var tangle = angle;
      if (min > 180)
      {
          inverse = !inverse;
          tmin -= 180;
      }
      if (angle > 180)
      {
          inverse = !inverse;
          tangle -= 180;
      }
      var result = !inverse ? tangle > tmin : tangle < tmin;
      if (!result)
          angle = min;

      inverse = false;
      tangle = angle;
      var tmax = max;
      if (angle > 180)
      {
          inverse = !inverse;
          tangle -= 180;
      }
      if (max > 180)
      {
          inverse = !inverse;
          tmax -= 180;
      }

      result = !inverse ? tangle < tmax : tangle > tmax;
      if (!result)
          angle = max;
      return angle;
    }

    private string GetTag()
    {
        return "[CarShowcase] ";
    }
}
