using UnityEngine;

/// <summary>
/// Screen density: device pixels per web (CSS) pixel, which is 160 dpi.
/// </summary>
public static class DeviceInfo {
	public static float DpiRatio {
		get { return Screen.dpi / 160f; }
	}

	public static float WebDpiRatio {
		get { return Screen.dpi / 160f; }
	}
}
