/*
 * OnDestroy releases AssetManager, then closes the Installer file.
 */
using UnityEngine;

public static class DataManager {
	public static void Init() {
	}

	public static void OnDestroy() {
		AssetManager.OnDestroy();
		Installer.CloseFile();
	}
}
