/*
 * Reports screen and device facts. The aspect ratio is kept three ways: a raw
 * long-side-over-short-side value, a named ratio bucket and a width-over-height range. All three
 * are computed together the first time any of the three properties is read, then cached in static
 * fields. The class also checks network reachability, shadow support and tilt sensors, and resizes
 * the screen while keeping its current proportions.
 */
using UnityEngine;

public static class Device {
    static ScreenRatio screenAspect = ScreenRatio.RatioUnset;
    static float screenAspectRaw;
    static float uiRange;

    public static ScreenRatio ScreenAspect {
        get {
            if (Device.screenAspect == ScreenRatio.RatioUnset) {
                RefreshAspectRatio();
            }

            return screenAspect;
        }
    }

    public static float ScreenAspectRaw {
        get {
            if (Device.screenAspect == ScreenRatio.RatioUnset) {
                RefreshAspectRatio();
            }

            return Device.screenAspectRaw;
        }
    }

    public static float UIRange {
        get {
            if (screenAspect == ScreenRatio.RatioUnset) {
                RefreshAspectRatio();
            }

            return uiRange;
        }
    }

    /// <summary>
    /// The raw ratio is always at least 1, since it is the long side over the short side; 1920x1080
    /// and 1080x1920 both give 1.778.
    /// </summary>
    static void RefreshAspectRatio() {
        if (Screen.width > Screen.height) {
            screenAspectRaw = (float) Screen.width / Screen.height;
        }
        else {
            screenAspectRaw = (float) Screen.height / Screen.width;
        }

		// Both branches end up as width over height: 1920x1080 gives 1.778, and 1080x1920 gives 1
		// / 1.778 = 0.5625.
		uiRange = screenAspectRaw;
		if (Screen.width < Screen.height) {
			uiRange = 1 / screenAspectRaw;
        }

		screenAspect = ScreenRatio.RatioUnset;

        // Buckets: 1.778 lands in Ratio169, 1.6 in Ratio1610 and 1.5 in Ratio32; anything below
        // 1.32 also falls back to Ratio43.
        if (screenAspectRaw >= 1.32f && screenAspectRaw <= 1.49f) {
            screenAspect = ScreenRatio.Ratio43;
        } else if (screenAspectRaw > 1.49f && screenAspectRaw <= 1.59f) {
            screenAspect = ScreenRatio.Ratio32;
        } else if (screenAspectRaw > 1.59f && screenAspectRaw <= 1.74f) {
            screenAspect = ScreenRatio.Ratio1610;
        } else if (screenAspectRaw > 1.74f) {
            screenAspect = ScreenRatio.Ratio169;
        } else {
            screenAspect = ScreenRatio.Ratio43;
        }
    }

    public static bool IsConnected() {
        return Application.internetReachability != NetworkReachability.NotReachable;
    }

	public static bool SupportsShadows() {
		return SystemInfo.supportsShadows;
	}

	public static bool CanTilt() {
        return SystemInfo.supportsGyroscope || SystemInfo.supportsAccelerometer;
	}

	public static bool IsHardwareDecent() {
		return true;
	}

	/// <summary>
	/// Height follows the current proportions in fullscreen: on 1920x1080, a width of 1280 gives
	/// (1080 / 1920) * 1280 = 720.
	/// </summary>
	public static void SetScreenWidth(int width) {
		Screen.SetResolution(width, (int) (((float) Screen.height / Screen.width) * width), true);
	}

	public static void SetScreenHeight(int height) {
		Screen.SetResolution((int) (((float) Screen.width / Screen.height) * height), height, true);
	}
}
