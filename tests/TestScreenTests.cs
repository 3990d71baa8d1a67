using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// The code's test screens, its input variants and the editor helpers.
public class TestScreenTests {
	static T Find<T>() where T : Component { return (T)Object.FindObjectOfType(typeof(T)); }

	static GameObject Named(string name) { return EngineHost.SceneObjects().First(g => g.name == name); }

	static void Open(string scene) {
		TestHost.Fresh();
		Host.Start(scene);
	}

	// A press held at a screen point for the given frames (no release).
	static void Hold(float x, float y, int frames) {
		Input.SetPointer(new Vector3(x, y, 0), true);
		TestHost.Frames(frames);
	}

	[Fact]
	public void AnimTestScreen_LoopsTheStanceAndFollowsTheRoot() {
		Open("AnimTestScreen");
		TestHost.Frames(1);
		Transform hero = Named("Hero").transform;
		Animation invader = Named("Invader").animation;
		// look tells where each shown object is and what plays on it, at what speed.
		Assert.Equal(new[] { "Invader (shown)", "  at (3.0, 0.0, 0.0); plays doubleparryslash at speed 1.25" }, Host.Look("Invader"));
		TestHost.Wait(2.5f);
		// fightingStance lasts 1 s; each time it ends the hero steps up to his root, 1 unit ahead.
		Assert.InRange(hero.position.x, 1.9f, 2.1f);
		Assert.True(hero.animation.IsPlaying("fightingStance"));
		// 1.5 s at 1.25 speed: over after 1.2 s.
		Assert.False(invader.isPlaying);
	}

	[Fact]
	public void KillCam_ClipEventsSlowTheGameAndChainTheKills() {
		Open("KillCam");
		// The camera draws nothing but shows in look by the clip that plays on it; the game speed where not 1.
		Assert.Equal(new[] { "KillCam", "  at (0.0, 2.0, -10.0); plays killAnimation0" }, Host.Look("KillCam"));
		TestHost.Frames(20);
		Assert.Equal("game speed 0.25", Host.Look("").Last());
		// 1 s of clip at quarter speed, then 0.5 s at full: the second kill shot follows the first.
		TestHost.Wait(4.6f);
		Assert.DoesNotContain(Host.Look(""), l => l.StartsWith("game speed"));
		Assert.Contains("  at (0.0, 2.0, -10.0); plays killAnimation1", Host.Look("KillCam"));
	}

	[Fact]
	public void ShowMove_TurnsAtTheStops() {
		Open("ShowMove");
		Transform mover = Named("Mover").transform, showMover = Named("ShowMover").transform;
		TestHost.Wait(5f);
		// 25 units a second: the upper stop (100) is reached after 4 s, then back down.
		Assert.InRange(mover.position.y, 70f, 80f);
		Assert.InRange(showMover.position.x, 70f, 80f);
		// Down to the lower stop (-100) at 12 s, then up again.
		TestHost.Wait(8f);
		Assert.InRange(mover.position.y, -80f, -70f);
	}

	[Fact]
	public void StressTestScreen_SlidersAndTogglesSwitchWhatTheyName() {
		Open("StressTestScreen");
		Assert.Empty(Host.Look("Enemy"));
		Assert.Empty(Host.Look("Particles"));
		Host.Execute("tap ToggleSliders");
		Assert.True(Find<StressTestScreen>().slidersOn);
		// Particles and props start at full.
		Assert.Equal(2, Host.Look("Particles").Count(l => l.EndsWith("(shown)")));
		// The OnGUI labels: the sliders' names and the current animation's.
		Assert.Contains("label: CamAngle", Host.Look("label"));
		Assert.Contains("label: fightingStance", Host.Look("label"));
		// Enemies slider: GUI rect (60,30,400,20), y from the top; 2/3 of its width is two enemies of three.
		Host.Execute("tap 327 728");
		Assert.Equal(new[] { "Enemy0 (shown)", "Enemy1 (shown)" }, Host.Look("Enemy").Where(l => !l.StartsWith(" ")));
		// Blood rage toggle at (60,310,40,40): the camera stops drawing the background.
		Host.Execute("tap 80 438");
		Assert.True(Named("BloodRage").active);
		Assert.False(Find<MainSceneCamera>().drawBackground);
		// Camera angle slider at (60,230,400,20): the last of three angles.
		Host.Execute("tap 459 528");
		Assert.Equal(Named("Shot2").transform.position, Named("MainCamera").transform.position);
	}

	[Fact]
	public void TiledScrolling_RecyclesStripsAheadAndFKeyPlaysTheSlash() {
		Open("TiledScrolling");
		TiledScrollingManager manager = Find<TiledScrollingManager>();
		// The camera follows through iTween.MoveUpdate with a time of 2.5 (smoothed over 0.125 s):
		// its goal is 1.5 units ahead of the walking hero, and it lags about as much, so it keeps by him.
		TestHost.Wait(20f);
		float camera = manager.cameraRoot.position.x;
		Assert.InRange(camera - manager.hero.transform.position.x, -0.5f, 0.5f);
		// Strips behind left play and others were laid 10 units on past the last one, ahead of the camera.
		float[] xs = manager.landscapes.Where(l => l.inPlay).Select(l => l.transform.position.x).OrderBy(x => x).ToArray();
		Assert.Equal(5, xs.Length);
		Assert.InRange(xs[4] - camera, 15f, 25f);
		for (int i = 1; i < xs.Length; i++) Assert.Equal(10f, xs[i] - xs[i - 1], 3);
		Host.Execute("key f");
		Assert.True(manager.followRoot);
		Assert.True(manager.hero.IsPlaying("doubleParrySlash1"));
		TestHost.Wait(2f);
		Assert.False(manager.followRoot);
	}

	[Fact]
	public void ScrollingScene_GroundsLoopAndPropsStayInBounds() {
		Open("ScrollingScene");
		ScrollingSceneManager manager = Find<ScrollingSceneManager>();
		TestHost.Wait(2.8f);
		// The camera is past x 65: each ground behind it was moved three widths ahead.
		Assert.Equal(new[] { 60f, 70f, 80f }, manager.neargrounds.Select(t => t.position.x).OrderBy(x => x).ToArray());
		foreach (RandomizedProp p in manager.neargroundProps.Concat(manager.neargroundPropsBackward).Concat(manager.midgroundProps)) {
			Assert.InRange(p.transform.localPosition.x, -0.45f, 0.45f);
			Assert.InRange(p.transform.localPosition.z, -0.45f, 0.45f);
			Assert.InRange(p.transform.localPosition.y, 0f, 0.1f);
		}
		// The camera goes on forwards past x 100, always over a ground.
		TestHost.Wait(9.2f);
		Assert.True(manager.cameraRoot.position.x > 120f);
		Assert.Contains(manager.neargrounds, t => Mathf.Abs(t.position.x - manager.cameraRoot.position.x) <= 5f);
	}

	static List<string> Logged(System.Action run) {
		List<string> lines = new List<string>();
		EngineHost.log = lines.Add;
		try { run(); } finally { EngineHost.log = System.Console.Out.WriteLine; }
		return lines;
	}

	// One drag is judged a run: each case opens the screen anew.
	[Fact]
	public void SwipeReader_ADragThatTurnsPassesTheTurningPatternAndOthersFail() {
		Open("SwipeReader");
		List<string> log = Logged(() => Host.Execute("swipe right down"));
		Assert.Contains("turning!", log);
		Assert.Equal("succeeded swipe!", log.Last());
		// Straight on: let go where it should turn.
		Open("SwipeReader");
		log = Logged(() => Host.Execute("swipe right"));
		Assert.DoesNotContain("turning!", log);
		Assert.Equal("failed swipe!", log.Last());
		// A wrong turn (up instead of down).
		Open("SwipeReader");
		Assert.Equal("failed swipe!", Logged(() => Host.Execute("swipe right up")).Last());
		// Released before the 300 pixels the first line asks for.
		Open("SwipeReader");
		Assert.Contains("failed swipe!", Logged(() => {
			for (int i = 0; i <= 4; i++) Hold(200 + 50 * i, 400, 1);
			Input.SetPointer(new Vector3(400, 400, 0), false);
			TestHost.Frames(1);
		}));
	}

	[Fact]
	public void SwipeInput_TouchSwipeBroadcastsItsDirectionAndCursorSparksWhenStill() {
		Open("SwipeInput");
		foreach (string dir in new[] { "Up", "Down", "Left", "Right" }) {
			Host.Execute("swipe " + dir);
			Assert.Equal("Swiped: " + dir, Host.Look("Swiped")[0]);
		}
		Host.Execute("hold 1");
		Assert.EndsWith("particles off", Host.Look("Cursor")[1]);
		Host.Execute("hold 2.5");
		Assert.EndsWith("particles emitting", Host.Look("Cursor")[1]);
		Transform sprite = Named("CursorSprite").transform;
		Vector3 before = sprite.localPosition;
		Hold(562, 404, 1);
		Assert.Equal(before + new Vector3(50, 20, 0), sprite.localPosition);
	}

	static readonly string[] Swipes = { "up", "down", "left", "right" };

	[Fact]
	public void MultiGlyph_RightSwipeGlowsAndAWrongOneHurts() {
		Open("MultiGlyph");
		MultiGlyphAnimator m = Find<MultiGlyphAnimator>();
		MultiGlyphAnimator.GlyphGroup first = m.CurrentGlyph, second = m.glyphGroups[1];
		Host.Execute("swipe " + Swipes[first.glyphDirection]);
		Assert.True(first.glow.enabled);
		Assert.Same(second, m.CurrentGlyph);
		Assert.Equal(1, m.waveManager.heroHealth);
		Host.Execute("swipe " + Swipes[(second.glyphDirection + 1) % 4]);
		Assert.True(second.fail.enabled);
		Assert.Equal(0, m.waveManager.heroHealth);
	}

	[Fact]
	public void MovePreview_SpawnsThatMoveAndJudgesItsSingleGlyphMissed() {
		Open("MovePreview");
		TestHost.Frames(3);
		WaveManager wave = Find<WaveManager>();
		Assert.Equal(WaveManager.WaveState.HeroDeath, wave.waveState);
		Assert.Equal(0, wave.heroHealth);
		// The preview's glyph was never swiped: shown failed.
		GlyphAnimator g = GlyphAnimator.glyphAnimator;
		Renderer[] fails = { g.upFail, g.downFail, g.leftFail, g.rightFail };
		Assert.True(fails[wave.currentGlyph].enabled);
		// A glyph set going shows its direction's glyph and glow.
		g.Initialize(GlyphAnimator.GlyphDirection.Left, 1f);
		Assert.True(g.leftNormal.enabled && g.leftGlow.enabled);
	}

	[Fact]
	public void EditorHelpers_DeleteCopyAndNameMovesByIndex() {
		TestHost.Fresh();
		GameObject go = new GameObject("Editor");
		go.SetActive(false);
		HeroController hero = go.AddComponent<HeroController>();
		hero.moveList = new[] { new HeroMove { moveName = "a", actions = new HeroMove.HeroAction[0], compoundActions = new int[0] }, new HeroMove { moveName = "b" } };
		hero.moveToCopy = 0;
		hero.EditorCopyMove();
		Assert.Equal(new[] { "a", "b", "a" }, hero.moveList.Select(m => m.moveName));
		Assert.NotSame(hero.moveList[0], hero.moveList[2]);
		hero.moveToDelete = 0;
		hero.EditorDeleteMove();
		Assert.Equal(new[] { "b", "a" }, hero.moveList.Select(m => m.moveName));
		hero.moveToDelete = 5;
		hero.EditorDeleteMove();
		Assert.Equal("NOMOVE", hero.EditorGetMoveName());
		Assert.Equal(2, hero.moveList.Length);

		WaveManager waves = go.AddComponent<WaveManager>();
		waves.moves = new[] { new WaveManagerMove { referenceName = "x" }, new WaveManagerMove { referenceName = "y" } };
		waves.moveToDelete = 1;
		Assert.Equal("y", waves.EditorGetMoveName());
		waves.EditorDeleteMove();
		Assert.Equal(new[] { "x" }, waves.moves.Select(m => m.referenceName));
		EnemyManager enemies = go.AddComponent<EnemyManager>();
		enemies.moveList = new[] { new EnemyMove { moveName = "p" }, new EnemyMove { moveName = "q" } };
		enemies.moveToDelete = 0;
		enemies.EditorDeleteMove();
		Assert.Equal("q", enemies.EditorGetMoveName());
	}
}
