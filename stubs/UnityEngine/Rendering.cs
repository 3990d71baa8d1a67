// Stand-in for the Unity engine's renderers, materials, textures, cameras and colliders, not the engine.
// Nothing is drawn: they keep the state the game sets and reads.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Shader : Object
	{
		/// <summary>
		/// Here any name gives a new Shader, even a name that no shader has. Unity's Shader.Find
		/// returns null when it cannot find the shader.
		/// </summary>
		public static Shader Find(string name) { return new Shader { name = name }; }
	}

	public class Texture : Object { }

	public class Material : Object
	{
		Dictionary<string, Color> colors = new Dictionary<string, Color>();
		Dictionary<string, float> floats = new Dictionary<string, float>();
		Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
		Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
		public Shader shader;

		public Material(Shader shader) { this.shader = shader; }
		public Material(Material source)
		{
			name = source.name; shader = source.shader;
			colors = new Dictionary<string, Color>(source.colors);
			floats = new Dictionary<string, float>(source.floats);
			textures = new Dictionary<string, Texture>(source.textures);
			offsets = new Dictionary<string, Vector2>(source.offsets);
		}

		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }

		public void SetColor(string propertyName, Color c) { colors[propertyName] = c; }
		public Color GetColor(string propertyName) { Color c; return colors.TryGetValue(propertyName, out c) ? c : Color.white; }
		public void SetFloat(string propertyName, float value) { floats[propertyName] = value; }
		public float GetFloat(string propertyName) { float f; return floats.TryGetValue(propertyName, out f) ? f : 0f; }
		public void SetTexture(string propertyName, Texture t) { textures[propertyName] = t; }
		public Texture GetTexture(string propertyName) { Texture t; return textures.TryGetValue(propertyName, out t) ? t : null; }
		public void SetTextureOffset(string propertyName, Vector2 offset) { offsets[propertyName] = offset; }
	}

	public class Renderer : Component
	{
		internal bool enabledFlag = true;
		Material[] shared = new Material[0];
		HashSet<Material> own = new HashSet<Material>();

		public bool enabled { get { return enabledFlag; } set { enabledFlag = value; } }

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
		internal override void CopyTo(Component clone)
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
		internal override void CopyTo(Component clone) { base.CopyTo(clone); ((TrailRenderer)clone).time = time; }
	}

	public class Camera : Behaviour
	{
		public Rect rect = new Rect(0, 0, 1, 1);
		public float fieldOfView = 60f;
		public int cullingMask = -1;

		public float fov { get { return fieldOfView; } set { fieldOfView = value; } }

		// Screen pixels (x, y) of a point seen through this perspective camera, and its distance in front (z).
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Rect p = new Rect(rect.x * Screen.width, rect.y * Screen.height, rect.width * Screen.width, rect.height * Screen.height);
			Vector3 l = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float hh = l.z * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			float vx = 0.5f, vy = 0.5f;
			if (hh != 0f && p.height > 0f) { vx += l.x / (hh * p.width / p.height) * 0.5f; vy += l.y / hh * 0.5f; }
			return new Vector3(p.x + vx * p.width, p.y + vy * p.height, l.z);
		}
		internal override void CopyTo(Component clone)
		{
			Camera k = (Camera)clone;
			k.rect = rect; k.fieldOfView = fieldOfView; k.cullingMask = cullingMask;
		}
	}

	public class Collider : Component
	{
		internal bool enabledFlag = true;
		public bool enabled { get { return enabledFlag; } set { enabledFlag = value; } }
		internal override void CopyTo(Component clone) { ((Collider)clone).enabledFlag = enabledFlag; }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;
		internal override void CopyTo(Component clone) { base.CopyTo(clone); ((BoxCollider)clone).center = center; ((BoxCollider)clone).size = size; }
	}
}
