/*
 * Holds the map popup's text and button references and forwards yes and no presses to
 * currentMapLocation, which must be set first.
 */
using UnityEngine;

public class MapHudInfo : MonoBehaviour {

	
	public SpriteText infoText;
	public SpriteText undertext;
	public UIButton3D yesButton;
	[System.NonSerialized]
	public MapLocation currentMapLocation;
	public SpriteText resurrectionCount;
	
	public Renderer smear;
	
	public void YesButton() {
	    currentMapLocation.YesButton();
	}
	
	public void NoButton() {
	    currentMapLocation.NoButton();
	}
	
}
