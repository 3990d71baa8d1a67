using UnityEngine;

// "LoadScreen_Static": a camera, the loading text, and the LoadScreen that loads LoadScreen.sceneToLoad.
public static class LoadScreenLayout {
	public static void Build() {
		GameObject root = new GameObject("LoadScreen");
		root.active = false;
		root.AddComponent<Camera>();
		root.AddComponent<LockCameraAspectRatio>();
		root.AddComponent<LoadScreen>();
		GameObject text = new GameObject("LoadingText");
		text.active = false;
		text.transform.parent = root.transform;
		text.AddComponent<SpriteText>();
		text.AddComponent<LocalizedString>().index = "loading";
		root.SetActiveRecursively(true);
	}
}
