/*
 * Every flashInterval seconds, fades one material's tint alpha from 0.7 to 0 over flashLength
 * seconds while sliding its main texture offset from 0 to 1.
 */
using UnityEngine;

public class FlashyThing : MonoBehaviour {

	public int materialIndex = 1;
	Material mat;

	bool flashing = false;
	/// <summary>
	/// With the default 4 second interval, starting at -2 makes the first flash begin once
	/// Time.time passes 2.
	/// </summary>
	float lastFlashTime = -2;
	public float flashInterval = 4;
	public float flashLength = 0.4f;

	// Use this for initialization
	void Awake () {
		mat = renderer.materials[materialIndex];
	}
	
	// Update is called once per frame
	void Update () {
		if (Time.time - lastFlashTime > flashInterval) {
			lastFlashTime = Time.time;
			flashing = true;
		}

		if (flashing) {
			float t = (Time.time - lastFlashTime) / flashLength;
			mat.SetColor("_Color", Color.Lerp(new Color(0.5f, 0.5f, 0.5f, 0.7f), new Color(0.5f, 0.5f, 0.5f, 0f), t));
			mat.SetTextureOffset("_MainTex", new Vector2(t, 0));

			if (t > 1) {
				flashing = false;
			}
		}
	}
}
