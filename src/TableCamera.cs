/*
 * Moves the camera around the table between a free view, the book, the book's left page and one
 * view per map. Each move pairs an iTween move with an iTween rotate, and the move's completion
 * message sets the matching viewing state. `state` gates every button: a press that does not fit
 * the current state is ignored, and the Tweening states mark a move that is still under way. Start
 * applies the saved volumes, the orb particles and the candle, then moves to the free view. Each
 * arrival there can start the map reveal, but only the first time.
 */
using UnityEngine;
using System.Collections;

public class TableCamera : MonoBehaviour {
	public enum TableCameraState {
		TweeningToFreeView,
		FreeView,
		TweeningToBook,
		ViewingBook,
		TweeningToLeftPage,
		ViewingLeftPage,
		TweeningToMap,
		ViewingMap,
	}
	
	public TableCameraState state = TableCameraState.TweeningToFreeView;
	
	public Transform freeView;
	public Transform bookView;
	public Transform leftPageView;
	// Both indexed by MapLocation.mapId.
	public Transform[] mapViews;
	public MapLocation[] mapLocations;
	
	public BookManager bookManager;
	public MapReveal mapReveal;
	public UIButton3D bookBackButton;
	public GameObject[] orbParticles;
	
	// Lit candle: day battlefields; snuffed: night ones.
	public bool candleLightOn = true;
	public GameObject candleFlame;
	
	public float tweenTime = 1f;
	
	/// <summary>
	/// Set by ViewMap and read by ArrivedMap. GenericBackButton clears it to null when it leaves a
	/// map.
	/// </summary>
	private MapLocation currentMap;
	/// <summary>
	/// Keeps BeginReveal to a single call, even though ArrivedFreeView runs on every return to the
	/// free view.
	/// </summary>
	private bool revealStarted;
	
	/// <summary>
	/// Set in Awake so that MapLocation has this camera before any Start in the scene runs.
	/// </summary>
	void Awake() {
		MapLocation.tableCamera = this;
	}
	
	void Start() {
		AudioListener.volume = SaveState.SoundVolume;
		bookManager.tableMusic.volume = SaveState.MusicVolume;
		bookManager.musicKnob.Value = SaveState.MusicVolume;
		bookManager.sfxKnob.Value = SaveState.SoundVolume;
		orbParticles[0].particleEmitter.emit = SaveState.UnveiledBurningSands;
		orbParticles[2].particleEmitter.emit = SaveState.UnveiledFrostWind;
		orbParticles[3].particleEmitter.emit = SaveState.UnveiledTitanSpine;
		candleFlame.SetActiveRecursively(candleLightOn);
		state = TableCameraState.TweeningToFreeView;
		TweenTo(freeView, "ArrivedFreeView");
	}
	
	/// <summary>
	/// Both tweens use the same time and ease, so they end together. Only the move carries the
	/// oncomplete name, so the Arrived method runs once for each call.
	/// </summary>
	void TweenTo(Transform view, string oncomplete) {
		Hashtable ht = new Hashtable();
		ht.Add("position", view.position);
		ht.Add("easetype", iTween.EaseType.easeInOutSine);
		ht.Add("time", tweenTime);
		// The Arrived methods are private methods on this component, and they are reached by
		// message on this object.
		ht.Add("oncompletetarget", gameObject);
		ht.Add("oncomplete", oncomplete);
		iTween.MoveTo(gameObject, ht);
		ht = new Hashtable();
		ht.Add("rotation", view.eulerAngles);
		ht.Add("easetype", iTween.EaseType.easeInOutSine);
		ht.Add("time", tweenTime);
		iTween.RotateTo(gameObject, ht);
	}
	
	void ArrivedFreeView() {
		state = TableCameraState.FreeView;
		if (MapReveal.revealing && !revealStarted) {
			revealStarted = true;
			mapReveal.BeginReveal();
		}
	}
	
	void ArrivedBook() {
		state = TableCameraState.ViewingBook;
	}
	
	void ArrivedLeftPage() {
		state = TableCameraState.ViewingLeftPage;
	}
	
	void ArrivedMap() {
		state = TableCameraState.ViewingMap;
		currentMap.viewingMapInfo = true;
		currentMap.entryButton.active = true;
		currentMap.Initialize();
	}
	
	/// <summary>
	/// Opening the book is allowed only from the settled free view. A press while a move is under
	/// way does nothing.
	/// </summary>
	public void BookButton() {
		if (state != TableCameraState.FreeView) {
			return;
		}
		state = TableCameraState.TweeningToBook;
		TableSounds.s.audio.PlayOneShot(TableSounds.s.openBook);
		TweenTo(bookView, "ArrivedBook");
	}
	
	/// <summary>
	/// Toggles between the book and its left page. This also works mid-move, reversing it; for
	/// example, TweeningToLeftPage turns back towards the book. In the free view or at a map, the
	/// press does nothing.
	/// </summary>
	public void LeftPageTween() {
		if (state == TableCameraState.ViewingBook || state == TableCameraState.TweeningToBook) {
			state = TableCameraState.TweeningToLeftPage;
			TweenTo(leftPageView, "ArrivedLeftPage");
		} else if (state == TableCameraState.ViewingLeftPage || state == TableCameraState.TweeningToLeftPage) {
			state = TableCameraState.TweeningToBook;
			TweenTo(bookView, "ArrivedBook");
		}
	}
	
	/// <summary>
	/// From a map, this leaves the area; from the book or the page, it closes the book with its
	/// sound. Either way it then moves back to the free view. If the camera is already at or
	/// heading to the free view, nothing happens.
	/// </summary>
	public void GenericBackButton() {
		if (state == TableCameraState.ViewingMap || state == TableCameraState.TweeningToMap) {
			currentMap.ExitArea();
			currentMap = null;
		} else if (state != TableCameraState.FreeView && state != TableCameraState.TweeningToFreeView) {
			bookManager.GenericBackButton();
			TableSounds.s.audio.PlayOneShot(TableSounds.s.closeBook);
		} else {
			return;
		}
		state = TableCameraState.TweeningToFreeView;
		TweenTo(freeView, "ArrivedFreeView");
	}
	
	/// <summary>
	/// The candle can be toggled only in the free view. This flips which battlefields apply, as the
	/// comment on candleLightOn describes.
	/// </summary>
	public void CandleButton() {
		if (state != TableCameraState.FreeView) {
			return;
		}
		candleLightOn = !candleLightOn;
		candleFlame.SetActiveRecursively(candleLightOn);
	}
	
	/// <summary>
	/// mapId must be a valid index into both mapLocations and mapViews; for example, BurningSands
	/// passes 1 and gets mapLocations[1] and mapViews[1]. There is no state check here.
	/// </summary>
	void ViewMap(int mapId) {
		currentMap = mapLocations[mapId];
		state = TableCameraState.TweeningToMap;
		TweenTo(mapViews[mapId], "ArrivedMap");
	}
	
	// Each map's area button is named as its method (MapLocation.AreaButtonPressed invokes it).
	public void CrowsLanding() { ViewMap(0); }
	public void BurningSands() { ViewMap(1); }
	public void FrostWind() { ViewMap(2); }
	public void TitanSpine() { ViewMap(3); }
	public void HavensWood() { ViewMap(4); }
	public void KrakensReach() { ViewMap(5); }
	public void HellsBog() { ViewMap(6); }
	public void DragonsHold() { ViewMap(7); }
	public void KingTomb() { ViewMap(8); }
	
	/// <summary>
	/// mapId is used only for the log message. The same load-screen scene is loaded for every map.
	/// </summary>
	public void EnterMap(int mapId) {
		Debug.Log("Entering map " + mapLocations[mapId].areaName);
		Application.LoadLevel("LoadScreen_Static");
	}
}
