using System.Reflection;
using UnityEngine;

/// <summary>
/// Makes the objects of the game's scenes as the scenes hold them: the persistent managers of the
/// menu, the menu, the transition, and a chapter with its hero, camera, interface and one clue.
/// Used by the example and by the tests.
/// </summary>
public class ChapterRig
{
	public const string s_chapterScene = "02-Port";

	public ChapterManager m_chapter;
	public Puzzle[] m_puzzles;
	public GameObject m_hero;
	public PlayerPuzzle m_player;
	public UserControl m_control;
	public GroundChecker m_groundChecker;
	public FieldOfView m_feetDetector;
	public FieldOfView m_fieldOfView;
	public Collider m_ground;
	public Camera m_camera;
	public FollowPlayer m_follow;
	public UIManager m_ui;
	public UIInvestigationBook m_book;
	public UIDialog m_dialog;
	public UISpeakHimself m_monolog;
	public Clue m_clue;

	public static GameObject Make(string name, Transform parent = null)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent;
		return go;
	}

	public static T Make<T>(string name, Transform parent = null) where T : Component
	{
		return Make(name, parent).AddComponent<T>();
	}

	public static GameObject Inactive(string name, Transform parent = null)
	{
		GameObject go = Make(name, parent);
		go.SetActive(false);
		return go;
	}

	public static AudioClip Clip(string name)
	{
		return AudioClip.Create(name, 44100, 1, 44100, false);
	}

	/// <summary>
	/// Sets every sound of a sound bank as the inspector holds it: one clip a field, named after it.
	/// </summary>
	public static void FillClips(Component bank)
	{
		foreach (FieldInfo f in bank.GetType().GetFields())
		{
			if (f.FieldType == typeof(AudioClip)) f.SetValue(bank, Clip(f.Name));
			else if (f.FieldType == typeof(AudioClip[])) f.SetValue(bank, new[] { Clip(f.Name + "0"), Clip(f.Name + "1") });
		}
	}

	/// <summary>
	/// The managers of the menu scene; GameManager, LevelLoader and TextManager are kept across
	/// scenes by their own Awake.
	/// </summary>
	public static void MakeManagers(params string[] scenes)
	{
		Make<GameManager>("GameManager").m_scenes = scenes;
		Make<LevelLoader>("LevelLoader");
		Make<TextManager>("TextManager");
		MakeSounds();
		Make<Analytics>("Analytics");
	}

	/// <summary>
	/// The sounds manager that each scene playing sounds holds.
	/// </summary>
	public static void MakeSounds()
	{
		SoundsManager sounds = Make<SoundsManager>("SoundsManager");
		sounds.m_playerSounds = sounds.gameObject.AddComponent<PlayerSounds>();
		sounds.m_enviroSounds = sounds.gameObject.AddComponent<EnvironmentSounds>();
		FillClips(sounds.m_playerSounds);
		FillClips(sounds.m_enviroSounds);
	}

	public static void MakeMenu()
	{
		MakeManagers(s_chapterScene);
		Make<UIMenu>("Menu").m_continueButton = Inactive("Continue");
	}

	public static void MakeTransition()
	{
		Make<LoadingBar>("LoadingBar").m_loadingSprite = Make<UISprite>("Bar");
	}

	public static UISection MakeSection(string name, Transform parent)
	{
		UISection section = Make<UISection>(name, parent);
		section.m_previousButton = Inactive("Previous", section.transform);
		section.m_nextButton = Inactive("Next", section.transform);
		section.m_iconNew = Inactive("IconNew", section.transform);
		section.m_labelPage = Make<UILabel>("PageLabel", section.transform);
		section.m_pages = new GameObject[3];
		for (int i = 0; i < section.m_pages.Length; i++)
		{
			UIPage page = Make<UIPage>("Page" + i, section.transform);
			page.m_currentContent = -1;
			page.m_content = new GameObject[2];
			for (int j = 0; j < page.m_content.Length; j++)
			{
				page.m_content[j] = Inactive("Entry" + j, page.transform);
				Inactive("IconNew", page.m_content[j].transform);
			}
			section.m_pages[i] = page.gameObject;
		}
		return section;
	}

	/// <summary>
	/// The interface: fade, investigation book, dialog and monolog, the clue animation's panel.
	/// </summary>
	public static UIManager MakeInterface()
	{
		UIManager ui = Make<UIManager>("UIManager");
		Make<UICamera>("UICamera", ui.transform).gameObject.AddComponent<Camera>().orthographic = true;

		UIFade fade = Make<UIFade>("Fade", ui.transform);
		fade.gameObject.AddComponent<UISprite>().alpha = 0f;
		TweenAlpha fadeTween = fade.gameObject.AddComponent<TweenAlpha>();
		fadeTween.from = 0f;
		fadeTween.to = 1f;
		fadeTween.duration = 0.5f;
		fadeTween.enabled = false;
		ui.m_fading = fade;

		UIInvestigationBook book = Make<UIInvestigationBook>("Book", ui.transform);
		book.gameObject.AddComponent<UIPanel>();
		book.m_inventoryContent = Inactive("Content", book.transform);
		book.m_sectionCartel = MakeSection("Cartel", book.m_inventoryContent.transform);
		book.m_sectionLieux = MakeSection("Lieux", book.m_inventoryContent.transform);
		book.m_sectionIndices = MakeSection("Indices", book.m_inventoryContent.transform);
		book.m_sectionInfos = MakeSection("Infos", book.m_inventoryContent.transform);
		book.m_button = Inactive("BookButton", book.transform);
		book.m_newIcon = Inactive("NewIcon", book.m_button.transform);
		book.m_pauseButton = Make("PauseButton", book.transform);
		ui.m_book = book;

		UIDialog dialog = Make<UIDialog>("Dialog", ui.transform);
		dialog.gameObject.AddComponent<AudioSource>();
		GameObject panel = Inactive("DialogPanel", dialog.transform);
		dialog.m_player = MakeSpeaker("PlayerSpeaker", panel.transform);
		dialog.m_other = MakeSpeaker("OtherSpeaker", panel.transform);
		ui.m_dialog = dialog;

		UISpeakHimself monolog = Make<UISpeakHimself>("Monolog", ui.transform);
		monolog.gameObject.AddComponent<AudioSource>();
		monolog.m_bubble = Inactive("Bubble", monolog.transform);
		monolog.m_label = Make<UILabel>("Label", monolog.m_bubble.transform);
		ui.m_monolog = monolog;

		ui.m_panelClueAnim = Make("ClueAnimPanel", ui.transform);
		ui.m_trsIcon = Make("BookIcon", ui.transform).transform;
		ui.m_trsIcon.localPosition = new Vector3(500f, 300f, 0f);
		return ui;
	}

	private static GameObject MakeSpeaker(string name, Transform parent)
	{
		GameObject speaker = Make(name, parent);
		GameObject bubble = Inactive("Bubble", speaker.transform);
		Make<UILabel>("Label", bubble.transform);
		return speaker;
	}

	/// <summary>
	/// The clue animation that a picked clue plays in the interface: flash, then the picture.
	/// </summary>
	public static GameObject MakeClueAnimation()
	{
		return Host.MakePrefab(() =>
		{
			ClueAnim anim = Make<ClueAnim>("ClueAnim");
			anim.m_flash = Inactive("Flash", anim.transform);
			anim.m_picture = Inactive("Picture", anim.transform);
			anim.m_picture.AddComponent<UISprite>();
			anim.m_picture.AddComponent<TweenPosition>();
			anim.m_tweenAlpha = anim.m_picture.AddComponent<TweenAlpha>();
			anim.m_tweenAlpha.enabled = false;
			return anim.gameObject;
		});
	}

	/// <summary>
	/// The chapter hero with his animator, controls and detectors, standing at position.
	/// </summary>
	public void MakeHero(Vector3 position)
	{
		m_hero = Make("Hero");
		m_hero.tag = "Player";
		m_hero.transform.position = position;
		m_hero.AddComponent<Rigidbody>();
		CapsuleCollider capsule = m_hero.AddComponent<CapsuleCollider>();
		capsule.height = 1.85f;
		capsule.center = new Vector3(0f, 0.92f, 0f);
		Make<Animator>("Model", m_hero.transform);
		m_hero.AddComponent<EthanAnimator>();
		m_player = m_hero.AddComponent<PlayerPuzzle>();
		m_control = m_hero.AddComponent<UserControl>();
		m_groundChecker = Make<GroundChecker>("GroundChecker", m_hero.transform);
		m_feetDetector = Make<FieldOfView>("FeetDetector", m_hero.transform);
		m_fieldOfView = Make<FieldOfView>("FieldOfView", m_hero.transform);
		m_player.m_groundChecker = m_groundChecker;
		m_player.m_feetDetector = m_feetDetector;
		m_player.m_fieldOfView = m_fieldOfView;
		m_player.m_usableParent = Make("UsableParent", m_hero.transform).transform;

		Ground ground = Make<Ground>("Ground");
		ground.m_type = eGroundType.Street;
		m_ground = ground.gameObject.AddComponent<BoxCollider>();

		m_camera = Make<Camera>("Main Camera");
		m_camera.tag = "MainCamera";
		m_camera.transform.position = new Vector3(position.x, 2f, -10f);
		m_follow = m_camera.gameObject.AddComponent<FollowPlayer>();
		m_follow.m_cameraPoints = Make("CameraPath").transform;
		Make("Point0", m_follow.m_cameraPoints).transform.position = new Vector3(-50f, 2f, -10f);
		Make("Point1", m_follow.m_cameraPoints).transform.position = new Vector3(50f, 4f, -10f);
	}

	/// <summary>
	/// A chapter: its manager with the intro and two puzzles, the first of which is to pick one
	/// clue, the hero, the camera, the interface and the managers.
	/// </summary>
	public static ChapterRig MakeChapter()
	{
		ChapterRig rig = new ChapterRig();
		Host.MakeScene(() => rig.Build());
		rig.Land();
		return rig;
	}

	public void Build()
	{
		// The chapter manager wakes first: the book's Awake reads it.
		m_chapter = Make<ChapterManager>("ChapterManager");
		if (GameManager.s_instance == null) MakeManagers(s_chapterScene);
		else MakeSounds();
		m_ui = MakeInterface();
		m_book = m_ui.m_book;
		m_dialog = m_ui.m_dialog;
		m_monolog = m_ui.m_monolog;
		MakeHero(Vector3.zero);

		m_chapter.m_tracerName = "Port";
		m_chapter.m_introId = "PortIntro";
		m_chapter.m_startPoint = Make("StartPoint", m_chapter.transform).transform;
		m_chapter.m_intro = Inactive("Intro", m_ui.transform);
		m_chapter.m_intro.AddComponent<UISprite>();
		TweenAlpha intro = m_chapter.m_intro.AddComponent<TweenAlpha>();
		intro.from = 1f;
		intro.to = 0f;
		intro.duration = 2f;

		m_clue = Make<Clue>("Note");
		m_clue.transform.position = new Vector3(3f, 0f, 0f);
		m_clue.m_soundName = "Take";
		m_clue.m_commentary = "NoteComment";
		m_clue.m_pickAnimation = MakeClueAnimation();
		Inactive("IconNear", m_clue.transform);
		Inactive("IconFar", m_clue.transform);

		m_puzzles = new Puzzle[2];
		for (int i = 0; i < m_puzzles.Length; i++)
		{
			m_puzzles[i] = Make<Puzzle>("Puzzle" + i, m_chapter.transform);
			Part part = Make<Part>("Part", m_puzzles[i].transform);
			part.m_partItems = i == 0 ? new[] { m_clue.gameObject } : new GameObject[0];
			m_puzzles[i].m_parts = new[] { part };
		}
		m_chapter.m_puzzles = m_puzzles;
	}

	/// <summary>
	/// What the physics sends once the hero stands on the ground.
	/// </summary>
	public void Land()
	{
		m_groundChecker.SendMessage("OnTriggerEnter", m_ground);
	}
}
