using UnityEngine;

/// <summary>
/// The game's settings. The saved ones start from what the settings screen stored in PlayerPrefs;
/// the sensitivity is read from there each time.
/// </summary>
public static class UserSettings {

	private static bool pauseState = false;
	private static int swapXYAxis = PlayerPrefs.GetInt("InvertAxis", 0);
	private static int stateCameraMovement = PlayerPrefs.GetInt("CameraMotion", 0);
	private static int shadowsState = PlayerPrefs.GetInt("Shadows", 0);
	private static Vector2 calibrationPoint = Vector2.zero;
	private static float stateSound = 1;

	public static bool getPauseState() { return pauseState; }
	public static void setPauseState(bool state) { pauseState = state; }

	public static int getSwapXYAxis() { return swapXYAxis; }
	public static void setSwapXYAxis(int state) { swapXYAxis = state; }

	public static int getStateCameraMovement() { return stateCameraMovement; }
	public static void setStateCameraMovement(int state) { stateCameraMovement = state; }

	public static int getShadowsState() { return shadowsState; }
	public static void setShadowsState(int state) { shadowsState = state; }

	public static float getSensitivity() { return PlayerPrefs.GetFloat("Sensitivity", 0.5f); }

	public static Vector2 getCalibrationPoint() { return calibrationPoint; }
	public static void setcalibrationPoint(Vector2 point) { calibrationPoint = point; }

	/// <summary>The volume kept while the sound is off.</summary>
	public static float getStateSound() { return stateSound; }
	public static void setStateSound(float volume) { stateSound = volume; }
}
