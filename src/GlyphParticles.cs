/*
 * Exposes one ParticleRenderer field for other code to assign and use.
 */
using UnityEngine;

public class GlyphParticles : MonoBehaviour {
	public ParticleRenderer burst;
}
