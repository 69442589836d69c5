/*
 * Sets up a spawned car model for the garage or a race. It colors body paint and decals, swaps
 * shaders, and spawns nitro and dust particle effects. Each frame it drives wheel spin, body tilt
 * and a scrolling environment reflection. Once SetDecal or SetForRace caches the first renderer's
 * material as envMaterial, color, decal-color and flash calls act only on that material. Animation
 * calls go to an optional CarModelAnimation child made by SetupAnims and are skipped while it is
 * absent.
 */
using System.Collections.Generic;
using System.Linq;

using DG.Tweening;

using UnityEngine;

public class CarModel : MonoBehaviour {
  /// <summary>
  /// Spawn prepends this Resources folder to the car id.
  /// </summary>
  const string prefabPath = "Prefabs/";
  const string NitroPrefabPath = "NitroFlame";

  public Renderer[] colorableRenderers;

  public Transform frontWheelR;
  public Transform frontWheelL;
  public Transform[] backWheelR;
  public Transform[] backWheelL;

  public Transform bodyGroup;

  public GameObject[] fxDustWheelGameplay;
  public GameObject fxDustMainGameplay;

  public GameObject shadowQuad;
  public GameObject glass;

  /// <summary>
  /// Angle about local x, in degrees, that is applied on each RotateWheels call.
  /// </summary>
  public float wheelRotation;

  public Vector3 bodyTilt;

  public CarModelAnimation animData;

  /// <summary>
  /// While this is set, coloring and flashing target only this material instead of each renderer's
  /// own instance.
  /// </summary>
  Material envMaterial;
  float envSpeed;
  float envTimer;
  Material envCarWindowMaterial;

  bool isRace;

  /// <summary>
  /// A positive value is returned directly by GetLength, which skips measuring the meshes.
  /// </summary>
  public float length = -1f;
  float baseEnvPower;

  public GameObject[] nitroEffectSlots;
  List<ParticleSystem> nitroEffects;

  public bool noNormal;
  public bool unchangeableDecal;

  void Awake() {
  }

  void Start() {

  }

  public static CarModel Spawn(string id) {
    return CreationHelper.Spawn<CarModel>(prefabPath + id, Vector3.zero);
  }

  public void Setup() {
    SetupAnims();
  }

  public void Setup(CarColorPreset colorPreset, string decalId, bool withAnims = false) {
    // Color is applied before the decal, because SetDecal caches envMaterial; after that, SetColor
    // reaches only the first renderer's material unless the materials are shared.
    SetColor(colorPreset);
    SetDecal(decalId);

    if (withAnims) {
      SetupAnims();
    }
  }

  public void SetColor(CarColorPreset colorPreset) {
    if (envMaterial) {
      envMaterial.color = colorPreset.bodyColor;
      if (envMaterial.HasProperty("_Color0")) {
        envMaterial.SetColor("_Color0", colorPreset.bodyColor);
      }
    } else {
      for (int index = 0; index < colorableRenderers.Length; index++) {
        Material material = colorableRenderers[index].material;

        material.color = colorPreset.bodyColor;
        if (material.HasProperty("_Color0")) {
          material.SetColor("_Color0", colorPreset.bodyColor);
        }
      }
    }
  }

  public void SetDecalColor(Color decalColor) {
    if (envMaterial) {
      if (envMaterial.HasProperty("_Color1")) {
        envMaterial.SetColor("_Color1", decalColor);
      }
    } else {
      for (int index = 0; index < colorableRenderers.Length; index++) {
        Material material = colorableRenderers[index].material;

        if (material.HasProperty("_Color1")) {
          material.SetColor("_Color1", decalColor);
        }
      }
    }
  }

  public void SetDecal(string decalId) {
    Debug.Log("SetDecal: decalId - " + decalId);

    // Caching here makes this material the target of later SetColor, SetDecalColor and Flash
    // calls.
    if (colorableRenderers.Length > 0) {
      envMaterial = colorableRenderers[0].material;
    }

    if (!unchangeableDecal) {
      DecalData data = CarManager.Instance.GetDecal(decalId);
      bool texNameNotEmpty = !string.IsNullOrEmpty(data.textureName);

      // A decal with no texture name is applied only for id "1"; any other such id leaves the
      // current decal as it is.
      if (texNameNotEmpty || decalId == "1") {
        if (envMaterial && envMaterial.HasProperty("_DecalTex")) {
          envMaterial.SetTexture("_DecalTex", data.GetTexture());
          // Passes the decal data's x, y, z and w to the shader as one vector.
          if (envMaterial.HasProperty("_Vector")) {
            envMaterial.SetVector("_Vector", new Vector4(data.x, data.y, data.z, data.w));
          }
        }
      }
    }
  }

  /// <summary>
  /// Race setup: spawns the dust effects, caches the window material, and gives every colorable
  /// renderer one shared paint material with the in-game shader. It also spawns a nitro flame in
  /// each slot and turns off the wheel animators so that RotateWheels alone turns the wheels.
  /// </summary>
  public void SetForRace(int tier) {
    SetParticles();

    if (glass) {
      envCarWindowMaterial = glass.GetComponent<Renderer>().material;
    }

    if (colorableRenderers.Length > 0) {
      envMaterial = colorableRenderers[0].material;
      envMaterial.shader = Shader.Find(noNormal ? "evvivan/Car/Paint/Ingame" : "evvivan/Car/Paint/Ingame");

      for (int index = 0; index < colorableRenderers.Length; index++) {
        // With one shared material, color, decal and reflection updates reach all body renderers
        // at once.
        colorableRenderers[index].sharedMaterial = envMaterial;
      }
    }

    nitroEffects = new List<ParticleSystem>(nitroEffectSlots.Length);
    for (int i = 0; i < nitroEffectSlots.Length; ++i) {
      Transform slot = nitroEffectSlots[i].transform;
      var effect = CreationHelper.SpawnLocal<ParticleSystem>(NitroPrefabPath, slot);
      effect.transform.localRotation = Quaternion.identity;
      nitroEffects.Add(effect);
    }

    // Each wheel must carry an Animator, because the result is used without a null check.
    Animator flAnim = frontWheelL.gameObject.GetComponent<Animator>();
    flAnim.enabled = false;
    Animator frAnim = frontWheelR.gameObject.GetComponent<Animator>();
    frAnim.enabled = false;

    foreach (var tb in backWheelL) {
      Animator brAnim = tb.gameObject.GetComponent<Animator>();
      brAnim.enabled = false;
    }

    foreach (var tb in backWheelR) {
      Animator brAnim = tb.gameObject.GetComponent<Animator>();
      brAnim.enabled = false;
    }

    // isRace gates the per-frame particle and reflection updates in Update.
    isRace = true;
  }

  public void SetForMenu() {
    // Menu setup: gives each colorable renderer's material the garage paint shader and the Garage
    // cubemap from Resources, and gives the glass the garage window shader. glass must be assigned
    // and must have a MeshRenderer.
    Cubemap c = Resources.Load<Cubemap>("Garage");
    Shader bodyPaintGarage = Shader.Find("evvivan/Car/Paint/Garage");
    foreach (var renderer in colorableRenderers) {
      renderer.material.shader = bodyPaintGarage;
      renderer.material.SetTexture("_CubeRef", c);
    }

    Shader windowGarage = Shader.Find("evvivan/Car/Windows Garage");

    glass.GetComponent<MeshRenderer>().material.shader = windowGarage;

    isRace = false;
  }

  public void SetPlate(int tier) {
  }

  void SetupAnims() {
    animData = CreationHelper.SpawnLocal<CarModelAnimation>("Prefabs/ModelAnimData", transform);
    if (animData) {
      animData.Init(this);
    }
  }

  /// <summary>
  /// Without a positive preset length, returns the largest mesh-bounds y size among the body
  /// meshes; for example, meshes of 3.2 and 4.1 give 4.1. An empty body group gives 0, and
  /// transform scale is not included.
  /// </summary>
  public float GetLength() {
    if (length > 0f) {
      return length;
    }

    MeshFilter[] meshFilters = bodyGroup.GetComponentsInChildren<MeshFilter>();
    float lMax = 0f;

    foreach (MeshFilter mf in meshFilters) {
      if (mf.sharedMesh.bounds.size.y > lMax) {
        lMax = mf.sharedMesh.bounds.size.y;
      }
    }
    return lMax;
  }

  void Flash() {
    // _Color0 and _Color1 tween to white over 0.2 s and then back to their captured colors. The
    // return tween is delayed by the first tween's time so the two do not overlap.
    float time = 0.2f, wait = 0.2f;

    if (envMaterial) {
      Material m = envMaterial;
      Color temp = m.GetColor("_Color0");
      m.DOColor(Color.white, "_Color0", time);
      m.DOColor(temp, "_Color0", wait).SetDelay(time);

      temp = m.GetColor("_Color1");
      m.DOColor(Color.white, "_Color1", time);
      m.DOColor(temp, "_Color1", wait).SetDelay(time);
    } else {

      for (int index = 0; index < colorableRenderers.Length; index++) {
        Material m = colorableRenderers[index].material;
        Color temp = m.GetColor("_Color0");
        m.DOColor(Color.white, "_Color0", time);
        m.DOColor(temp, "_Color0", wait).SetDelay(time);

        temp = m.GetColor("_Color1");
        m.DOColor(Color.white, "_Color1", time);
        m.DOColor(temp, "_Color1", wait).SetDelay(time);
      }
    }
  }

  void Update() {
    // In race mode, each dust effect gets the car's z minus 68.75, so z 100 gives 31.25. Null
    // effects are skipped.
    if (isRace) {
      if (particleLifeTime != null) {
        particleLifeTime.toEndDistance = transform.position.z - 68.75f;
      }

      for (int i = 0; i < particleLifeTimeWheel.Length; i++) {
        if (particleLifeTimeWheel[i] != null) {
          particleLifeTimeWheel[i].toEndDistance = transform.position.z - 68.75f;
        }
      }

      // Scrolls the reflection at envSpeed / 15 per second in the opposite direction.
      envTimer += Time.deltaTime * -envSpeed / 15;
      // The timer becomes a pitch of 5 degrees per unit with a fixed yaw of 180 degrees; envSpeed
      // 30 for one second moves envTimer by -2, which is a -10 degree pitch.
      Quaternion q = Quaternion.Euler(envTimer * 5, 180, 0);
      Matrix4x4 tempEnv = new Matrix4x4(); //predefine Trans & Rotate Matrix for each frame
      tempEnv.SetTRS(Vector3.zero, q, new Vector3(1f, 1f, 1f));
      if (envMaterial) {
        envMaterial.SetMatrix("_Rotation", tempEnv);
        envMaterial.SetFloat("_EnvTimer", -envTimer / 10);
      }

      if (envCarWindowMaterial) {
        envCarWindowMaterial.SetMatrix("_Rotation", tempEnv);
        envCarWindowMaterial.SetFloat("_EnvTimer", -envTimer / 10);
      }
    }
  }

  void TiltBody() {
    bodyGroup.localEulerAngles = bodyTilt;
  }

  public void TiltBody(Vector3 tilt) {
    bodyGroup.localEulerAngles = tilt;
  }

  public void MoveBodyTo(float y) {
    bodyGroup.SetLocalPositionY(y);
  }

  public void RotateWheels(float rotationSpeed, bool wheelspin) {
    // During wheelspin the given speed is ignored and the wheels turn at 2777 degrees per second
    // scaled by frame time; otherwise rotationSpeed is the angle applied per call.
    wheelRotation = wheelspin ? 2777f * Time.deltaTime : rotationSpeed;
    RotateWheels();
  }

  void RotateWheels() {
    float scale = 1f;
    // Models whose object name contains Car_31 or Car_32 turn their wheels at half the angle.
    if (name.Contains("Car_31") || name.Contains("Car_32")) {
      scale = 0.50f;
    }

    frontWheelL.Rotate(wheelRotation * scale, 0, 0, Space.Self);
    frontWheelR.Rotate(wheelRotation * scale, 0, 0, Space.Self);

    foreach (var tb in backWheelL) {
      tb.Rotate(wheelRotation * scale, 0, 0, Space.Self);
    }

    foreach (var tb in backWheelR) {
      tb.Rotate(wheelRotation * scale, 0, 0, Space.Self);
    }
  }

  public void SetEnvSpeed(float envSpeed) {
    this.envSpeed = envSpeed;
  }

  public void AnimateForRevUp(float rpmProgress) {
    if (animData) {
      animData.SetForRevUp(rpmProgress);
    }
  }

  public void AnimateForRevDown(float rpmProgress) {
    if (animData) {
      animData.SetForRevDown(rpmProgress);
    }
  }

  public void ShowShadow() {
    shadowQuad.SetActive(true);
  }

  public void AnimateForStart() {
    if (animData) {
      animData.SetForStart();
      animData.EnableBobbing();
    }
  }

  public void AnimateForGearShift() {
    if (animData) {
      animData.SetForShift();
    }
  }

  /// <summary>
  /// nitroEffects is created only in SetForRace, so that must run first. This also flashes the
  /// paint even when there is no animData.
  /// </summary>
  public void NitroEnabled() {
    AnimateForNitro();
    foreach (var effect in nitroEffects) {
      effect.Play();
    }
  }

  public void NitroDisabled() {
    foreach (var effect in nitroEffects) {
      effect.Stop();
    }
  }

  void AnimateForNitro() {
    if (animData) {
      animData.SetForNitro();
    }

    Flash();
  }

  public void EnableBodyBobbing() {
    if (animData) {
      animData.EnableBobbing();
    }
  }

  ParticleLifeTimeWheel[] particleLifeTimeWheel;
  ParticleLifeTime particleLifeTime;

  public void SetParticles() {
    // Spawns a wheel dust effect under each wheel slot, flipped 180 degrees about x, plus one main
    // dust effect. Their lifetime components are kept for Update, and any that are missing stay
    // null and are skipped there.
    particleLifeTimeWheel = new ParticleLifeTimeWheel[fxDustWheelGameplay.Length];
    for (int i = 0; i < fxDustWheelGameplay.Length; i++) {
      GameObject particle = Instantiate(Resources.Load("FX/FX Dust Wheel Gameplay"), fxDustWheelGameplay[i].transform) as GameObject;
      particle.transform.localPosition = Vector3.zero;
      particle.transform.localScale = Vector3.one;
      particle.transform.localEulerAngles = new Vector3(180, 0, 0);

      particleLifeTimeWheel[i] = particle.GetComponent<ParticleLifeTimeWheel>();
    }

    GameObject particleMain = Instantiate(Resources.Load("FX/FX Dust Main Gameplay"), fxDustMainGameplay.transform) as GameObject;
    particleMain.transform.localPosition = Vector3.zero;
    particleMain.transform.localScale = Vector3.one;

    particleLifeTime = particleMain.GetComponent<ParticleLifeTime>();
  }

  string GetTag() {
    return "[CarModel] ";
  }

  string GetTag(string name) {
    return "[CarModel/" + name + "] ";
  }

#region Editor
  /// <summary>
  /// Editor setup: collects Body_ renderers, finds the wheels, and moves every other child without
  /// "wheel" in its name, in any case, under a "car" body group.
  /// </summary>
  void Reset() {
    // Includes inactive renderers, and matching is case-sensitive.
    colorableRenderers = GetComponentsInChildren<Renderer>(true).Where(r => r.name.Contains("Body_")).ToArray();

    frontWheelL = transform.Find("wheel_front_left");
    frontWheelR = transform.Find("wheel_front_right");

    if ((bodyGroup = transform.Find("car")) == null) {
      GameObject bg = new GameObject("car");
      bodyGroup = bg.transform;
      bodyGroup.parent = transform;
      bodyGroup.ResetLocal();
    } else {
      bodyGroup = transform.Find("car");
    }

    // ToArray takes a snapshot of the children first, because reparenting while enumerating would
    // change the child list being walked.
    foreach (var child in transform.Cast<Transform>().ToArray()) {
      if (child != bodyGroup && !child.name.ToLower().Contains("wheel")) {
        child.parent = bodyGroup;
      }
    }
  }
#endregion Editor
}
