// Stand-in for the Unity engine's legacy particles (ParticleEmitter, ParticleAnimator) and ParticleSystem, not the
// engine. No particle is simulated: they keep what the game sets.
namespace UnityEngine
{
	public class ParticleEmitter : Component
	{
		internal bool enabledFlag = true;
		public bool enabled { get { return enabledFlag; } set { enabledFlag = value; } }
		public bool emit = true;
		public float minEmission = 50f, maxEmission = 50f;
		public int emittedCount { get; private set; }   // stand-in state: particles asked for with Emit
		public void Emit() { emittedCount += (int)Random.Range(minEmission, maxEmission); }
		public void Emit(int count) { emittedCount += count; }
		internal override void CopyTo(Component clone)
		{
			ParticleEmitter e = (ParticleEmitter)clone;
			e.enabledFlag = enabledFlag; e.emit = emit; e.minEmission = minEmission; e.maxEmission = maxEmission;
		}
	}

	public class ParticleAnimator : Component
	{
		Color[] colors = { Color.white, Color.white, Color.white, Color.white, Color.white };
		public bool autodestruct;
		public Color[] colorAnimation { get { return (Color[])colors.Clone(); } set { colors = (Color[])value.Clone(); } }
		internal override void CopyTo(Component clone)
		{
			((ParticleAnimator)clone).colors = (Color[])colors.Clone();
			((ParticleAnimator)clone).autodestruct = autodestruct;
		}
	}

	public class ParticleRenderer : Renderer { }

	public class ParticleSystem : Component
	{
		public bool enableEmission = true;
		bool playing;
		public bool isPlaying { get { return playing; } }
		/// <summary>
		/// Play only sets the flag here, while Unity's Play also starts child particle systems by
		/// default.
		/// </summary>
		public void Play() { playing = true; }
		public void Stop() { playing = false; }
		internal override void CopyTo(Component clone) { ((ParticleSystem)clone).enableEmission = enableEmission; }
	}
}
