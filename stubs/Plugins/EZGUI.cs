// Stand-in for the EZ GUI plugin: only the members the game, its scenes and the host use.
// Nothing is drawn; the text and state are kept for the game and the host to read.
using System;
using UnityEngine;

public class SpriteText : MonoBehaviour {
	public string text = "";
	public Color color = Color.white;
	public float characterSize = 1f;
	public float lineSpacing = 1.1f;

	public string Text {
		get { return text; }
		set { text = value ?? ""; }
	}

	public void SetColor(Color c) { color = c; }

	public void SetCharacterSize(float size) { characterSize = size; }

	public void SetLineSpacing(float spacing) { lineSpacing = spacing; }
}

public class UIButton3D : MonoBehaviour {
	public MonoBehaviour scriptWithMethodToInvoke;
	public string methodToInvoke = "";
	public AudioSource soundOnClick;
	public SpriteText spriteText;

	public string Text {
		get { return spriteText ? spriteText.Text : ""; }
		set { if (spriteText) spriteText.Text = value; }
	}

	// A tap on the button: its click sound, then the method it was set to invoke.
	public void Tap() {
		if (soundOnClick) soundOnClick.PlayOneShot(soundOnClick.clip);
		if (scriptWithMethodToInvoke && !string.IsNullOrEmpty(methodToInvoke))
			scriptWithMethodToInvoke.Invoke(methodToInvoke, 0f);
	}
}

public class UISlider : MonoBehaviour {
	float sliderValue;

	public float Value {
		get { return sliderValue; }
		set { sliderValue = Mathf.Clamp01(value); }
	}
}

[Serializable]
public class EZCameraSettings {
	public Camera camera;
}

public class UIManager : MonoBehaviour {
	static UIManager s_Instance;
	public EZCameraSettings[] uiCameras = new EZCameraSettings[0];

	public static UIManager instance {
		get {
			if (s_Instance == null) s_Instance = (UIManager)FindObjectOfType(typeof(UIManager));
			return s_Instance;
		}
	}

	void Awake() {
		if (s_Instance == null) s_Instance = this;
	}
}

public class Sprite : MonoBehaviour {
	public float width, height;
	public Vector2 lowerLeftPixel, pixelDimensions;   // the part of the texture shown

	public void SetSize(float w, float h) {
		width = w;
		height = h;
	}

	public void Setup(float w, float h, Vector2 lowerleftPixel, Vector2 pixeldimensions) {
		SetSize(w, h);
		lowerLeftPixel = lowerleftPixel;
		pixelDimensions = pixeldimensions;
	}
}
