/*
 * Sets the _Color of every sky renderer to a blend in which tint 0 gives endColor and tint 1 gives
 * startColor.
 */
using UnityEngine;

public class SkyTint : MonoBehaviour {

	public Renderer[] skyRenderers;
	public Color startColor = new Color(0.5f,0.5f,0.5f,1);
	public Color endColor = new Color(0.5f,0,0,1);
	
	public void Tint (float tint) {
		foreach(Renderer r in skyRenderers) {
			r.material.SetColor("_Color",Color.Lerp(endColor, startColor, tint));			
		}
	}
	
}
