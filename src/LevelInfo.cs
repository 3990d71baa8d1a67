/*
 * On Awake, gives the scene objects named TopBar and Name Plate this level's materials.
 */
using UnityEngine;

public class LevelInfo : MonoBehaviour {
	public Material topBar;
	public Material namePlate;
	public string levelName;
	
	void Awake () {
		GameObject.Find("TopBar").renderer.material=topBar;
		GameObject.Find("Name Plate").renderer.material=namePlate;
	}
}
