// Stand-in for the Unity engine's renderers, materials, textures, cameras, lights and colliders, not the engine.
// Nothing is drawn: they keep the state the game sets and reads.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Shader : Object
	{
		public static Shader Find(string name) { return new Shader { name = name }; }
	}

	public class Texture : Object
	{
		public int width { get; protected set; }
		public int height { get; protected set; }
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
	}

	public class Material : Object
	{
		Dictionary<string, Color> colors = new Dictionary<string, Color>();
		Dictionary<string, float> floats = new Dictionary<string, float>();
		Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
		Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
		Dictionary<string, Vector2> scales = new Dictionary<string, Vector2>();
		public Shader shader;

		public Material(Shader shader) { this.shader = shader; }
		public Material(Material source)
		{
			name = source.name; shader = source.shader;
			colors = new Dictionary<string, Color>(source.colors);
			floats = new Dictionary<string, float>(source.floats);
			textures = new Dictionary<string, Texture>(source.textures);
			offsets = new Dictionary<string, Vector2>(source.offsets);
			scales = new Dictionary<string, Vector2>(source.scales);
		}

		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
		public Vector2 mainTextureOffset { get { return GetTextureOffset("_MainTex"); } set { SetTextureOffset("_MainTex", value); } }
		public Vector2 mainTextureScale { get { return GetTextureScale("_MainTex"); } set { SetTextureScale("_MainTex", value); } }

		public void SetColor(string propertyName, Color c) { colors[propertyName] = c; }
		public Color GetColor(string propertyName) { Color c; return colors.TryGetValue(propertyName, out c) ? c : Color.white; }
		public void SetFloat(string propertyName, float value) { floats[propertyName] = value; }
		public float GetFloat(string propertyName) { float f; return floats.TryGetValue(propertyName, out f) ? f : 0f; }
		public void SetTexture(string propertyName, Texture t) { textures[propertyName] = t; }
		public Texture GetTexture(string propertyName) { Texture t; return textures.TryGetValue(propertyName, out t) ? t : null; }
		public void SetTextureOffset(string propertyName, Vector2 offset) { offsets[propertyName] = offset; }
		public Vector2 GetTextureOffset(string propertyName) { Vector2 v; return offsets.TryGetValue(propertyName, out v) ? v : Vector2.zero; }
		public void SetTextureScale(string propertyName, Vector2 scale) { scales[propertyName] = scale; }
		public Vector2 GetTextureScale(string propertyName) { Vector2 v; return scales.TryGetValue(propertyName, out v) ? v : Vector2.one; }
		public bool HasProperty(string propertyName) { return true; }
	}

	public class Renderer : Component
	{
		internal bool enabledFlag = true;
		Material[] shared = new Material[0];
		HashSet<Material> own = new HashSet<Material>();

		public bool enabled { get { return enabledFlag; } set { enabledFlag = value; } }
		public bool isVisible { get { return enabledFlag && owner.activeInHierarchy; } }

		public Material sharedMaterial
		{
			get { return shared.Length > 0 ? shared[0] : null; }
			set { if (shared.Length == 0) shared = new Material[1]; shared[0] = value; }
		}
		public Material[] sharedMaterials { get { return (Material[])shared.Clone(); } set { shared = (Material[])value.Clone(); } }

		// The renderer's own copy of its first material, made on first use.
		public Material material
		{
			get { return shared.Length == 0 ? null : Own(0); }
			set { sharedMaterial = value; }
		}
		public Material[] materials
		{
			get { for (int i = 0; i < shared.Length; i++) Own(i); return (Material[])shared.Clone(); }
			set { shared = (Material[])value.Clone(); }
		}
		Material Own(int i)
		{
			Material m = shared[i];
			if (m == null || own.Contains(m)) return m;
			m = new Material(m) { name = m.name + " (Instance)" };
			own.Add(m);
			return shared[i] = m;
		}
		internal override void CopyTo(Component clone, Cloner c)
		{
			Renderer r = (Renderer)clone;
			r.enabledFlag = enabledFlag;
			r.shared = (Material[])shared.Clone();
		}
	}

	public class MeshRenderer : Renderer { }
	public class SkinnedMeshRenderer : Renderer { }

	public class TrailRenderer : Renderer
	{
		public float time = 5f;
		internal override void CopyTo(Component clone, Cloner c) { base.CopyTo(clone, c); ((TrailRenderer)clone).time = time; }
	}

	public class Camera : Behaviour
	{
		public Rect rect = new Rect(0, 0, 1, 1);
		public float fieldOfView = 60f;
		public float nearClipPlane = 0.3f, farClipPlane = 1000f;
		public float depth;
		public int cullingMask = -1;
		public bool orthographic;
		public float orthographicSize = 5f;
		public Color backgroundColor = new Color(0.19f, 0.3f, 0.47f, 0f);
		float[] cullDistances = new float[32];

		public float fov { get { return fieldOfView; } set { fieldOfView = value; } }
		public float[] layerCullDistances { get { return (float[])cullDistances.Clone(); } set { cullDistances = (float[])value.Clone(); } }
		public Rect pixelRect { get { return new Rect(rect.x * Screen.width, rect.y * Screen.height, rect.width * Screen.width, rect.height * Screen.height); } }
		public float pixelWidth { get { return pixelRect.width; } }
		public float pixelHeight { get { return pixelRect.height; } }
		public float aspect { get { return pixelHeight > 0 ? pixelWidth / pixelHeight : 1f; } }

		// The first enabled camera tagged "MainCamera".
		public static Camera main
		{
			get
			{
				foreach (GameObject go in EngineHost.SceneObjects())
					if (go.tag == "MainCamera" && go.activeInHierarchy)
					{
						Camera c = go.GetComponent<Camera>();
						if (c != null && c.enabled) return c;
					}
				return null;
			}
		}

		// Screen pixels (x, y) and the distance in front of the camera (z).
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 v = WorldToViewportPoint(position);
			Rect p = pixelRect;
			return new Vector3(p.x + v.x * p.width, p.y + v.y * p.height, v.z);
		}
		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 l = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float hh = orthographic ? orthographicSize : l.z * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			if (hh == 0f) return new Vector3(0.5f, 0.5f, l.z);
			return new Vector3(0.5f + l.x / (hh * aspect) * 0.5f, 0.5f + l.y / hh * 0.5f, l.z);
		}
		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			Rect p = pixelRect;
			float vx = (position.x - p.x) / p.width * 2f - 1f, vy = (position.y - p.y) / p.height * 2f - 1f;
			float hh = orthographic ? orthographicSize : position.z * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			return transform.position + transform.rotation * new Vector3(vx * hh * aspect, vy * hh, position.z);
		}
		internal override void CopyTo(Component clone, Cloner c)
		{
			Camera k = (Camera)clone;
			k.rect = rect; k.fieldOfView = fieldOfView; k.nearClipPlane = nearClipPlane; k.farClipPlane = farClipPlane;
			k.depth = depth; k.cullingMask = cullingMask; k.orthographic = orthographic; k.orthographicSize = orthographicSize;
			k.backgroundColor = backgroundColor; k.cullDistances = (float[])cullDistances.Clone();
		}
	}

	public class Light : Behaviour
	{
		public Color color = Color.white;
		public float intensity = 1f;
		internal override void CopyTo(Component clone, Cloner c) { ((Light)clone).color = color; ((Light)clone).intensity = intensity; }
	}

	public class Collider : Component
	{
		internal bool enabledFlag = true;
		public bool enabled { get { return enabledFlag; } set { enabledFlag = value; } }
		internal override void CopyTo(Component clone, Cloner c) { ((Collider)clone).enabledFlag = enabledFlag; }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;
		internal override void CopyTo(Component clone, Cloner c) { base.CopyTo(clone, c); ((BoxCollider)clone).center = center; ((BoxCollider)clone).size = size; }
	}
}
