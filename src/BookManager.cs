/*
 * Drives a menu drawn as a book on a table: pairs of BookPage slots in pageBuffer form the left
 * and right pages, and render cameras capture page contents onto the book's textures. Menu buttons
 * load a target page pair into pageBuffer and send SwipeLeft or SwipeRight to the PlayMaker
 * machine. The swipe properties and callbacks below then move currentRightPage by two, place pages
 * with Initialize or Banish, and swap the page textures. The changingPage flag blocks further
 * navigation until a Finished callback clears it, and the options knobs drive global and music
 * volume, saved to SaveState on leaving.
 */
using UnityEngine;

public class BookManager : MonoBehaviour {
	public TableCamera tableCamera;
	public PlayMakerFSM bookPlaymaker;
	public MenuPages menuPages;
	public Renderer toggleBloodInner;
	public Renderer toggleGlyphInner;
	public AudioSource tableMusic;
	public UISlider musicKnob;
	public UISlider sfxKnob;
	public GameObject resetCampaignPopup;
	
    public Transform leftPageLocation;
    /// <summary>
    /// Local position, rotation and scale given to a left page's interactiveElements after
    /// BookPage.Initialize reparents them under leftPageLocation; the right-page fields below do
    /// the same for rightPageLocation.
    /// </summary>
    public Vector3 leftPagePosition;
    public Vector3 leftPageRotation;
    public Vector3 leftPageLocalScale;

    public Transform rightPageLocation;
    public Vector3 rightPagePosition;
    public Vector3 rightPageRotation;
    public Vector3 rightPageLocalScale;

    /// <summary>
    /// Pages by spread: slot CurrentLeftPage holds the left page and CurrentLeftPage + 1 the right,
    /// while the next pair (+ 2, + 3) is the spread a left swipe reveals. Navigation buttons
    /// overwrite slots 0 to 3 with MenuPages entries.
    /// </summary>
    public BookPage[] pageBuffer;

    /// <summary>
    /// World points where BookPage.Initialize moves a page object, chosen by left or right page and
    /// by side one (the spread being shown) or side two (the spread being turned to).
    /// </summary>
    public Transform projectionLeftPageSideOne;
    public Transform projectionLeftPageSideTwo;
    public Transform projectionRightPageSideOne;
    public Transform projectionRightPageSideTwo;
    /// <summary>
    /// Starts at 1 and only moves in steps of two, so it stays odd and the left page is always the
    /// slot below it.
    /// </summary>
    private int currentRightPage;

    public Renderer bookRenderer;
    public Renderer pageRenderer;

    public Texture pageLeftOne;
    public Texture pageLeftTwo;
    public Texture pageRightOne;
    public Texture pageRightTwo;

    /// <summary>
    /// Snapshot enables all four; Update disables them once a second has passed since startTime,
    /// re-enabling only cameras one and two while their real-time flags are set.
    /// </summary>
    public Camera renderCameraOne;
    public Camera renderCameraTwo;
    public Camera renderCameraThree;
    public Camera renderCameraFour;

    private float startTime;
    private bool initialSnapshot;

    /// <summary>
    /// Keep renderCameraOne and renderCameraTwo rendering every frame despite Update's shutoff; set
    /// by the quests, options, help or credits buttons and cleared by their back buttons.
    /// </summary>
    private bool realTimeRenderLeftOne;
    private bool realTimeRenderRightOne;

    /// <summary>
    /// True from a swipe request until FinishedSwipingLeft or FinishedSwipingRight clears it; each
    /// button that sends a swipe returns early while it is set, so a second turn cannot start
    /// mid-turn.
    /// </summary>
    private bool changingPage;
    /// <summary>
    /// Set while the options page is open, so Update feeds the knob values to the audio volumes.
    /// </summary>
    private bool viewingOptions;

    public int CurrentRightPage { 
        get { return currentRightPage; } 
    }

    public int CurrentLeftPage { 
        get { return currentRightPage - 1; } 
    }

    /// <summary>
    /// Reports whether a left swipe may go ahead and, when it may, prepares it: slots
    /// CurrentLeftPage + 2 and + 3 go to the side-two points, cameras snapshot and this object's
    /// AudioSource plays, so each read that returns true has these effects. It refuses in other
    /// camera states or when the right page is the last slot; e.g. with 4 slots and
    /// currentRightPage 3 it returns false.
    /// </summary>
    public bool CanSwipeLeft {
        get {
            if (tableCamera.state == TableCamera.TableCameraState.ViewingBook ||
                tableCamera.state == TableCamera.TableCameraState.TweeningToLeftPage ||
                tableCamera.state == TableCamera.TableCameraState.ViewingLeftPage ||
                tableCamera.state == TableCamera.TableCameraState.TweeningToBook)
            {
                if (CurrentRightPage != pageBuffer.Length - 1)
                {
                    pageBuffer[CurrentLeftPage + 2].Initialize(true, false);
                    pageBuffer[CurrentLeftPage + 3].Initialize(false, false);
                    Snapshot();
            		audio.Play();
                    return true;
                }
            }
            return false;
        }
    }
	
	/// <summary>
	/// On pause, restarts the one-second window so Update leaves the snapshot cameras on for
	/// another second.
	/// </summary>
	void OnApplicationPause(bool paused) {
		if (paused) {
	        startTime = Time.time;
	        Snapshot();
		}
	}

    /// <summary>
    /// Turning back is refused on the first spread (left page 0). Otherwise the current spread is
    /// banished, plus the following one when the range check shows it lies inside the buffer, then
    /// the page steps back two. Example: currentRightPage 3 banishes 2 and 3 (and 4, 5 only if 3
    /// &lt; Length - 1), becomes 1, then places 0, 1 at side one and 2, 3 at side two.
    /// </summary>
    public bool CanSwipeRight {
        get {
            if (tableCamera.state == TableCamera.TableCameraState.ViewingBook ||
                tableCamera.state == TableCamera.TableCameraState.TweeningToLeftPage ||
                tableCamera.state == TableCamera.TableCameraState.ViewingLeftPage ||
                tableCamera.state == TableCamera.TableCameraState.TweeningToBook)
            {
                if (CurrentLeftPage != 0)
                {
                    pageBuffer[CurrentLeftPage].Banish();
                    pageBuffer[CurrentLeftPage + 1].Banish();
                    if (CurrentRightPage < pageBuffer.Length - 1)
                    {
                        pageBuffer[CurrentLeftPage + 2].Banish();
                        pageBuffer[CurrentLeftPage + 3].Banish();
                    }
                    currentRightPage -= 2;
                    pageBuffer[CurrentLeftPage].Initialize(true, true);
                    pageBuffer[CurrentLeftPage + 1].Initialize(false, true);
                    pageBuffer[CurrentLeftPage + 2].Initialize(true, false);
                    pageBuffer[CurrentLeftPage + 3].Initialize(false, false);
                    Snapshot();
            		audio.Play();
                    return true;
                }

            }
            return false;
        }
    }

    /// <summary>
    /// Completes a left turn: page mesh and book textures switch to the Two images, cameras
    /// snapshot, and changingPage clears so buttons work again.
    /// </summary>
    public void FinishedSwipingLeft() {
        pageRenderer.materials[1].mainTexture = pageLeftTwo;
        bookRenderer.materials[2].mainTexture = pageRightTwo;
        Snapshot();
        changingPage = false;
    }

    /// <summary>
    /// Moves the spread forward: the old pair is banished, currentRightPage grows by two, and the
    /// former side-two pages are placed at the side-one points with the textures reset to the One
    /// images. Example: right page 1 becomes 3 and slots 2 and 3 become the shown spread.
    /// </summary>
    public void BanishSwipingLeft() {
        pageBuffer[CurrentLeftPage].Banish();
        pageBuffer[CurrentLeftPage + 1].Banish();
        currentRightPage += 2;
        pageBuffer[CurrentLeftPage].Initialize(true, true);
        pageBuffer[CurrentLeftPage + 1].Initialize(false, true);
        pageRenderer.materials[1].mainTexture = pageLeftOne;
        bookRenderer.materials[2].mainTexture = pageRightOne;
        Snapshot();
    }

    /// <summary>
    /// Completes a right turn by banishing the spread just turned away from, which sits at + 2 and
    /// + 3 because CanSwipeRight already rewound the index.
    /// </summary>
    public void FinishedSwipingRight() {
        pageBuffer[CurrentLeftPage + 2].Banish();
        pageBuffer[CurrentLeftPage + 3].Banish();
        Snapshot();
        changingPage = false;
    }

    /// <summary>
    /// Publishes this manager to BookPage before the first Initialize call, since Initialize reads
    /// anchors and projection points through that static field. The knobs stay disabled until the
    /// options page opens.
    /// </summary>
    void Start() {
        BookPage.bookManager = this;
        pageBuffer[0].Initialize(true, true);
        pageBuffer[1].Initialize(false, true);
        currentRightPage = 1;
        Snapshot();
        startTime = Time.time;
        musicKnob.enabled = false;
        sfxKnob.enabled = false;
    }

    void Update() {
        // For the first second after Start or a pause the cameras stay as Snapshot left them;
        // after that every frame turns them off, so a later Snapshot holds only until the next
        // Update.
        if (Time.time - startTime > 1f) {
            renderCameraOne.enabled = false;
            renderCameraTwo.enabled = false;
            renderCameraThree.enabled = false;
            renderCameraFour.enabled = false;
        }
        // Runs after the shutoff within the same frame, so flagged cameras keep rendering.
        if (realTimeRenderLeftOne) {
            renderCameraOne.enabled = true;
        }
        if (realTimeRenderRightOne) {
            renderCameraTwo.enabled = true;
        }
        // Inner toggle graphics follow the saved flags each frame, so the toggle buttons only
        // change SaveState.
        toggleBloodInner.enabled = SaveState.BloodEnabled;
        toggleGlyphInner.enabled = SaveState.GlyphEnabled;
        if (viewingOptions) {
            // Volumes update every tenth frame while options are open; saving to SaveState waits
            // for a finish or back button.
            if (Time.frameCount % 10 == 0) {
                AudioListener.volume = sfxKnob.Value;
                tableMusic.volume = musicKnob.Value;
            }
        }
    }

    void Snapshot() {
        renderCameraOne.enabled = true;
        renderCameraTwo.enabled = true;
        renderCameraThree.enabled = true;
        renderCameraFour.enabled = true;
    }
	
	public void PelvaRenGames() {
		Application.OpenURL("http://www.pelvarengames.com");
	}
	
	/// <summary>
	/// Points the first UI camera at the camera of the popup's parent; ResetCampaignYes and
	/// ResetCampaignNo both hide the popup and point it back at the table camera.
	/// </summary>
	public void ResetCampaignButton() {
		resetCampaignPopup.SetActiveRecursively(true);
		UIManager.instance.uiCameras[0].camera = resetCampaignPopup.transform.parent.camera;
		TableSounds.s.audio.PlayOneShot(TableSounds.s.equipmentBackButton);
	}
	
	public void ResetCampaignYes() {
		QuestManager.ResetCampaign();
		(FindObjectOfType(typeof(QuestPage)) as QuestPage).Reset();
		resetCampaignPopup.SetActiveRecursively(false);
		UIManager.instance.uiCameras[0].camera = MapLocation.tableCamera.camera;
	}
	
	public void ResetCampaignNo() {
		resetCampaignPopup.SetActiveRecursively(false);
		UIManager.instance.uiCameras[0].camera = MapLocation.tableCamera.camera;
	}
	
	/// <summary>
	/// Forward navigation loads the target pages into slots 2 and 3 before the SwipeLeft event,
	/// while back buttons load the title and main selection pages into slots 0 and 1 before
	/// SwipeRight.
	/// </summary>
	public void QuestsButton() {
        if (changingPage) {
            return;
        }
        pageBuffer[2] = menuPages.questsPageLeft;
        pageBuffer[3] = menuPages.questsPageRight;
        bookPlaymaker.SendEvent("SwipeLeft");
        realTimeRenderLeftOne = true;
        changingPage = true;
	}
	
	public void OptionsButton() {
        if (changingPage) {
            return;
        }
		tableCamera.LeftPageTween();
        pageBuffer[2] = menuPages.optionsPageLeft;
        pageBuffer[3] = menuPages.optionsPageRight;
        bookPlaymaker.SendEvent("SwipeLeft");
        realTimeRenderLeftOne = true;
        viewingOptions = true;
        musicKnob.enabled = true;
        sfxKnob.enabled = true;
        changingPage = true;
		TableSounds.s.audio.PlayOneShot(TableSounds.s.equipmentBackButton);
	}
	
	public void GameCenterButton() {
		// Achievements open through PlayGameServices for the Google publisher when signed in, or
		// through the AGS overlay for Amazon when the service is ready; other cases do nothing.
		if ((Global.en_publisher == PublisherType.Google) && (PlayGameServices.isSignedIn())) {
			PlayGameServices.showAchievements();
		}
		else if (Global.en_publisher == PublisherType.Amazon && InfGameCenter.Instance.b_serviceReady) {
			AGSAchievementsClient.ShowAchievementsOverlay();
		}
	}

	public void GameCenterButton2() {
		
		// Same publisher checks as GameCenterButton, but opens leaderboards.
		if ((Global.en_publisher == PublisherType.Google) && (PlayGameServices.isSignedIn())) {
			PlayGameServices.showLeaderboards();
		}
		else if (Global.en_publisher == PublisherType.Amazon) {
					if(InfGameCenter.Instance.b_serviceReady) {
						AGSLeaderboardsClient.ShowLeaderboardsOverlay();
					}
		}
	}
	
	public void HelpStatsButton() {
        if (changingPage) {
            return;
        }
        pageBuffer[2] = menuPages.helpPageLeft;
        pageBuffer[3] = menuPages.helpPageRight;
        bookPlaymaker.SendEvent("SwipeLeft");
        realTimeRenderLeftOne = true;
        changingPage = true;
		TableSounds.s.audio.PlayOneShot(TableSounds.s.equipmentBackButton);
	}
	
	public void HelpBack() {
        if (changingPage) {
            return;
        }
        pageBuffer[0] = menuPages.titlePage;
        pageBuffer[1] = menuPages.mainSelectionPage;
        bookPlaymaker.SendEvent("SwipeRight");
        realTimeRenderLeftOne = false;
        changingPage = true;
	}
	
	public void OptionsFinishedButton() {
        if (changingPage) {
            return;
        }
		
		// Knob values are saved and applied at once, before the turn back to the main spread.
		SaveState.MusicVolume = musicKnob.Value;
		SaveState.SoundVolume = sfxKnob.Value;
		AudioListener.volume = SaveState.SoundVolume;
		tableMusic.volume = SaveState.MusicVolume;
		
		tableCamera.LeftPageTween();
        pageBuffer[0] = menuPages.titlePage;
        pageBuffer[1] = menuPages.mainSelectionPage;
        bookPlaymaker.SendEvent("SwipeRight");
        realTimeRenderLeftOne = false;
        viewingOptions = false;
        musicKnob.enabled = false;
        sfxKnob.enabled = false;
        changingPage = true;
		TableSounds.s.audio.PlayOneShot(TableSounds.s.equipmentBackButton);
	}
	
	public void QuestFinishedButton() {
        if (changingPage) {
            return;
        }
        pageBuffer[0] = menuPages.titlePage;
        pageBuffer[1] = menuPages.mainSelectionPage;
        bookPlaymaker.SendEvent("SwipeRight");
        realTimeRenderLeftOne = false;
        changingPage = true;
	}
	
	public void CreditsButton() {
        if (changingPage) {
            return;
        }
        pageBuffer[2] = menuPages.creditsPageLeft;
        pageBuffer[3] = menuPages.creditsPageRight;
        bookPlaymaker.SendEvent("SwipeLeft");
        // Credits use realTimeRenderRightOne (renderCameraTwo), which CreditsBack clears.
        realTimeRenderRightOne = true;
        changingPage = true;
		TableSounds.s.audio.PlayOneShot(TableSounds.s.equipmentBackButton);
	}
	
	public void CreditsBack() {
        if (changingPage) {
            return;
        }
        pageBuffer[0] = menuPages.titlePage;
        pageBuffer[1] = menuPages.mainSelectionPage;
        bookPlaymaker.SendEvent("SwipeRight");
        realTimeRenderRightOne = false;
        changingPage = true;
	}
	
	public void GenericBackButton() {
		// Does nothing on the first spread. Otherwise it saves volumes and returns to the main
		// spread like OptionsFinishedButton, first snapping knob values below 0.05 to zero; e.g.
		// 0.03 saves as 0 while 0.05 stays.
		if(currentRightPage!=1)
		{
	        if (changingPage) {
	            return;
	        }
			
			if(musicKnob.Value<0.05f)
			{
				musicKnob.Value = 0;
			}
			
			if(sfxKnob.Value<0.05f)
			{
				sfxKnob.Value = 0;	
			}
			
			SaveState.MusicVolume = musicKnob.Value;
			SaveState.SoundVolume = sfxKnob.Value;
			AudioListener.volume = SaveState.SoundVolume;
			tableMusic.volume = SaveState.MusicVolume;

			pageBuffer[0] = menuPages.titlePage;
	        pageBuffer[1] = menuPages.mainSelectionPage;
	        bookPlaymaker.SendEvent("SwipeRight");
	        realTimeRenderLeftOne = false;
	        viewingOptions = false;
	        musicKnob.enabled = false;
	        sfxKnob.enabled = false;
	        changingPage = true;
		}
	}
	
	public void ToggleBloodButton() {
		// Only the saved flag changes; Update shows it on the inner toggle renderer.
		SaveState.BloodEnabled = !SaveState.BloodEnabled;
		TableSounds.s.audio.PlayOneShot(TableSounds.s.equipmentBackButton);
	}
	
	public void ToggleGlyphButton() {
		SaveState.GlyphEnabled = !SaveState.GlyphEnabled;
		TableSounds.s.audio.PlayOneShot(TableSounds.s.equipmentBackButton);
	}
	
    /// <summary>
    /// Serializable so the page assignments appear in the inspector; these are the pages the
    /// buttons swap into pageBuffer.
    /// </summary>
    [System.Serializable]
	public class MenuPages
	{
        public BookPage titlePage;
        public BookPage mainSelectionPage;
        public BookPage optionsPageLeft;
        public BookPage optionsPageRight;
        public BookPage creditsPageLeft;
        public BookPage creditsPageRight;
        public BookPage questsPageLeft;
        public BookPage questsPageRight;
        public BookPage helpPageLeft;
        public BookPage helpPageRight;
	}
}
