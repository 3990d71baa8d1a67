/*
 * Builds the table's book under one root that TableLayout.Build activates with the others. A
 * BookManager has its page turns played by a PlayMaker FSM, and there are ten pages, each with an
 * elements child holding its buttons and texts. Two popups are parented to the popup camera.
 * Buttons reach the book, the table camera or a RestorePurchases component by method name, so
 * renaming those methods breaks the wiring. tableMusic is read here, so BuildSounds must already
 * have run.
 */
using UnityEngine;

// The book on the table: its pages, the options, the popups of the book (see TableLayout).
public static partial class TableLayout {
	// Seconds of the page-turn animation that the book's PlayMaker FSM played; the page under the
	// turning one changes halfway.
	const float pageTurnTime = 0.6f;

	static BookManager BuildBook(TableCamera table, Transform popupCamera) {
		GameObject go = Root("BookManager");
		AudioSource pageTurn = go.AddComponent<AudioSource>();
		pageTurn.clip = BattleParts.Sound("pageTurn");
		pageTurn.playOnAwake = false;
		BookManager book = go.AddComponent<BookManager>();
		PlayMakerFSM fsm = go.AddComponent<PlayMakerFSM>();
		book.bookPlaymaker = fsm;
		// SwipeLeft turns a page forward, SwipeRight back: the FSM asks the book whether it can turn
		// (which readies the pages under it); if so it plays the turn, calling the book's steps.
		fsm.WireTest("SwipeLeft", book, "CanSwipeLeft");
		// With pageTurnTime 0.6, BanishSwipingLeft fires at 0.3 s and FinishedSwipingLeft at 0.6
		// s. The right turn wires no halfway step.
		fsm.Wire("SwipeLeft", go, "BanishSwipingLeft", pageTurnTime / 2);
		fsm.Wire("SwipeLeft", go, "FinishedSwipingLeft", pageTurnTime);
		fsm.WireTest("SwipeRight", book, "CanSwipeRight");
		fsm.Wire("SwipeRight", go, "FinishedSwipingRight", pageTurnTime);
		book.tableCamera = table;
		// tableMusic is the static field set by BuildSounds; if BuildSounds had not run first, it
		// would still be null here.
		book.tableMusic = tableMusic;

		// The Book button calls the table camera, not the book; BookBack is wired to the table
		// camera as well and kept on it.
		Button("Book", go.transform, table, "BookButton");
		table.bookBackButton = Button("BookBack", go.transform, table, "GenericBackButton", "back");
		// The cover gets three materials and the turning page two, each named after its object
		// plus an index, such as BookCover0 to BookCover2.
		book.bookRenderer = Rend(Obj("BookCover", go.transform, Vector3.zero), 3);
		LocalizedString title = Rend("BookTitlePlate", go.transform).AddComponent<LocalizedString>();
		title.stringType = LocalizedString.StringType.Material;
		title.index = "title";
		book.pageRenderer = Rend(Obj("TurningPage", go.transform, Vector3.zero), 2);
		book.leftPageLocation = Obj("LeftPage", go.transform, new Vector3(-1, 0, 0)).transform;
		book.rightPageLocation = Obj("RightPage", go.transform, new Vector3(1, 0, 0)).transform;
		book.leftPageLocalScale = Vector3.one;
		book.rightPageLocalScale = Vector3.one;
		// The four projection spots sit 100 units apart along x, apart from each other and from
		// the book at the origin.
		book.projectionLeftPageSideOne = Obj("ProjectionLeft1", go.transform, new Vector3(100, 0, 0)).transform;
		book.projectionLeftPageSideTwo = Obj("ProjectionLeft2", go.transform, new Vector3(200, 0, 0)).transform;
		book.projectionRightPageSideOne = Obj("ProjectionRight1", go.transform, new Vector3(300, 0, 0)).transform;
		book.projectionRightPageSideTwo = Obj("ProjectionRight2", go.transform, new Vector3(400, 0, 0)).transform;
		book.renderCameraOne = Cam(Obj("PageCamera1", go.transform, Vector3.zero));
		book.renderCameraTwo = Cam(Obj("PageCamera2", go.transform, Vector3.zero));
		book.renderCameraThree = Cam(Obj("PageCamera3", go.transform, Vector3.zero));
		book.renderCameraFour = Cam(Obj("PageCamera4", go.transform, Vector3.zero));

		// e is reused for each page's elements child, so every Label, Text or Button until the
		// next Page call lands on that page.
		BookManager.MenuPages pages = new BookManager.MenuPages();
		book.menuPages = pages;
		Transform e;

		pages.titlePage = Page("TitlePage", go.transform, out e);
		Label("BookTitle", e, "title");

		pages.mainSelectionPage = Page("MainPage", go.transform, out e);
		// Five main entries glint; Achievements and Leaderboards are plain buttons.
		MenuItem(Button("Quests", e, book, "QuestsButton", "quests"));
		MenuItem(Button("Options", e, book, "OptionsButton", "options"));
		MenuItem(Button("HelpStats", e, book, "HelpStatsButton", "help"));
		MenuItem(Button("Credits", e, book, "CreditsButton", "credits"));
		MenuItem(Button("ResetCampaign", e, book, "ResetCampaignButton", "resetCampaign"));
		Button("Achievements", e, book, "GameCenterButton", "achievements");
		Button("Leaderboards", e, book, "GameCenterButton2", "leaderboards");

		pages.questsPageLeft = Page("QuestsPage", go.transform, out e);
		QuestPage questPage = Obj("QuestList", e, Vector3.zero).AddComponent<QuestPage>();
		Label("QuestsTitle", e, "quests");
		// Quest1 to Quest3 start with empty text and are handed to QuestPage.
		questPage.questTexts = new SpriteText[3];
		for (int i = 0; i < 3; i++) {
			questPage.questTexts[i] = Text("Quest" + (i + 1), e, "");
		}
		pages.questsPageRight = Page("QuestsPageRight", go.transform, out e);
		Button("QuestsBack", e, book, "QuestFinishedButton", "back");

		pages.optionsPageLeft = Page("OptionsPage", go.transform, out e);
		Label("MusicLabel", e, "music");
		book.musicKnob = Obj("MusicKnob", e, Vector3.zero).AddComponent<UISlider>();
		Label("SoundsLabel", e, "sounds");
		book.sfxKnob = Obj("SoundKnob", e, Vector3.zero).AddComponent<UISlider>();
		pages.optionsPageRight = Page("OptionsPageRight", go.transform, out e);
		GameObject blood = Obj("ToggleBlood", e, Vector3.zero);
		// Each toggle is a button with a label, plus an On child whose renderer the book keeps
		// apart from that label.
		Button(blood, book, "ToggleBloodButton", "blood");
		book.toggleBloodInner = Rend("BloodOn", blood.transform).renderer;
		GameObject glyph = Obj("ToggleGlyph", e, Vector3.zero);
		Button(glyph, book, "ToggleGlyphButton", "glyphs");
		book.toggleGlyphInner = Rend("GlyphsOn", glyph.transform).renderer;
		Button("OptionsBack", e, book, "OptionsFinishedButton", "back");

		BookPage helpPage = Page("HelpPage", go.transform, out e);
		pages.helpPageLeft = helpPage;
		Label("HelpSwipe", e, "helpSwipe");
		Label("HelpLoot", e, "helpLoot");
		Label("HelpRage", e, "helpRage");
		// RestorePurchases sits on the help page object itself, not on its elements child. Its two
		// buttons here and the restore popup below all call this one component.
		RestorePurchases restore = helpPage.gameObject.AddComponent<RestorePurchases>();
		Button("RestorePurchases", e, restore, "RestoreButton", "restorePurchases");
		Button("ReenableHelp", e, restore, "ReenableHelpPopups", "reenableHelp");
		pages.helpPageRight = Page("StatsPage", go.transform, out e);
		Label("StatsTitle", e, "stats");
		Label("StatsLabels", e, "statsLabels");
		// The stats text starts empty and carries the StatsPage component.
		Text("Stats", e, "").gameObject.AddComponent<StatsPage>();
		Button("HelpBack", e, book, "HelpBack", "back");

		pages.creditsPageLeft = Page("CreditsPage", go.transform, out e);
		// The credits as the scene held them in English; BookPage puts the localized headings in.
		pages.creditsPageLeft.creditsText = Text("CreditsText", e,
			"BRILAVIO team\n\nDesign\nProgramming\nArt\nMusic and sound\n\n" +
			"Additional Help\nPlay testers\n\nSpecial Thanks To\nOur families and friends").transform;
		pages.creditsPageRight = Page("CreditsPageRight", go.transform, out e);
		Label("CreditsTitle", e, "credits");
		Button("Website", e, book, "PelvaRenGames", "website");
		Button("CreditsBack", e, book, "CreditsBack", "back");

		// pageBuffer starts with the title, main and both quest pages, in that order.
		book.pageBuffer = new BookPage[] { pages.titlePage, pages.mainSelectionPage, pages.questsPageLeft, pages.questsPageRight };

		// The book's popups, seen through the popup camera.
		book.resetCampaignPopup = Rend("ResetCampaignPopup", popupCamera);
		Label("ResetCampaignText", book.resetCampaignPopup.transform, "resetCampaignConfirm");
		Button("ResetYes", book.resetCampaignPopup.transform, book, "ResetCampaignYes", "yes");
		Button("ResetNo", book.resetCampaignPopup.transform, book, "ResetCampaignNo", "no");
		// The popup is a child of the popup camera, a root activated at the end of
		// TableLayout.Build. Switching the popup itself off keeps it hidden after that.
		book.resetCampaignPopup.SetActive(false);
		GameObject restorePopup = Rend("RestorePopup", popupCamera);
		restore.restoreText = Text("RestoreText", restorePopup.transform, "");
		restore.confirmButton = Obj("RestoreOk", restorePopup.transform, Vector3.zero);
		// confirmButton is stored on RestorePurchases and is also wired to its RestoreConfirm
		// method.
		Button(restore.confirmButton, restore, "RestoreConfirm", "yes");
		restorePopup.SetActive(false);
		return book;
	}

	// A page of the book: what is on it (buttons, texts) lies under its interactive elements.
	static BookPage Page(string name, Transform book, out Transform elements) {
		// This is not a root: Obj makes active objects, so the page wakes together with the book
		// root that holds it.
		GameObject go = Obj(name, book, Vector3.zero);
		BookPage page = go.AddComponent<BookPage>();
		elements = Obj(name + "Elements", go.transform, Vector3.zero).transform;
		page.interactiveElements = elements;
		return page;
	}

	// A menu entry of the book that glints.
	static void MenuItem(UIButton3D button) {
		// Rend gives the button one blank material before MenuItemPulseSpecular is added with
		// bounds 0.1 to 1.
		Rend(button.gameObject);
		MenuItemPulseSpecular pulse = button.gameObject.AddComponent<MenuItemPulseSpecular>();
		pulse.lowBound = 0.1f;
		pulse.highBound = 1f;
	}
}
