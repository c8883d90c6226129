/*
 * Drives the chapter scene end to end through the test host. Load resets the host, gives saves a
 * new temporary data path, reinitialises GameState and registers two scene builders: an empty one
 * for 08-Transition and one for the chapter. It then loads the chapter, runs a frame, lands the
 * rig and runs one more frame. The chapter builder stores the newest ChapterRig in s_rig and
 * counts builds in s_loads, so a test sees a game-triggered reload as s_rig changing and s_loads
 * rising. Gestures are made with Host.SetPointer plus frames, and Host.RunSeconds advances time
 * before animator flags, positions, fades and saved GameState are checked.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class ChapterTests
{
	/// <summary>
	/// Set by the chapter builder on every build. After a reload it points at the new rig while a
	/// test's local variable still holds the old one, which is how the death tests detect the
	/// reload with Assert.Same and NotSame.
	/// </summary>
	private static ChapterRig s_rig;
	/// <summary>
	/// Counts chapter builds since the last Load. The first load makes it 1, so a value of 2 means
	/// exactly one reload.
	/// </summary>
	private static int s_loads;

	// The chapter scene loaded as the game loads it; more adds to the scene.
	private static ChapterRig Load(Action<ChapterRig> more = null)
	{
		// Each call uses a newly created temporary directory as the data path, so no two loads
		// share one.
		Host.Reset();
		Host.SetDataPath(Directory.CreateTempSubdirectory().FullName);
		// GameState holds static fields, so it is reinitialised on every load instead of depending
		// on which test ran before.
		GameState.Reinit();
		s_loads = 0;
		// The transition scene builds nothing, so loading it only changes the active scene name,
		// which the ArrivalZone test checks.
		Host.RegisterScene("08-Transition", () => { });
		// This builder runs again on every load of the chapter scene, including reloads the game
		// starts after a death. The more callback runs each time too, so objects a test adds exist
		// again in the rebuilt scene.
		Host.RegisterScene(ChapterRig.s_chapterScene, () =>
		{
			s_loads++;
			s_rig = new ChapterRig();
			s_rig.Build();
			if (more != null) more(s_rig);
		});
		// Land is called only after a frame has run on the loaded scene, and one more frame
		// follows before the test gets the rig.
		SceneManager.LoadScene(ChapterRig.s_chapterScene);
		Host.RunFrame();
		s_rig.Land();
		Host.RunFrame();
		return s_rig;
	}

	/// <summary>
	/// The BoxCollider is what tests hand to OnTriggerEnter. The tag (Climb, Crawl, Enemy,
	/// Destroyable, Block and so on) selects which reaction the hero's detectors are expected to
	/// pick.
	/// </summary>
	private static GameObject Thing(string name, string tag, Vector3 pos)
	{
		GameObject go = ChapterRig.Make(name);
		go.tag = tag;
		go.transform.position = pos;
		go.AddComponent<BoxCollider>();
		return go;
	}

	/// <summary>
	/// Places the door at the origin with local Euler angles (-90, 0, 180) and makes it the
	/// puzzle's m_bloking. With animated true it also gets an Animator, and the tests then expect
	/// the DoAnim flag to be set instead of a rotation.
	/// </summary>
	private static AnimatedDoor Door(Puzzle puzzle, bool animated)
	{
		GameObject go = Thing("Door", "Untagged", Vector3.zero);
		go.transform.localRotation = Quaternion.Euler(-90f, 0f, 180f);
		if (animated) go.AddComponent<Animator>();
		AnimatedDoor door = go.AddComponent<AnimatedDoor>();
		puzzle.m_bloking = door;
		return door;
	}

	/// <summary>
	/// Reads a bool parameter from the first Animator found under the hero.
	/// </summary>
	private static bool Anim(ChapterRig rig, string name) { return rig.m_hero.GetComponentInChildren<Animator>().GetBool(name); }

	/// <summary>
	/// Alpha of the UI fade sprite: tests read 0 before a fade-out begins and a positive value once
	/// it has.
	/// </summary>
	private static float Fade(ChapterRig rig) { return rig.m_ui.m_fading.GetComponent<UISprite>().alpha; }

	// Pointer gestures, dx pixels beside the hero's screen point.
	private static Vector3 Beside(ChapterRig rig, float dx) { return rig.m_camera.WorldToScreenPoint(rig.m_hero.transform.position) + new Vector3(dx, 0f, 0f); }

	/// <summary>
	/// Simulates one gesture over three frames: pointer down at `at`, held while moved by `move`,
	/// then released at the moved point. A zero move is a tap, and a 100-pixel move up, down or
	/// sideways is used as a swipe in the tests below.
	/// </summary>
	private static void Press(Vector3 at, Vector3 move)
	{
		Host.SetPointer(at, true);
		Host.RunFrame();
		Host.SetPointer(at + move, true);
		Host.RunFrame();
		Host.SetPointer(at + move, false);
		Host.RunFrame();
	}

	[Fact]
	public void NewGameStartsTheChapter()
	{
		// The start point is moved in the builder so the hero being placed there at load can be
		// told apart from staying at the origin.
		ChapterRig rig = Load(r => r.m_chapter.m_startPoint.position = new Vector3(4f, 1f, 0f));
		Assert.True(rig.m_chapter.m_intro.activeSelf);
		Assert.Equal(new Vector3(4f, 1f, 0f), rig.m_hero.transform.position);
		Assert.Equal(4f, rig.m_camera.transform.position.x, 1);
		AudioSource music = SoundsManager.s_instance.GetComponent<AudioSource>();
		Assert.True(music.isPlaying);
		Assert.Equal("m_puzzleMusic", music.clip.name);
		Assert.Contains("Port", Analytics.gua.m_screenHits);
		Assert.True(rig.m_book.m_sectionLieux.m_pages[0].GetComponent<UIPage>().m_content[0].activeSelf);
		Assert.False(rig.m_monolog.m_bubble.activeSelf);
		// The monolog bubble is absent at load but shown by 2.1 s. After HideMonolog and reversing
		// the intro fade it is gone 2.5 s later.
		Host.RunSeconds(2.1f);
		Assert.True(rig.m_monolog.m_bubble.activeSelf);
		rig.m_ui.HideMonolog();
		rig.m_chapter.m_intro.GetComponent<TweenAlpha>().PlayReverse();
		Host.RunSeconds(2.5f);
		Assert.False(rig.m_monolog.m_bubble.activeSelf);
	}

	[Fact]
	public void NextPuzzleOpensTheDoorAndActivatesTheNext()
	{
		AnimatedDoor door = null, animated = null;
		ChapterRig rig = Load(r =>
		{
			door = Door(r.m_puzzles[0], false);
			animated = Door(r.m_puzzles[1], true);
			// Puzzle 1 is given two parts, which is why s_currentParts is expected to be {false,
			// false} once it becomes the current puzzle.
			r.m_puzzles[1].m_parts = new[] { r.m_puzzles[1].m_parts[0], ChapterRig.Make<Part>("Part1", r.m_puzzles[1].transform) };
		});
		// Solving puzzle 0 turns its door, which has no Animator. After 1 s the local z angle is
		// expected at 77 with the collider off, and Reinit puts the angle back to the built 180.
		rig.m_chapter.NextPuzzle();
		Host.RunSeconds(1f);
		Assert.True(rig.m_puzzles[0].m_isSolved);
		Assert.Equal(77f, door.transform.localEulerAngles.z, 2);
		Assert.False(door.GetComponent<Collider>().enabled);
		door.Reinit();
		Assert.Equal(180f, door.transform.localEulerAngles.z, 2);
		Assert.Equal(new[] { false, false }, GameState.s_currentParts);
		// The animated door is expected to get DoAnim instead, and after this second NextPuzzle
		// every puzzle counts as solved.
		rig.m_chapter.NextPuzzle();
		Assert.True(animated.GetComponent<Animator>().GetBool("DoAnim"));
		Assert.False(animated.GetComponent<Collider>().enabled);
		Assert.True(rig.m_chapter.AllPuzzlesSolved());
	}

	[Fact]
	public void CheckpointSavesOnceAndReinitReturnsThere()
	{
		Checkpoint checkpoint = null;
		GameObject box = null;
		ChapterRig rig = Load(r =>
		{
			box = ChapterRig.Make("Box");
			Part part = ChapterRig.Make<Part>("Part1", r.m_puzzles[0].transform);
			part.m_partItems = new[] { box };
			r.m_puzzles[0].m_parts = new[] { r.m_puzzles[0].m_parts[0], part };
			checkpoint = ChapterRig.Make<Checkpoint>("Checkpoint");
			checkpoint.m_previousPuzzle = r.m_puzzles[0];
		});
		rig.m_player.SetPosition(new Vector3(2f, 0f, 0f));
		// The first save records which parts are done ({true, false}) and the hero position,
		// writes the save file, sets s_recovery and clears s_newChapter. The clue is expected to
		// be hidden afterwards.
		checkpoint.Save(rig.m_puzzles[0].m_parts[0]);
		Assert.False(rig.m_clue.gameObject.activeSelf);
		Assert.Equal(new[] { true, false }, GameState.s_currentParts);
		Assert.Equal(new Vector3(2f, 0f, 0f), GameState.s_characterPosition);
		Assert.True(StorageManager.FileExist());
		Assert.True(GameState.s_recovery);
		Assert.False(GameState.s_newChapter);
		rig.m_player.SetPosition(new Vector3(6f, 0f, 0f));
		// Saving the second part shows its box but leaves the stored position at (2, 0, 0) rather
		// than the hero's current (6, 0, 0).
		checkpoint.Save(rig.m_puzzles[0].m_parts[1]);
		Assert.True(box.activeSelf);
		Assert.Equal(new Vector3(2f, 0f, 0f), GameState.s_characterPosition);
		// TurnLeft before Reinit checks that the facing is restored as well, back to a y angle of
		// 0.
		rig.m_player.TurnLeft();
		rig.m_chapter.Reinit();
		Assert.Equal(new Vector3(2f, 0f, 0f), rig.m_hero.transform.position);
		Assert.Equal(0f, rig.m_hero.transform.eulerAngles.y, 3);
	}

	[Fact]
	public void PlayerDieReloadsTheChapterOnceAndAsphyxiaWaitsLonger()
	{
		ChapterRig rig = Load();
		rig.m_chapter.PlayerDie();
		Host.RunSeconds(0.5f);
		// A second call 0.5 s in must not schedule another reload; s_loads staying at 2, even 2 s
		// after the reload, checks this.
		rig.m_chapter.PlayerDie();
		Assert.True(Anim(rig, "Die"));
		Assert.False(rig.m_player.CanControl());
		// Times counted from the first PlayerDie: the fade is still 0 at 1.4 s and started by 1.6
		// s. The old rig is still current at 2.4 s and has been replaced by 2.6 s.
		Host.RunSeconds(0.9f);
		Assert.Equal(0f, Fade(rig));
		Host.RunSeconds(0.2f);
		Assert.True(Fade(rig) > 0f);
		Host.RunSeconds(0.8f);
		Assert.Same(rig, s_rig);
		Host.RunSeconds(0.2f);
		Assert.NotSame(rig, s_rig);
		Assert.Equal(2, s_loads);
		Host.RunSeconds(2f);
		Assert.Equal(2, s_loads);

		// The reloaded rig has to be landed by hand, as Load does, before asphyxia is tested on
		// it.
		rig = s_rig;
		rig.Land();
		Host.RunFrame();
		rig.m_chapter.PlayerAsphyxia();
		Assert.True(Anim(rig, "Asphyxia"));
		// Asphyxia holds the fade back longer: it is still 0 at 4.9 s and started by 5.1 s.
		Host.RunSeconds(4.9f);
		Assert.Equal(0f, Fade(rig));
		Host.RunSeconds(0.2f);
		Assert.True(Fade(rig) > 0f);
	}

	[Fact]
	public void ArrivalZoneEndsTheChapterOnce()
	{
		ArrivalZone zone = null;
		ChapterRig rig = Load(r => zone = ChapterRig.Make<ArrivalZone>("Arrival"));
		// Starting from index 0, the expected value of 1 afterwards shows the scene index advanced
		// by exactly one.
		GameManager.s_instance.m_currentScene = 0;
		rig.m_player.SetPosition(new Vector3(9f, 0f, 0f));
		// Called twice on purpose. A second end that also advanced the index would leave
		// m_currentScene at 2.
		zone.LauchEnd();
		zone.LauchEnd();
		Assert.False(rig.m_player.CanControl());
		Assert.True(StorageManager.FileExist());
		Assert.Equal(new Vector3(9f, 0f, 0f), GameState.s_characterPosition);
		// The fade is nearly full by 0.5 s while the chapter scene is still active, and
		// 08-Transition is active by 1.1 s with s_newChapter set.
		Host.RunSeconds(0.5f);
		Assert.True(Fade(rig) > 0.9f);
		Assert.Equal(ChapterRig.s_chapterScene, SceneManager.GetActiveScene().name);
		Host.RunSeconds(0.6f);
		Assert.Equal("08-Transition", SceneManager.GetActiveScene().name);
		Assert.Equal(1, GameManager.s_instance.m_currentScene);
		Assert.True(GameState.s_newChapter);
	}

	[Fact]
	public void ADeathAfterACheckpointResumesThere()
	{
		ChapterRig rig = Load(r =>
		{
			// Puzzle 1 gets two parts whose items start inactive, plus a crate and a checkpoint
			// under the chapter. The builder makes all of them again on the reload.
			Part[] parts = new Part[2];
			for (int i = 0; i < 2; i++)
			{
				parts[i] = ChapterRig.Make<Part>("Part" + i, r.m_puzzles[1].transform);
				parts[i].m_partItems = new[] { ChapterRig.Inactive("Item" + i) };
			}
			r.m_puzzles[1].m_parts = parts;
			Movable crate = ChapterRig.Make<Movable>("Crate", r.m_chapter.transform);
			ChapterRig.Inactive("IconNear", crate.transform);
			ChapterRig.Inactive("IconFar", crate.transform);
			ChapterRig.Make<Checkpoint>("Checkpoint", r.m_chapter.transform).m_previousPuzzle = r.m_puzzles[1];
		});
		// Puzzle 0 is solved and the crate and hero are moved before part 0 of puzzle 1 is saved.
		// After the death and the reload (2.6 s, as in the PlayerDie test), the new rig is
		// expected to show all of this restored.
		rig.m_chapter.NextPuzzle();
		rig.m_chapter.GetComponentInChildren<Movable>().transform.position = new Vector3(5f, 0f, 0f);
		rig.m_player.SetPosition(new Vector3(7f, 1f, 0f));
		rig.m_chapter.GetComponentInChildren<Checkpoint>().Save(rig.m_puzzles[1].m_parts[0]);
		rig.m_chapter.PlayerDie();
		Host.RunSeconds(2.6f);
		rig = s_rig;
		Assert.Equal(2, s_loads);
		Assert.True(rig.m_puzzles[0].m_isSolved);
		Assert.False(rig.m_clue.gameObject.activeSelf);
		Assert.False(rig.m_puzzles[1].m_parts[0].m_partItems[0].activeSelf);
		Assert.True(rig.m_puzzles[1].m_parts[1].m_partItems[0].activeSelf);
		Assert.Equal(new Vector3(5f, 0f, 0f), rig.m_chapter.GetComponentInChildren<Movable>().transform.position);
		Assert.Equal(new Vector3(7f, 1f, 0f), rig.m_hero.transform.position);
	}

	[Fact]
	public void TrapKillsTheHero()
	{
		Trap trap = null;
		ChapterRig rig = Load(r => trap = ChapterRig.Make<Trap>("Trap"));
		// OnTriggerEnter is sent by hand with the hero's collider. The hero is expected to play
		// Die and lose control, as after PlayerDie.
		trap.SendMessage("OnTriggerEnter", rig.m_hero.GetComponent<Collider>());
		Assert.True(Anim(rig, "Die"));
		Assert.False(rig.m_player.CanControl());
	}

	[Fact]
	public void TapsStepOrTurnAndALongPressWalks()
	{
		ChapterRig rig = Load();
		// A tap 100 px right of the hero steps right at velocity x 2 without turning. A tap on the
		// left turns the hero to a y angle of 180.
		Press(Beside(rig, 100f), Vector3.zero);
		Assert.Equal(2f, rig.m_hero.GetComponent<Rigidbody>().velocity.x);
		Assert.Equal(0f, rig.m_hero.transform.eulerAngles.y, 1);
		Press(Beside(rig, -100f), Vector3.zero);
		Assert.Equal(180f, rig.m_hero.transform.eulerAngles.y, 1);

		// A fresh load keeps the facing from the taps above from carrying over. Holding the
		// pointer for 0.5 s walks left at -2, with IsWalking set and the second AudioSource
		// playing the street step clip.
		rig = Load();
		Host.SetPointer(Beside(rig, -100f), true);
		Host.RunSeconds(0.5f);
		Assert.Equal(-2f, rig.m_hero.GetComponent<Rigidbody>().velocity.x);
		Assert.True(Anim(rig, "IsWalking"));
		AudioSource steps = SoundsManager.s_instance.GetComponents<AudioSource>()[1];
		Assert.True(steps.isPlaying);
		Assert.Equal("m_walkStreet", steps.clip.name);
	}

	[Fact]
	public void SwipeUpClimbsAtAClimbOrJumps()
	{
		ChapterRig rig = Load();
		// With nothing reported to the feet detector, an upward swipe jumps.
		Press(Beside(rig, 100f), new Vector3(0f, 100f, 0f));
		Assert.True(Anim(rig, "SimpleJump"));
		Assert.False(Anim(rig, "Climb"));

		rig = Load();
		// A Climb-tagged collider under the feet turns the same swipe into a climb. 1 s later the
		// hero is at (0.65, 0.75, 0) with its collider and gravity on again.
		rig.m_feetDetector.SendMessage("OnTriggerEnter", Thing("Ledge", "Climb", Vector3.zero).GetComponent<Collider>());
		Press(Beside(rig, 100f), new Vector3(0f, 100f, 0f));
		Assert.True(Anim(rig, "Climb"));
		Host.RunSeconds(1f);
		Assert.Equal(new Vector3(0.65f, 0.75f, 0f), rig.m_hero.transform.position);
		Assert.True(rig.m_hero.GetComponent<Collider>().enabled);
		Assert.True(rig.m_hero.GetComponent<Rigidbody>().useGravity);
	}

	[Fact]
	public void SwipeDownCrawlsThroughAZoneOrFails()
	{
		ChapterRig rig = Load();
		// Without a crawl zone under the feet, a downward swipe plays the failed crawl.
		Press(Beside(rig, 100f), new Vector3(0f, -100f, 0f));
		Assert.True(Anim(rig, "CrawlFail"));

		CrawlZone zone = null;
		rig = Load(r =>
		{
			// The zone runs from a left point at the origin to a right point at x 1, and the hero
			// is expected to end at or past x 1.
			zone = Thing("Duct", "Crawl", Vector3.zero).AddComponent<CrawlZone>();
			zone.m_leftPoint = ChapterRig.Make("Left").transform;
			zone.m_rightPoint = ChapterRig.Make("Right").transform;
			zone.m_rightPoint.position = new Vector3(1f, 0f, 0f);
		});
		rig.m_feetDetector.SendMessage("OnTriggerEnter", zone.GetComponent<Collider>());
		Press(Beside(rig, 100f), new Vector3(0f, -100f, 0f));
		Assert.True(Anim(rig, "IsCrawling"));
		// At 0.6 s control is off and the capsule is shortened to 0.66. By 1.5 s the hero is past
		// x 1, crawling has stopped and the height is back to 1.85, but control only returns by 2
		// s.
		Host.RunSeconds(0.6f);
		Assert.False(rig.m_player.CanControl());
		Assert.Equal(0.66f, rig.m_hero.GetComponent<CapsuleCollider>().height);
		Host.RunSeconds(0.9f);
		Assert.True(rig.m_hero.transform.position.x >= 1f);
		Assert.False(Anim(rig, "IsCrawling"));
		Assert.Equal(1.85f, rig.m_hero.GetComponent<CapsuleCollider>().height);
		Assert.False(rig.m_player.CanControl());
		Host.RunSeconds(0.5f);
		Assert.True(rig.m_player.CanControl());
	}

	[Fact]
	public void SideSwipeKicks()
	{
		ChapterRig rig = Load();
		GameObject enemy = Thing("Guard", "Enemy", new Vector3(1f, 0f, 0f));
		// The effect prefab makes an object named Blood, so its clone appearing 0.3 s after the
		// kick shows the hit landed.
		enemy.AddComponent<Enemy>().m_effectPrefab = Host.MakePrefab(() => ChapterRig.Make("Blood"));
		rig.m_fieldOfView.SendMessage("OnTriggerEnter", enemy.GetComponent<Collider>());
		Press(Beside(rig, 100f), new Vector3(100f, 0f, 0f));
		Assert.True(Anim(rig, "Kick"));
		Host.RunSeconds(0.3f);
		Assert.NotNull(GameObject.Find("Blood(Clone)"));

		rig = Load();
		// A Destroyable in the field of view is expected to get DoAnim and lose its collider when
		// kicked.
		GameObject crate = Thing("Crate", "Destroyable", new Vector3(1f, 0f, 0f));
		crate.AddComponent<Animator>();
		crate.AddComponent<Destroyable>();
		rig.m_fieldOfView.SendMessage("OnTriggerEnter", crate.GetComponent<Collider>());
		Press(Beside(rig, 100f), new Vector3(100f, 0f, 0f));
		Host.RunSeconds(0.3f);
		Assert.True(crate.GetComponent<Animator>().GetBool("DoAnim"));
		Assert.False(crate.GetComponent<Collider>().enabled);

		// With an Interactive, Climb or Block object under the feet, a side swipe is expected to
		// give KickFailed rather than Kick. Each tag gets a fresh load.
		foreach (string tag in new[] { "Interactive", "Climb", "Block" })
		{
			rig = Load();
			rig.m_feetDetector.SendMessage("OnTriggerEnter", Thing("Under", tag, Vector3.zero).GetComponent<Collider>());
			Press(Beside(rig, 100f), new Vector3(100f, 0f, 0f));
			Host.RunSeconds(0.3f);
			Assert.True(Anim(rig, "KickFailed"));
			Assert.False(Anim(rig, "Kick"));
		}
	}

	[Fact]
	public void ActiveControlTurnsGesturesOffAndOn()
	{
		ChapterRig rig = Load();
		// With control off, neither the up swipe nor the left tap has any effect. Turning control
		// on again lets the left tap turn the hero to 180.
		rig.m_chapter.ActiveControl(false);
		Press(Beside(rig, 100f), new Vector3(0f, 100f, 0f));
		Press(Beside(rig, -100f), Vector3.zero);
		Assert.False(Anim(rig, "SimpleJump"));
		Assert.Equal(0f, rig.m_hero.transform.eulerAngles.y, 1);
		rig.m_chapter.ActiveControl(true);
		Press(Beside(rig, -100f), Vector3.zero);
		Assert.Equal(180f, rig.m_hero.transform.eulerAngles.y, 1);
	}

	[Fact]
	public void CameraFollowsThePathAndCameraZonesSwitchIt()
	{
		CameraZone zone = null;
		ChapterRig rig = Load(r =>
		{
			// The camera starts at (0, 2, -6). The zone's waypoint path runs at height 20 from x
			// -50 to x 50.
			r.m_camera.transform.position = new Vector3(0f, 2f, -6f);
			zone = ChapterRig.Make<CameraZone>("Zone");
			zone.m_waypoints = ChapterRig.Make("HighPath").transform;
			ChapterRig.Make("P0", zone.m_waypoints).transform.position = new Vector3(-50f, 20f, -6f);
			ChapterRig.Make("P1", zone.m_waypoints).transform.position = new Vector3(50f, 20f, -6f);
		});
		rig.m_player.SetPosition(new Vector3(10f, 0f, 0f));
		// After 3 s the camera is expected at the hero's x of 10, a height of 3.2 and an unchanged
		// z.
		Host.RunSeconds(3f);
		Assert.Equal(10f, rig.m_camera.transform.position.x, 1);
		Assert.Equal(3.2f, rig.m_camera.transform.position.y, 1);
		Assert.Equal(-6f, rig.m_camera.transform.position.z);

		rig.m_player.SetPosition(new Vector3(13f, 0f, 0f));
		// Entering the zone leaves x unchanged within the same call, and the switch to height 20
		// shows only after the next frame.
		zone.SendMessage("OnTriggerEnter", rig.m_hero.GetComponent<Collider>());
		Assert.Equal(10f, rig.m_camera.transform.position.x, 1);
		Host.RunFrame();
		Assert.Equal(20f, rig.m_camera.transform.position.y, 1);

		rig.m_player.SetPosition(new Vector3(40f, 0f, 0f));
		// Entering again with the hero at x 40 is expected to put the camera at x 40 before any
		// frame runs.
		zone.SendMessage("OnTriggerEnter", rig.m_hero.GetComponent<Collider>());
		Assert.Equal(40f, rig.m_camera.transform.position.x, 1);
	}
}
