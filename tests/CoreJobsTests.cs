/*
 * Checks the game's save file, text loading, sound selection, analytics and several small scene
 * behaviours by building scenes through the Host driver and the ChapterRig builders. GameState
 * keeps its data in static fields, and SoundsManager and Analytics are reached through static
 * members, so each test first calls Host.Reset, and GameState.Reinit where those statics matter,
 * to clear what earlier tests left behind. Coroutines are drained at once with Run, and time-based
 * behaviour is advanced with Host.RunFrame, RunFrames or RunSeconds. Console warnings are captured
 * with Logged.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class CoreJobsTests
{
	/// <summary>
	/// Steps the enumerator until it ends, ignoring what it yields, so any waits inside the
	/// coroutine pass at once and the whole load finishes within this call.
	/// </summary>
	static void Run(IEnumerator e) { while (e.MoveNext()) { } }
	/// <summary>
	/// Gives each test its own empty directory under the system temp folder, named from a new GUID,
	/// so save files from different tests can't meet; the directories are not removed afterwards.
	/// </summary>
	static string TempDir() { string d = Path.Combine(Path.GetTempPath(), "cj" + Guid.NewGuid().ToString("N")); Directory.CreateDirectory(d); return d; }
	/// <summary>
	/// Sends Console.Out to a StringWriter while the action runs and returns everything written to
	/// it; the finally puts the previous writer back even if the action throws, so later output
	/// doesn't end up in this buffer.
	/// </summary>
	static string Logged(Action a)
	{
		TextWriter old = Console.Out; StringWriter w = new StringWriter(); Console.SetOut(w);
		try { a(); } finally { Console.SetOut(old); }
		return w.ToString();
	}

	[Fact]
	public void SaveGameThenLoadBringsEveryFieldBackAndResetClears()
	{
		// The data path is set before the scene is built, so the save file is written to the fresh
		// directory and nothing from another test's save is found there.
		Host.Reset(); GameState.Reinit(); string dir = TempDir(); Host.SetDataPath(dir);
		GameManager gm = null;
		// Only the GameManager's scene is set here, yet after loading both
		// GameState.s_currentScene and gm.m_currentScene are 3, so the save takes the scene from
		// the GameManager.
		Host.MakeScene(() => { gm = ChapterRig.Make<GameManager>("GM"); gm.m_currentScene = 3; });
		GameState.s_currentPuzzle = 2;
		GameState.s_currentParts.AddRange(new[] { true, false, true });
		GameState.s_tutoJumpCompleted = GameState.s_tutoHitCompleted = GameState.s_tutoHitBisCompleted = GameState.s_tutoMoveCompleted = GameState.s_tutoCrawlCompleted = true;
		GameState.s_runnerRecovery = true; GameState.s_newChapter = false;
		GameState.s_characterPosition = new Vector3(1.5f, -2f, 3f);
		GameState.s_movablesPos.AddRange(new[] { new Vector3(4, 5, 6), new Vector3(-7, 8.25f, 0) });
		GameState.s_cartelLastPage = 1; GameState.s_cartelCurrentContent = 2; GameState.s_placeLastPage = 3; GameState.s_placeCurrentContent = 4;
		GameState.s_cluesLastPage = 5; GameState.s_cluesCurrentContent = 6; GameState.s_infoLastPage = 7; GameState.s_infoCurrentContent = 8;
		gm.SaveGame();
		Assert.True(File.Exists(Path.Combine(dir, "save.xml")));

		// Every value is cleared before loading, so each assertion below can only pass on a value
		// read back from save.xml. The position is zeroed explicitly so that check can't pass on a
		// value left over from before.
		GameState.Reinit(); GameState.s_characterPosition = Vector3.zero; gm.Reset();
		Run(GameState.LoadGameDatas());
		// A successful load sets s_recovery, the flag the book tests set by hand to simulate a
		// resumed game.
		Assert.True(GameState.s_recovery);
		Assert.Equal(3, GameState.s_currentScene); Assert.Equal(3, gm.m_currentScene);
		Assert.Equal(2, GameState.s_currentPuzzle);
		Assert.Equal(new List<bool> { true, false, true }, GameState.s_currentParts);
		Assert.True(GameState.s_tutoJumpCompleted && GameState.s_tutoHitCompleted && GameState.s_tutoHitBisCompleted && GameState.s_tutoMoveCompleted && GameState.s_tutoCrawlCompleted);
		Assert.True(GameState.s_runnerRecovery); Assert.False(GameState.s_newChapter);
		Assert.Equal(new Vector3(1.5f, -2f, 3f), GameState.s_characterPosition);
		Assert.Equal(new List<Vector3> { new Vector3(4, 5, 6), new Vector3(-7, 8.25f, 0) }, GameState.s_movablesPos);
		// The eight page and content indices are put into one array so a single assertion covers
		// them and its message shows which slot differs.
		Assert.Equal(new[] { 1, 2, 3, 4, 5, 6, 7, 8 }, new[] { GameState.s_cartelLastPage, GameState.s_cartelCurrentContent, GameState.s_placeLastPage, GameState.s_placeCurrentContent,
			GameState.s_cluesLastPage, GameState.s_cluesCurrentContent, GameState.s_infoLastPage, GameState.s_infoCurrentContent });

		// The book page is set to 4 so the later expectation of 1 shows that Reset rewrites it
		// rather than leaving it unchanged.
		gm.m_bookPage = 4;
		// Reset is expected to delete save.xml as well as clear the statics.
		GameState.Reset();
		Assert.False(File.Exists(Path.Combine(dir, "save.xml")));
		// The sum covers scene, puzzle, both list counts and the last info page in one check; as
		// long as none of them is negative, any leftover value makes it nonzero.
		Assert.Equal(0, GameState.s_currentScene + GameState.s_currentPuzzle + GameState.s_currentParts.Count + GameState.s_movablesPos.Count + GameState.s_infoLastPage);
		Assert.False(GameState.s_recovery || GameState.s_tutoJumpCompleted || GameState.s_runnerRecovery); Assert.True(GameState.s_newChapter);
		// After a reset the GameManager shows scene -1 and book page 1.
		Assert.Equal(-1, gm.m_currentScene); Assert.Equal(1, gm.m_bookPage);
	}

	[Fact]
	public void LoadWithoutFileKeepsStaticsAndMalformedValueThrows()
	{
		Host.Reset(); GameState.Reinit(); Host.SetDataPath(TempDir());
		GameState.s_currentScene = 4;
		// The new directory has no save.xml, so loading changes nothing: the scene set just above
		// stays 4 and s_recovery stays false.
		Run(GameState.LoadGameDatas());
		Assert.Equal(4, GameState.s_currentScene); Assert.False(GameState.s_recovery);

		// The raw XML is stored as the save. "yes" is not a valid boolean, so the load is expected
		// to throw a FormatException, and the assertion after it checks that s_recovery was not
		// set.
		StorageManager.Save("<GameDatas><Scene value='2' /><TutoJumpCompleted value='yes' /></GameDatas>");
		Assert.Throws<FormatException>(() => Run(GameState.LoadGameDatas()));
		Assert.False(GameState.s_recovery);
	}

	[Fact]
	public void TextManagerLoadsGameTextAndFindsByIdOrName()
	{
		Host.Reset();
		TextManager tm = null;
		// Making the TextManager inside a scene loads the game's text data, which these assertions
		// expect to contain a three-line "Captain" dialog, a "Note" clue and a "Move" instruction.
		Host.MakeScene(() => tm = ChapterRig.Make<TextManager>("Texts"));
		Dialog d = tm.GetDialogByID("Captain");
		Assert.Equal(3, d.DialogLines.Count);
		Assert.Equal("Talk", d.DialogLines[0].Anim); Assert.Equal(1f, d.DialogLines[0].Timer); Assert.Equal("player", d.DialogLines[1].Type);
		// A line without an animation reads back as an empty string, not null.
		Assert.Equal(string.Empty, d.DialogLines[2].Anim);
		Assert.Equal("Une note déchirée.\nElle parle d'un bateau.", tm.GetClueDescription("Note"));
		Assert.Equal("Restez appuyé pour marcher.", tm.GetInstructionByID("Move"));
		// Lookups are case sensitive. An unknown dialog gives null, while an unknown clue or
		// instruction gives an empty string.
		Assert.Null(tm.GetDialogByID("captain"));
		Assert.Equal(string.Empty, tm.GetClueDescription("Nope"));
		Assert.Equal(string.Empty, tm.GetInstructionByID("Nope"));
	}

	[Fact]
	public void TextLoaderSaveLoadRoundTripsAndTextsAreCleaned()
	{
		Host.Reset();
		TextLoader t = new TextLoader();
		// This dialog line has values in every field so the round trip below checks each of them.
		t.Dialogs.Add(new Dialog { ID = "D", DialogLines = { new DialogLine { Type = "other", Anim = "Talk", Timer = 1.5f, Text = "Hi" } } });
		// The C# escape "\\n" puts a backslash followed by n into the text, not a newline; the
		// manager is expected to turn it into a real line break.
		t.ClueItems.Add(new ClueItem { Name = "C", Text = "One\\nTwo" });
		t.Instructions.Add(new Instruction { ID = "I", Text = "A\\nB       C \\tD" });
		string path = Path.Combine(TempDir(), "t.xml");
		t.Save(path);
		TextLoader l = TextLoader.Load(path);
		// Comparing the toString output of the saved and the reloaded loader checks the whole
		// object graph in one assertion.
		Assert.Equal(t.toString(), l.toString());
		DialogLine line = l.Dialogs[0].DialogLines[0];
		Assert.Equal("other Talk 1.5 Hi", line.Type + " " + line.Anim + " " + line.Timer + " " + line.Text);

		TextManager tm = null;
		// The round-tripped loader replaces the one the manager loaded, so the lookups below read
		// the texts written above.
		Host.MakeScene(() => { tm = ChapterRig.Make<TextManager>("Texts"); tm.m_gameTexts = l; });
		Assert.Equal("One\nTwo", tm.GetClueDescription("C"));
		// Traced: "A\\nB       C \\tD" becomes "A\nBCD". The backslash-n turns into a line break,
		// while the spaces and the backslash-t sequence are removed.
		Assert.Equal("A\nBCD", tm.GetInstructionByID("I"));
	}

	/// <summary>
	/// Builds the standard managers, then runs any extra setup in the same scene, and returns the
	/// SoundsManager instance registered by that build.
	/// </summary>
	static SoundsManager Sounds(Action more = null)
	{
		Host.MakeScene(() => { ChapterRig.MakeManagers(); more?.Invoke(); });
		return SoundsManager.s_instance;
	}

	[Fact]
	public void SoundsManagerPicksClipsByNameAndVolume()
	{
		Host.Reset();
		// The assertions below read the sources by index only, so they depend on SoundsManager
		// adding its AudioSources in exactly this order.
		AudioSource[] a = Sounds().GetComponents<AudioSource>(); // music, step, player, interaction, loop
		SoundsManager sm = SoundsManager.s_instance;
		sm.PlayMusic("Puzzle");
		Assert.Equal("m_puzzleMusic", a[0].clip.name); Assert.True(a[0].isPlaying);
		sm.PlayMusic("Runner");
		Assert.Equal("m_runnerMusic", a[0].clip.name);
		sm.PlayInteractionSound("Cobra");
		// Each interaction sound has its own volume: 0.3 for the cobra clip and 0.8 for the take
		// clip.
		Assert.Equal("m_cobra", a[3].clip.name); Assert.Equal(0.3f, a[3].volume); Assert.True(a[3].isPlaying);
		sm.PlayInteractionSound("Take");
		Assert.Equal("m_take", a[3].clip.name); Assert.Equal(0.8f, a[3].volume);
		sm.PlayPlayerSound("Land", eGroundType.Wood);
		// A player sound is chosen from both the action and the ground type: "Land" on Wood gives
		// m_landWood.
		Assert.Equal("m_landWood", a[2].clip.name); Assert.Equal(0.5f, a[2].volume); Assert.True(a[2].isPlaying);
		sm.PlayPlayerSound("Jump", eGroundType.None);
		// With no ground type, Jump picks from a set of clips whose names start with m_jumpSounds,
		// so only the prefix is checked.
		Assert.StartsWith("m_jumpSounds", a[2].clip.name); Assert.Equal(0.4f, a[2].volume);
		sm.PlayLoopSound("Elevator");
		// Only one loop source exists, so the second loop sound replaces the elevator loop.
		sm.PlayLoopSound("MoveBox");
		Assert.Equal("m_moveBoxLoop", a[4].clip.name); Assert.Equal(1f, a[4].volume); Assert.True(a[4].isPlaying);
		sm.EnableMusic(false);
		Assert.Equal(0f, a[0].volume);
		sm.EnableMusic(true);
		// Music volume switches between 0 when disabled and 0.3 when enabled.
		Assert.Equal(0.3f, a[0].volume);
		// Unknown names only log "Sound … not found !". Crawl has no Metal variant, so it also
		// logs, and the loop source keeps its previous clip.
		string log = Logged(() => { sm.PlayInteractionSound("Nope"); sm.PlayLoopSound("Nope2"); sm.PlayPlayerSound("Crawl", eGroundType.Metal); });
		Assert.Contains("Sound Nope not found !", log); Assert.Contains("Sound Nope2 not found !", log); Assert.Contains("Sound Crawl not found !", log);
		Assert.Equal("m_moveBoxLoop", a[4].clip.name);
	}

	[Fact]
	public void GroundTypePicksWalkOrRunStepsAndPauseMutesSteps()
	{
		Host.Reset(); GameState.Reinit(); Host.SetDataPath(TempDir());
		ChapterRig rig = ChapterRig.MakeChapter();
		Host.RunSeconds(1);
		// The pointer is held 300 screen pixels to the right of the hero, which is expected to
		// make the hero walk; after a second the step source plays the street walking clip.
		Host.SetPointer(rig.m_camera.WorldToScreenPoint(rig.m_hero.transform.position) + new Vector3(300, 0, 0), true);
		Host.RunSeconds(1);
		SoundsManager sm = SoundsManager.s_instance;
		AudioSource[] a = sm.GetComponents<AudioSource>();
		Assert.Equal("m_walkStreet", a[1].clip.name); Assert.True(a[1].isPlaying);
		sm.PlayInteractionSound("Take"); sm.PlayLoopSound("Pince");
		// Pausing mutes the step source and stops the player, interaction and loop sources, but
		// the music keeps playing.
		sm.PauseSound(true);
		Assert.Equal(0f, a[1].volume);
		Assert.False(a[2].isPlaying || a[3].isPlaying || a[4].isPlaying); Assert.Equal("m_puzzleMusic", a[0].clip.name); Assert.True(a[0].isPlaying);
		sm.PauseSound(false);
		// Unpausing brings the step volume back to 0.2 and resumes the interaction and loop sounds
		// that were playing.
		Assert.Equal(0.2f, a[1].volume); Assert.True(a[3].isPlaying && a[4].isPlaying);

		Host.Reset();
		// The scene contains a RunnerManager that is disabled; with it present, changing the
		// ground type selects run steps (Metal gives m_runMetal) instead of walk steps.
		sm = Sounds(() => ChapterRig.Make<RunnerManager>("Runner").enabled = false);
		a = sm.GetComponents<AudioSource>();
		sm.ChangeGroundType(eGroundType.Metal);
		Assert.Equal("m_runMetal", a[1].clip.name); Assert.True(a[1].isPlaying);
	}

	[Fact]
	public void RandomRepeatSoundPlaysANumberedClipBetweenItsBounds()
	{
		// A fixed seed makes the random delay and clip index the same on every run.
		Host.Reset(); UnityEngine.Random.InitState(3);
		AudioSource src = null;
		Host.MakeScene(() =>
		{
			src = ChapterRig.Make<AudioSource>("Gulls");
			RandomRepeatSound r = src.gameObject.AddComponent<RandomRepeatSound>();
			r.m_soundName = "Seagull"; r.m_soundsNumber = 2; r.m_minTime = 1f; r.m_maxTime = 2f;
		});
		int frames = 0;
		// The 200-frame cap ends the loop if no clip is ever assigned, so the test fails on the
		// assertions instead of hanging.
		while (src.clip == null && frames < 200) { Host.RunFrame(); frames++; }
		// Each Host frame counts as 1/60 s here. The clip must appear between m_minTime 1 s and
		// m_maxTime 2 s, with about three frames of slack at the top.
		Assert.InRange(frames / 60f, 1f, 2.05f);
		// With m_soundsNumber 2, the clip name is the sound name followed by 0 or 1.
		Assert.Matches("^Seagull[01]$", src.clip.name); Assert.True(src.clip.length > 0f);
	}

	[Fact]
	public void FpsDisplayDrawsSettledAverage()
	{
		Host.Reset();
		Host.MakeScene(() => ChapterRig.Make<FPSDisplay>("Fps"));
		Host.RunFrames(200);
		// After 200 steady frames the display shows 1000/60 ≈ 16.7 ms per frame and 60 fps as its
		// only label.
		Assert.Equal(new[] { "16.7 ms (60 fps)" }, Host.ScreenLabels);
	}

	[Fact]
	public void FlashAndRotateAnimateOverTime()
	{
		Host.Reset(); UnityEngine.Random.InitState(5);
		SpriteRenderer sr = null; RotateConstantly rot = null;
		Host.MakeScene(() =>
		{
			sr = ChapterRig.Make<SpriteRenderer>("Flash"); FlashSprite f = sr.gameObject.AddComponent<FlashSprite>(); f.m_maxAlpha = 0.5f; f.m_minAlpha = 0.1f;
			rot = ChapterRig.Make<RotateConstantly>("Rot"); rot._z = 90f;
		});
		List<float> alpha = new List<float>();
		for (int i = 0; i < 150; i++) { Host.RunFrame(); alpha.Add(sr.color.a); }
		// The alpha must stay within m_minAlpha 0.1 and m_maxAlpha 0.5, with a small tolerance for
		// float error, and within 150 frames it must reach close to both limits.
		Assert.All(alpha, x => Assert.InRange(x, 0.0999f, 0.5001f));
		Assert.InRange(alpha.Min(), 0.0999f, 0.11f); Assert.InRange(alpha.Max(), 0.49f, 0.5001f);
		// The alpha falls between frames 10 and 30 and rises between frames 80 and 100, so the
		// fade runs in both directions.
		Assert.True(alpha[30] < alpha[10] && alpha[100] > alpha[80]);
		float z = rot.transform.eulerAngles.z;
		Host.RunFrames(30);
		// _z is 90 degrees per second and 30 frames are 0.5 s, so the angle grows by 45. The
		// double modulo puts the difference into 0–360, which handles the angle wrapping past 360.
		Assert.Equal(45f, ((rot.transform.eulerAngles.z - z) % 360 + 360) % 360, 2);
	}

	[Fact]
	public void UIViewportSetsCameraRectFromCorners()
	{
		// These values are changed for this test only; the finally sets back 1280×720, the size
		// the other tests assume.
		Host.Reset(); Screen.width = 1000; Screen.height = 500;
		try
		{
			Camera cam = null; Transform tl = null;
			Host.MakeScene(() =>
			{
				// With orthographicSize 250 the view is 500 units tall on a 500-pixel screen, one
				// unit per pixel, and x spans -500 to 500. The top-left corner (-400, 150) maps to
				// (0.1, 0.8) and the bottom-right corner (-200, -150) to (0.3, 0.2), giving rect x
				// 0.1, y 0.2, width 0.2, height 0.6.
				Camera src = ChapterRig.Make<Camera>("Main"); src.orthographic = true; src.orthographicSize = 250; src.gameObject.tag = "MainCamera";
				tl = new GameObject("TL").transform; tl.position = new Vector3(-400, 150, 10);
				Transform br = new GameObject("BR").transform; br.position = new Vector3(-200, -150, 10);
				cam = ChapterRig.Make<Camera>("Viewport"); UIViewport v = cam.gameObject.AddComponent<UIViewport>(); v.topLeft = tl; v.bottomRight = br;
			});
			Host.RunFrame();
			Rect r = cam.rect;
			Assert.Equal(new[] { 0.1f, 0.2f, 0.2f, 0.6f }, new[] { r.x, r.y, r.width, r.height }.Select(x => (float)Math.Round(x, 4)));
			Assert.Equal(0.6f, cam.orthographicSize, 4); Assert.True(cam.enabled);
			// Deactivating a corner object disables the viewport camera, and reactivating it
			// enables the camera again.
			tl.gameObject.SetActive(false); Host.RunFrame();
			Assert.False(cam.enabled);
			tl.gameObject.SetActive(true); Host.RunFrame();
			Assert.True(cam.enabled);
		}
		finally { Screen.width = 1280; Screen.height = 720; }
	}

	[Fact]
	public void ClonePositionCopiesOnceAndExtraCameraEasesWithinPoints()
	{
		Host.Reset();
		Transform target = null, hero = null; ClonePosition clone = null; ExtraCamera cam = null;
		Host.MakeScene(() =>
		{
			target = new GameObject("Target").transform; target.position = new Vector3(1, 2, 3);
			clone = ChapterRig.Make<ClonePosition>("Clone"); clone.m_objectToClone = target;
			hero = new GameObject("Hero").transform; hero.position = new Vector3(6, 0, 0);
			cam = ChapterRig.Make<ExtraCamera>("Cam"); cam.transform.position = new Vector3(0, 1, -5);
			cam.m_leftPoint = new GameObject("L").transform; cam.m_leftPoint.position = new Vector3(-10, 0, 0);
			cam.m_rightPoint = new GameObject("R").transform; cam.m_rightPoint.position = new Vector3(10, 0, 0);
			cam.m_characterTrs = hero;
		});
		Host.RunFrame();
		Assert.Equal(new Vector3(1, 2, 3), clone.transform.position);
		// The camera starts at x 0 with the hero at 6 and moves only 0.2 in the first frame, so it
		// eases toward the hero instead of jumping; y and z stay as set.
		Assert.Equal(0.2f, cam.transform.position.x, 4); Assert.Equal(new Vector2(1, -5), new Vector2(cam.transform.position.y, cam.transform.position.z));
		target.position = Vector3.zero; hero.position = new Vector3(20, 0, 0);
		Host.RunSeconds(10);
		// Moving the target afterwards has no effect, because the position is copied only once.
		Assert.Equal(new Vector3(1, 2, 3), clone.transform.position);
		// The hero is at 20, past the right point at 10, so after ten seconds the camera has come
		// close to 10 but stays below it.
		Assert.InRange(cam.transform.position.x, 9.5f, 9.9999f);
		// 125.9 s is shown as 02:05: the fraction is dropped rather than rounded, and both fields
		// have two digits.
		Assert.Equal("02:05", ToolsBox.SecondsToMinuts(125.9f));
	}

	[Fact]
	public void ScreenHitsGoToTheTrackerAndAreDroppedWithoutIt()
	{
		Host.Reset(); GameState.Reinit(); Host.SetDataPath(TempDir());
		ChapterRig rig = ChapterRig.MakeChapter();
		Host.RunFrame();
		rig.m_book.OpenClose();
		AnalyticsEvents.OnChoosePlayer("Blake");
		// The tracker records the chapter's screen, the book screen and the chosen player, in that
		// order.
		Assert.Equal(new[] { "Port", "Blake-Carnet", "Blake" }, Analytics.gua.m_screenHits);
		AnalyticsTracker old = Analytics.gua; Analytics.gua = null;
		// Without a tracker, events log "gua doesnt exist" instead of the screen name, and nothing
		// is recorded.
		string log = Logged(() => { AnalyticsEvents.OnScreenHit("Lost"); AnalyticsEvents.OnChoosePlayer("Ethan"); });
		Assert.Contains("gua doesnt exist", log); Assert.DoesNotContain("Lost", log);
		// The old tracker still holds only its three hits, so nothing reached it after it was
		// detached.
		Assert.Equal(3, old.m_screenHits.Count);
	}
}
