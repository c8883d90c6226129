/*
 * Exercises the runner scene end to end in a simulated host. Load resets the host, gives it a new
 * temporary data directory, registers Build as the scene's builder and loads the scene, so every
 * test starts from a freshly built hero, ground, camera, panels and manager held in the static
 * fields. Tests then advance time with Host.RunFrame and RunSeconds and deliver trigger and
 * collision messages by hand in place of physics. They check results through animator flags,
 * rigidbody velocity, the sound channels and counts of spawned clones. Failures that reload the
 * scene are checked with AssertReloadAfter1_6s, which also lands the new hero.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class RunnerTests
{
	/// <summary>
	/// Name under which Build is registered and which Load loads; the same string is handed to
	/// MakeManagers.
	/// </summary>
	private const string Scene = "05-Runner";
	/// <summary>
	/// Build reassigns these statics each time the scene is built, so after a reload they point at
	/// the new objects; AssertReloadAfter1_6s relies on this to tell the old manager from the new
	/// one.
	/// </summary>
	private static RunnerManager s_manager;
	private static PlayerRunner s_player;
	private static Collider s_hero;
	private static Collider s_ground;

	/// <summary>
	/// The standing capsule height of 1.85 is the value the slide test expects to return after
	/// sliding. The start at x=2 and the checkpoint at x=40 are where the first test expects the
	/// hero on a fresh start and after a recovery.
	/// </summary>
	private static void Build()
	{
		ChapterRig.MakeManagers(Scene);
		ChapterRig.MakeInterface();
		GameObject hero = ChapterRig.Make("Hero");
		hero.tag = "Player";
		hero.AddComponent<Rigidbody>();
		CapsuleCollider capsule = hero.AddComponent<CapsuleCollider>();
		capsule.height = 1.85f;
		s_hero = capsule;
		ChapterRig.Make<Animator>("Model", hero.transform);
		hero.AddComponent<RunnerAnimator>();
		s_player = hero.AddComponent<PlayerRunner>();
		hero.AddComponent<RunnerControl>();
		s_player.m_groundChecker = ChapterRig.Make<GroundChecker>("GroundChecker", hero.transform);
		s_player.m_feetDetector = ChapterRig.Make<FieldOfView>("FeetDetector", hero.transform);
		s_player.m_fieldOfView = ChapterRig.Make<FieldOfView>("FieldOfView", hero.transform);
		// The shot test expects this object to become active once PlayerKilled runs.
		s_player.m_killingShot = ChapterRig.Inactive("KillingShot", hero.transform);
		Ground ground = ChapterRig.Make<Ground>("Ground");
		ground.m_type = eGroundType.Street;
		s_ground = ground.gameObject.AddComponent<BoxCollider>();
		Camera camera = ChapterRig.Make<Camera>("Main Camera");
		camera.tag = "MainCamera";
		camera.transform.position = new Vector3(0f, 2f, -10f);
		camera.gameObject.AddComponent<FollowPlayer>();
		ChapterRig.Make<ParticlesManager>("Particles").m_dustPrefab = Prefab("Dust");
		s_manager = ChapterRig.Make<RunnerManager>("RunnerManager");
		s_manager.m_tracerName = "Runner";
		s_manager.m_panelStart = ChapterRig.Inactive("PanelStart");
		s_manager.m_panelRecovery = ChapterRig.Inactive("PanelRecovery");
		s_manager.m_panelEnd = ChapterRig.Inactive("PanelEnd");
		s_manager.m_startPosition = ChapterRig.Make("Start").transform;
		s_manager.m_startPosition.position = new Vector3(2f, 0f, 0f);
		s_manager.m_checkPointPosition = ChapterRig.Make("CheckPoint").transform;
		s_manager.m_checkPointPosition.position = new Vector3(40f, 0f, 0f);
	}

	/// <summary>
	/// The host is reset and given a data path before GameState.Reinit and the load, so each test
	/// saves into its own new directory. Intro playback is switched off first. With fromChapter
	/// set, the chapter is told its intro leads to the runner, the case in which the start panel is
	/// expected. One frame runs, then Land.
	/// </summary>
	private static void Load(bool fromChapter = false)
	{
		Host.Reset();
		Host.SetDataPath(Directory.CreateTempSubdirectory().FullName);
		GameState.Reinit();
		RunnerManager.s_playIntro = false;
		Host.RegisterScene(Scene, Build);
		if (fromChapter) ChapterRig.MakeChapter().m_chapter.SetIntroToRunner();
		SceneManager.LoadScene(Scene);
		Host.RunFrame();
		Land();
	}

	// The scene is loaded: the physics sets the hero on the ground, then the first frame runs.
	private static void Land()
	{
		s_player.m_groundChecker.SendMessage("OnTriggerEnter", s_ground);
		Host.RunFrame();
	}

	private static GameObject Prefab(string name)
	{
		return Host.MakePrefab(() => ChapterRig.Make(name));
	}

	/// <summary>
	/// Instantiated copies carry Unity's "(Clone)" suffix, so Count("Effect") counts only objects
	/// named "Effect(Clone)" and never the prefab object itself.
	/// </summary>
	private static int Count(string name)
	{
		return Object.FindObjectsOfType<Transform>().Count(t => t.name == name + "(Clone)");
	}

	// 0 music, 1 steps, 2 player, 3 interaction: the clip playing on that channel.
	private static string Sound(int channel)
	{
		AudioSource source = SoundsManager.s_instance.GetComponents<AudioSource>()[channel];
		return source.isPlaying ? source.clip.name : null;
	}

	private static Animator Anim { get { return s_player.GetComponentInChildren<Animator>(); } }
	private static Rigidbody Body { get { return s_player.GetComponent<Rigidbody>(); } }

	/// <summary>
	/// Press, drag by (x, y) and release each take their own frame, so input handling sees three
	/// separate states from the fixed point (640, 360). The tests use positive y for up and
	/// positive x for right.
	/// </summary>
	private static void Swipe(float x, float y)
	{
		Vector3 from = new Vector3(640f, 360f, 0f);
		Host.SetPointer(from, true);
		Host.RunFrame();
		Host.SetPointer(from + new Vector3(x, y, 0f), true);
		Host.RunFrame();
		Host.SetPointer(from + new Vector3(x, y, 0f), false);
		Host.RunFrame();
	}

	// A failure reloads the scene 1.6 s later: the old manager is gone and a new one stands.
	private static void AssertReloadAfter1_6s()
	{
		// Unity's bool conversion of a destroyed Object is false, so the manager must still exist
		// at 1.55 s and be gone at 1.65 s, with s_manager rewritten by Build.
		RunnerManager old = s_manager;
		Host.RunSeconds(1.55f);
		Assert.True(old);
		Host.RunSeconds(0.1f);
		Assert.False(old);
		Assert.True(s_manager);
		Land();
	}

	/// <summary>
	/// From a chapter, the hero waits stopped and at rest at x=2 on the start panel. After
	/// StartRunner he runs at 5 on x with street steps while the camera follows. After the file is
	/// removed, a second SaveProgression writes nothing. Rejouer then reloads into recovery at
	/// x=40, already running.
	/// </summary>
	[Fact]
	public void StartPlaysTheIntroOnceAfterTheChapterThenRecoversAtTheCheckpoint()
	{
		Load(true);
		Assert.Equal("m_runnerMusic", Sound(0));
		Assert.Contains("Runner", Analytics.gua.m_screenHits);
		Assert.Equal(new Vector3(2f, 0f, 0f), s_player.transform.position);
		Assert.True(s_manager.m_panelStart.activeSelf);
		Assert.False(s_manager.m_panelRecovery.activeSelf);
		Assert.True(Anim.GetBool("IsStopped"));
		Host.RunFrames(5);
		Assert.Equal(Vector3.zero, Body.velocity);

		s_manager.StartRunner();
		Host.RunFrame();
		Assert.False(Anim.GetBool("IsStopped"));
		Assert.Equal(5f, Body.velocity.x);
		Assert.Equal("m_runStreet", Sound(1));
		Host.RunFrames(5);
		Assert.True(Camera.main.transform.position.x > 0.5f);

		s_manager.SaveProgression();
		Assert.True(StorageManager.FileExist());
		StorageManager.RemoveFile();
		s_manager.SaveProgression();
		Assert.False(StorageManager.FileExist());

		s_manager.Rejouer();
		AssertReloadAfter1_6s();
		Assert.Equal(new Vector3(40f, 0f, 0f), s_player.transform.position);
		Assert.True(s_manager.m_panelRecovery.activeSelf);
		Assert.False(s_manager.m_panelStart.activeSelf);
		Assert.Equal(5f, Body.velocity.x);
	}

	/// <summary>
	/// Without a chapter the scene opens in recovery. A swipe up keeps the run speed of 5 on x and
	/// adds 6 on y, and the landing sound plays within 0.7 s. With a Climb-tagged collider at the
	/// feet the jump starts with zero x, and x is back to 1.75 after 0.2 s.
	/// </summary>
	[Fact]
	public void SwipeUpJumpsAndHighJumpsFromAClimb()
	{
		Load();
		Assert.True(s_manager.m_panelRecovery.activeSelf);
		Swipe(0f, 100f);
		Assert.Equal(new Vector3(5f, 6f, 0f), Body.velocity);
		Assert.StartsWith("m_jumpSounds", Sound(2));
		Host.RunSeconds(0.7f);
		Assert.Equal("m_landStreet", Sound(2));
		Assert.True(s_player.CanControl());

		Collider climb = ChapterRig.Make<BoxCollider>("Crate");
		climb.tag = "Climb";
		s_player.m_feetDetector.SendMessage("OnTriggerEnter", climb);
		Swipe(0f, 100f);
		Assert.Equal(new Vector3(0f, 6f, 0f), Body.velocity);
		Host.RunSeconds(0.2f);
		Assert.Equal(1.75f, Body.velocity.x, 3);
	}

	/// <summary>
	/// The kick spawns one effect on the enemy seen by the field of view, and a later Die adds
	/// none. The slide shortens the capsule to 0.66 until some point between 0.9 s and 1.0 s after
	/// the swipe, then restores 1.85.
	/// </summary>
	[Fact]
	public void SwipeRightKicksTheEnemyInViewAndSwipeDownSlides()
	{
		Load();
		Enemy enemy = ChapterRig.Make<Enemy>("Bandit");
		enemy.tag = "Enemy";
		enemy.m_effectPrefab = Prefab("Effect");
		s_player.m_fieldOfView.SendMessage("OnTriggerEnter", enemy.gameObject.AddComponent<BoxCollider>());
		Swipe(100f, 0f);
		Host.RunSeconds(1f);
		Assert.Equal(1, Count("Effect"));
		enemy.Die();
		Assert.Equal(1, Count("Effect"));

		CapsuleCollider capsule = (CapsuleCollider)s_hero;
		Swipe(0f, -100f);
		Host.RunSeconds(0.25f);
		Assert.Equal(0.66f, capsule.height);
		Assert.Equal("m_slide", Sound(2));
		Host.RunSeconds(0.65f);
		Assert.Equal(0.66f, capsule.height);
		Host.RunSeconds(0.1f);
		Assert.Equal(1.85f, capsule.height);
		Assert.Equal(4, Count("Dust"));
	}

	/// <summary>
	/// Each non-deadly trap is triggered twice: the one-time trap yields one effect and the other
	/// yields two, for 3, and control is kept. A Pit with default fields kills, and a hole drops
	/// the hero at (0.2, -1) with the steps silenced. Each kill reloads the scene.
	/// </summary>
	[Fact]
	public void TrapsKillOrDropTheHeroAndAShotKillsHimEachReloadingTheScene()
	{
		Load();
		foreach (bool oneTime in new[] { true, false })
		{
			Trap trap = ChapterRig.Make<Trap>("Spikes");
			trap.m_deadly = false;
			trap.m_oneTime = oneTime;
			trap.m_effect = Prefab("Effect");
			trap.SendMessage("OnTriggerEnter", s_hero);
			trap.SendMessage("OnTriggerEnter", s_hero);
		}
		Assert.Equal(3, Count("Effect"));
		Assert.True(s_player.CanControl());

		ChapterRig.Make<Trap>("Pit").SendMessage("OnTriggerEnter", s_hero);
		Assert.Equal("m_dieSnake", Sound(2));
		Assert.False(s_player.CanControl());
		AssertReloadAfter1_6s();

		Trap hole = ChapterRig.Make<Trap>("Hole");
		hole.m_hole = true;
		hole.SendMessage("OnTriggerEnter", s_hero);
		Assert.Equal(0.2f, Body.velocity.x, 4);
		Assert.Equal(-1f, Body.velocity.y, 4);
		Assert.Null(Sound(1));
		AssertReloadAfter1_6s();

		s_manager.PlayerKilled();
		Assert.True(s_player.m_killingShot.activeSelf);
		Assert.Equal("m_shot", Sound(3));
		Assert.Equal("m_damages", Sound(2));
		AssertReloadAfter1_6s();
	}

	/// <summary>
	/// Calling EndRunner again after 1 s does not restart the delay. The panel appears between 1.45
	/// s and 1.55 s after the first call and, once closed, stays closed.
	/// </summary>
	[Fact]
	public void EndRunnerStopsTheRunAndShowsTheEndPanelOnce()
	{
		Load();
		s_manager.EndRunner();
		Host.RunSeconds(1f);
		s_manager.EndRunner();
		Assert.True(Anim.GetBool("IsStopped"));
		Host.RunSeconds(0.45f);
		Assert.False(s_manager.m_panelEnd.activeSelf);
		Host.RunSeconds(0.1f);
		Assert.True(s_manager.m_panelEnd.activeSelf);
		s_manager.m_panelEnd.SetActive(false);
		Host.RunSeconds(1.5f);
		Assert.False(s_manager.m_panelEnd.activeSelf);
	}

	/// <summary>
	/// Starting at x=10 with speed 3, the barrel is near 7 after 1 s. Hitting the hero stops both
	/// its loop sound and its motion. A barrel with default fields is destroyed between 6.9 s and
	/// 7.1 s.
	/// </summary>
	[Fact]
	public void BarrelRollsLeftKillsTheHeroItHitsAndGoesAfter7s()
	{
		Load();
		Barrel barrel = ChapterRig.Make<Barrel>("Barrel");
		barrel.m_speed = 3f;
		barrel.transform.position = new Vector3(10f, 0f, 0f);
		AudioSource rolling = barrel.gameObject.AddComponent<AudioSource>();
		rolling.clip = ChapterRig.Clip("Roll");
		rolling.loop = true;
		rolling.Play();
		Host.RunSeconds(1f);
		Assert.Equal(7f, barrel.transform.position.x, 1);
		barrel.SendMessage("OnCollisionEnter", new Collision { collider = s_hero });
		Assert.Equal("m_dieBarrel", Sound(2));
		Assert.False(rolling.isPlaying);
		float x = barrel.transform.position.x;
		Host.RunSeconds(0.5f);
		Assert.Equal(x, barrel.transform.position.x);

		Load();
		barrel = ChapterRig.Make<Barrel>("Barrel");
		Host.RunSeconds(6.9f);
		Assert.True(barrel);
		Host.RunSeconds(0.2f);
		Assert.False(barrel);
	}

	/// <summary>
	/// The cobra gets its own AudioSource and a child Animator, both of which the cobra test reads.
	/// </summary>
	private static Cobra MakeCobra(float x)
	{
		Cobra cobra = ChapterRig.Make<Cobra>("Cobra");
		cobra.transform.position = new Vector3(x, 0f, 0f);
		cobra.m_effectPrefab = Prefab("Effect");
		cobra.gameObject.AddComponent<AudioSource>();
		ChapterRig.Make<Animator>("Model", cobra.transform);
		return cobra;
	}

	/// <summary>
	/// The warning turns on only once the hero is moved to 2.5 units away. After a kick,
	/// DetectPlayer kills the cobra, muting its source. Repeating DetectPlayer and Die adds no
	/// second effect until Reinit. A cobra that is not kicked bites and removes control.
	/// </summary>
	[Fact]
	public void CobraWarnsNearAndBitesUnlessTheRunnerKicks()
	{
		Load();
		Cobra cobra = MakeCobra(10f);
		Animator anim = cobra.GetComponentInChildren<Animator>();
		Host.RunFrame();
		Assert.False(anim.GetBool("Warning"));
		s_player.transform.position = new Vector3(7.5f, 0f, 0f);
		Host.RunFrame();
		Assert.True(anim.GetBool("Warning"));

		Swipe(100f, 0f);
		cobra.DetectPlayer();
		Assert.Equal(0f, cobra.GetComponent<AudioSource>().volume);
		Assert.Equal("m_cobraDie", Sound(3));
		cobra.DetectPlayer();
		cobra.Die();
		Assert.Equal(1, Count("Effect"));
		Assert.Null(Sound(2));
		cobra.Reinit();
		cobra.DetectPlayer();
		Assert.Equal(2, Count("Effect"));

		Cobra biter = MakeCobra(8f);
		Host.RunSeconds(1f);
		biter.DetectPlayer();
		Assert.Equal("m_cobraAttack", Sound(3));
		Assert.Equal("m_dieSnake", Sound(2));
		Assert.False(s_player.CanControl());
	}

	/// <summary>
	/// Only a chapter rig is built here, and the bite still takes control from that rig's player.
	/// </summary>
	[Fact]
	public void CobraBiteInAChapterKillsThroughTheChapterManager()
	{
		Host.Reset();
		GameState.Reinit();
		ChapterRig rig = ChapterRig.MakeChapter();
		Cobra cobra = MakeCobra(1f);
		Host.RunFrame();
		cobra.DetectPlayer();
		Assert.Equal("m_cobraAttack", Sound(3));
		Assert.False(rig.m_player.CanControl());
	}

	/// <summary>
	/// With waypoints A at x=2 and B, the snake faces +x and -x in turn every second and keeps its
	/// x within about 0.1 of the range from 0 to 2.
	/// </summary>
	[Fact]
	public void SnakeWalksItsWaypointsInALoop()
	{
		Host.Reset();
		Snake snake = ChapterRig.Make<Snake>("Snake");
		snake.m_path = new[] { ChapterRig.Make("A").transform, ChapterRig.Make("B").transform };
		snake.m_path[0].position = new Vector3(2f, 0f, 0f);
		foreach (float dir in new[] { 1f, -1f, 1f, -1f })
		{
			Host.RunSeconds(0.5f);
			Assert.Equal(dir, snake.transform.forward.x, 3);
			Host.RunSeconds(0.5f);
			Assert.InRange(snake.transform.position.x, -0.1f, 2.1f);
		}
	}

	/// <summary>
	/// A second EnemySpawn while one enemy lives adds none. The enemy appears at the spawner and is
	/// gone between 4.9 s and 5.1 s. A later spawn's trigger on the hero plays the barrel death
	/// sound.
	/// </summary>
	[Fact]
	public void SpawnerHoldsOneEnemyWiredToDetectThePlayer()
	{
		Load();
		EnemySpawner spawner = ChapterRig.Make<EnemySpawner>("Spawner");
		spawner.transform.position = new Vector3(20f, 0f, 0f);
		spawner.m_enemyPrefab = Host.MakePrefab(() =>
		{
			Voracy voracy = ChapterRig.Make<Voracy>("Voracy");
			voracy.gameObject.AddComponent<TriggerHandler>().m_allowedTags = new[] { "Player" };
			return voracy.gameObject;
		});
		spawner.EnemySpawn();
		spawner.EnemySpawn();
		Voracy first = Object.FindObjectOfType<Voracy>();
		Assert.Single(Object.FindObjectsOfType<Voracy>());
		Assert.Equal(new Vector3(20f, 0f, 0f), first.transform.position);
		Host.RunSeconds(4.9f);
		Assert.True(first);
		Host.RunSeconds(0.2f);
		Assert.False(first);
		spawner.EnemySpawn();
		Object.FindObjectOfType<Voracy>().SendMessage("OnTriggerEnter", s_hero);
		Assert.Equal("m_dieBarrel", Sound(2));
	}
}
