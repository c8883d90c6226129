/*
 * Tests the chapter's dialog bubbles, monologs, investigation book and tutorial hints on a chapter
 * built by ChapterRig and run on simulated time. Chapter builds the standard chapter, adds test
 * objects in a second scene pass and runs two frames before the test acts. Entry, New and Text
 * read page entries, their "new" markers and bubble labels. Timed behaviour is checked by running
 * to just before and just after the moment it is expected.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using R = ChapterRig;

public class DialogBookTests
{
	/// <summary>
	/// The monolog shows the "Note" clue text with its two sentences joined by a space, where the
	/// text lookup returns them split by a line break.
	/// </summary>
	private const string Note = "Une note déchirée. Elle parle d'un bateau.";

	/// <summary>
	/// Test objects are added in a separate scene pass after the chapter exists, so the callback
	/// can reference rig members. The two frames let every object get its first updates before the
	/// test starts.
	/// </summary>
	private static R Chapter(Action<R> add = null)
	{
		Host.Reset();
		Host.SetDataPath(Directory.CreateTempSubdirectory().FullName);
		R rig = R.MakeChapter();
		if (add != null) Host.MakeScene(() => add(rig));
		Host.RunFrames(2);
		return rig;
	}

	/// <summary>
	/// Interactive objects get two inactive children, IconNear and IconFar, as their first two
	/// children; the mechanism tests read them back by child index.
	/// </summary>
	private static T Icons<T>(string name) where T : Component
	{
		T c = R.Make<T>(name);
		R.Inactive("IconNear", c.transform);
		R.Inactive("IconFar", c.transform);
		return c;
	}

	/// <summary>
	/// The collider's object is tagged with its own name, so it can be passed to trigger callbacks
	/// that react to tags.
	/// </summary>
	private static Collider Tagged(string tag)
	{
		Collider c = R.Make<BoxCollider>(tag);
		c.tag = tag;
		return c;
	}

	/// <summary>
	/// Returns the entry-th content object on the page-th page of a section; both indices start at
	/// zero.
	/// </summary>
	private static GameObject Entry(UISection s, int page, int entry) { return s.m_pages[page].GetComponent<UIPage>().m_content[entry]; }

	/// <summary>
	/// True when the entry's IconNew child is active; an entry without that child makes this throw.
	/// </summary>
	private static bool New(GameObject entry) { return entry.transform.Find("IconNew").gameObject.activeSelf; }

	private static string Text(GameObject speaker) { return speaker.GetComponentInChildren<UILabel>().text; }

	[Fact]
	public void DialogPlaysItsLinesInTheBubblesAndEndsThroughItsLauncher()
	{
		GameState.Reinit();
		DialogLauncher l = null;
		GameObject on = null, off = null;
		Transform end = null;
		R rig = Chapter(r =>
		{
			l = Icons<DialogLauncher>("Captain");
			l.gameObject.AddComponent<Animator>();
			l.gameObject.AddComponent<PNJ>();
			l.m_dialogID = "Captain";
			l.m_firstMeeting = true;
			l.m_endPosition = end = R.Make("End").transform;
			end.position = new Vector3(8f, 0f, 0f);
			on = R.Inactive("On");
			off = R.Make("Off");
			l.m_toActive = new[] { on };
			l.m_toDesactive = new[] { off };
		});
		UIDialog d = rig.m_dialog;
		Animator anim = l.GetComponent<Animator>();
		AudioSource voice = d.GetComponent<AudioSource>();
		GameObject panel = d.transform.GetChild(0).gameObject;
		// At 2.5 s the chapter's monolog bubble is showing, so the test can check that starting a
		// dialog hides it.
		Host.RunSeconds(2.5f);
		Assert.True(rig.m_monolog.m_bubble.activeSelf);

		l.LaunchDialog();
		Assert.False(rig.m_monolog.m_bubble.activeSelf);
		Assert.False(rig.m_player.CanControl());
		// The dialog starts behind a fade: at 0.9 s the screen is fully covered and the panel is
		// still hidden, and by 1.1 s the panel shows the first line.
		Host.RunSeconds(0.9f);
		Assert.False(panel.activeSelf);
		Assert.Equal(1f, rig.m_ui.m_fading.GetComponent<UISprite>().alpha);
		Host.RunSeconds(0.2f);
		Assert.True(panel.activeSelf);
		Assert.Equal("Qui êtes-vous ?", Text(d.m_other));
		// While the other character speaks, its animator's IsSpeaking is true and the player
		// bubble is hidden. The voice clip name is the dialog ID plus the line index.
		Assert.True(anim.GetBool("IsSpeaking") && !d.m_player.activeSelf);
		Assert.Equal("Captain_0", voice.clip.name);
		Assert.False(anim.GetBool("Talk"));
		// The first line's Timer is 1 s, and Talk is set only after that delay.
		Host.RunSeconds(1f);
		Assert.True(anim.GetBool("Talk"));

		// Each NextLine moves on one line; a player line hides the other bubble and clears
		// IsSpeaking.
		d.NextLine();
		Assert.Equal("Je cherche l'expédition.", Text(d.m_player));
		Assert.False(d.m_other.activeSelf || anim.GetBool("IsSpeaking"));
		Assert.Equal("Captain_1", voice.clip.name);
		d.NextLine();
		Assert.True(d.m_other.activeSelf);
		Assert.Equal("Captain_2", voice.clip.name);
		// After the last line both bubbles close and IsSpeaking is cleared.
		d.NextLine();
		Assert.False(d.m_other.activeSelf || d.m_player.activeSelf || anim.GetBool("IsSpeaking"));
		// About a second after the end, the panel is gone, the launcher's objects are switched,
		// the character is moved to m_endPosition, the first cartel entry is added with the book's
		// new icon, and control returns.
		Host.RunSeconds(1.1f);
		Assert.False(panel.activeSelf);
		Assert.True(on.activeSelf && !off.activeSelf);
		Assert.Equal(end.position, l.transform.position);
		Assert.True(Entry(rig.m_book.m_sectionCartel, 0, 0).activeSelf);
		Assert.True(rig.m_book.m_newIcon.activeSelf);
		Assert.True(rig.m_player.CanControl());

		// An empty dialog shows no line and ends at once: a second cartel entry.
		UIManager.s_instance.LaunchDialog("Silence", l);
		// The empty "Silence" dialog still goes through the same ending, which adds the second
		// cartel entry.
		Host.RunSeconds(1.1f);
		Assert.False(panel.activeSelf);
		Assert.True(Entry(rig.m_book.m_sectionCartel, 0, 1).activeSelf);
	}

	[Fact]
	public void MonologTriggerShowsOnceUntilResetAndCanEndTheChapter()
	{
		GameState.Reinit();
		MonologTrigger t = null, e = null;
		R rig = Chapter(r =>
		{
			t = R.Make<MonologTrigger>("Trigger");
			t.m_id = "NoteComment";
			e = R.Make<MonologTrigger>("EndTrigger");
			e.m_id = "NoteComment";
			e.m_endLevel = true;
		});
		GameObject bubble = rig.m_monolog.m_bubble;
		Host.RunSeconds(2.5f);
		// One frame after launching, the bubble shows the note text.
		t.LaunchMonolog();
		Host.RunFrame();
		Assert.True(bubble.activeSelf);
		Assert.Equal(Note, rig.m_monolog.m_label.text);
		t.HideMonolog();
		Assert.False(bubble.activeSelf);
		// A trigger shows its monolog only once: launching again shows nothing until Reset clears
		// it.
		t.LaunchMonolog();
		Host.RunFrame();
		Assert.False(bubble.activeSelf);
		t.Reset();
		t.LaunchMonolog();
		Host.RunFrame();
		Assert.True(bubble.activeSelf);
		// The bubble hides itself within 1.6 s, and a plain monolog never takes control away.
		Host.RunSeconds(1.6f);
		Assert.False(bubble.activeSelf);
		Assert.True(rig.m_player.CanControl());

		// Registers a builder for the transition scene so that loading it by name works under the
		// Host.
		Host.RegisterScene("08-Transition", R.MakeTransition);
		// An ending monolog keeps control until between 1.4 and 1.6 s, then takes it away, and
		// about a second later the transition scene is active.
		e.LaunchMonolog();
		Host.RunSeconds(1.4f);
		Assert.True(rig.m_player.CanControl());
		Host.RunSeconds(0.2f);
		Assert.False(rig.m_player.CanControl());
		Host.RunSeconds(1.1f);
		Assert.Equal("08-Transition", SceneManager.GetActiveScene().name);
	}

	[Fact]
	public void ClueCommentaryWaitsItsDelayAndAFullHandCantTake()
	{
		GameState.Reinit();
		Usable a = null, b = null;
		// Both usables share one prefab, so taking either gives the hero the same kind of object.
		GameObject box = Host.MakePrefab(() => R.Make("Box"));
		R rig = Chapter(r =>
		{
			a = Icons<Usable>("A");
			b = Icons<Usable>("B");
			a.m_objectPrefab = b.m_objectPrefab = box;
		});
		UILabel label = rig.m_monolog.m_label;
		Host.RunSeconds(6f);
		// The first take fills the hand, so the second is refused with the "hands full" monolog
		// and B stays in the scene.
		a.TakeObject();
		b.TakeObject();
		Host.RunFrame();
		Assert.Equal("J'ai déjà les mains prises.", label.text);
		Assert.True(b.gameObject.activeSelf);

		Host.RunSeconds(2f);
		// The clue commentary waits its delay: no bubble at 3.9 s, and by 4.1 s the note text is
		// shown.
		rig.m_clue.PickUp();
		Host.RunSeconds(3.9f);
		Assert.False(rig.m_monolog.m_bubble.activeSelf);
		Host.RunSeconds(0.2f);
		Assert.Equal(Note, label.text);
	}

	[Fact]
	public void BookFillsItsPagesAndRaisesItsNewIcon()
	{
		GameState.Reinit();
		R rig = Chapter();
		UIInvestigationBook b = rig.m_book;
		UISection c = b.m_sectionCartel;
		// The Lieux section starts with its first entry visible, and the new icon stays off until
		// something is added.
		Assert.True(Entry(b.m_sectionLieux, 0, 0).activeSelf);
		Assert.False(b.m_newIcon.activeSelf);
		b.AddInfosContent();
		Assert.True(b.m_newIcon.activeSelf);

		// Opening the book shows the inventory, takes control from the player and clears the new
		// icon.
		b.OpenClose();
		Assert.True(b.m_inventoryContent.activeSelf);
		Assert.False(rig.m_player.CanControl() || b.m_newIcon.activeSelf);
		b.OpenSectionCartel();
		// A new entry gets its IconNew marker and the section gets its own new icon; a second
		// entry still fits on page 0.
		b.AddCartelContent();
		Assert.True(New(Entry(c, 0, 0)) && c.m_iconNew.activeSelf);
		b.AddCartelContent();
		Assert.True(New(Entry(c, 0, 0)));
		// A page holds two entries, so the third one goes on page 2. The section jumps there,
		// shows 2/2, hides the next button and clears the markers on page 0.
		b.AddCartelContent();
		Assert.Equal("2/2", c.m_labelPage.text);
		Assert.True(c.m_pages[1].activeSelf && Entry(c, 1, 0).activeSelf && New(Entry(c, 1, 0)));
		Assert.False(c.m_pages[0].activeSelf || New(Entry(c, 0, 0)) || New(Entry(c, 0, 1)) || c.m_nextButton.activeSelf);
		// Going back to page 1 shows the next button, hides the previous one and clears the marker
		// on the page just left.
		c.PreviousPage();
		Assert.Equal("1/2", c.m_labelPage.text);
		Assert.True(c.m_nextButton.activeSelf && c.m_pages[0].activeSelf);
		Assert.False(c.m_previousButton.activeSelf || New(Entry(c, 1, 0)));
		c.NextPage();
		Assert.Equal("2/2", c.m_labelPage.text);

		UISection i = b.m_sectionInfos;
		// With m_goToLastPage off, adding entries leaves the section on page 1. With three info
		// entries, page 2 exists, so the next button shows.
		i.m_goToLastPage = false;
		b.AddInfosContent();
		b.AddInfosContent();
		Assert.Equal("1/2", i.m_labelPage.text);
		Assert.True(i.m_nextButton.activeSelf && Entry(i, 1, 0).activeSelf);

		b.OpenClose();
		Assert.True(rig.m_player.CanControl() && !b.m_inventoryContent.activeSelf);
		// Hiding makes the book panel fully transparent and hides the pause button; showing sets
		// the alpha back to 1.
		b.HideInventory();
		Assert.False(b.GetComponent<UIPanel>().alpha > 0f || b.m_pauseButton.activeSelf);
		b.ShowInventory();
		Assert.True(b.GetComponent<UIPanel>().alpha == 1f && b.m_pauseButton.activeSelf);
	}

	[Fact]
	public void BookRestoresAResumedGameAndSavesByItsMergeRule()
	{
		GameState.Reinit();
		// With s_recovery set, the book rebuilds its pages from these indices: cartel last page 2,
		// entry 0 gives three pages with page 2 holding one entry. Info -1/-1 means no info
		// entries.
		GameState.s_recovery = true;
		GameState.s_cartelLastPage = 2;
		GameState.s_cartelCurrentContent = 0;
		GameState.s_placeCurrentContent = 1;
		GameState.s_infoLastPage = -1;
		GameState.s_infoCurrentContent = -1;
		R rig = Chapter();
		UIInvestigationBook b = rig.m_book;
		UISection c = b.m_sectionCartel, p = b.m_sectionLieux;
		// A restored book opens the Lieux section and shows the cartel on its first page.
		Assert.Equal("1/3", c.m_labelPage.text);
		Assert.True(c.m_pages[0].activeSelf && c.m_nextButton.activeSelf && Entry(c, 1, 1).activeSelf && Entry(c, 2, 0).activeSelf);
		Assert.False(c.m_pages[1].activeSelf || Entry(c, 2, 1).activeSelf);
		Assert.True(p.gameObject.activeSelf && !c.gameObject.activeSelf);
		Assert.Equal("2/2", p.m_labelPage.text);

		// These stored values compete with the book's own positions when saving.
		PlayerPrefs.SetInt("CartelLastPage", 1);
		PlayerPrefs.SetInt("CartelCurrentContent", 1);
		PlayerPrefs.SetInt("PlaceLastPage", 1);
		PlayerPrefs.SetInt("PlaceCurrentContent", 0);
		PlayerPrefs.SetInt("CluesLastPage", 2);
		PlayerPrefs.SetInt("CluesCurrentContent", 0);
		b.SaveContent();
		b.AddLieuxContent();
		b.AddInfosContent();
		Assert.True(Entry(b.m_sectionInfos, 0, 0).activeSelf && b.m_sectionInfos.m_labelPage.text == "1/1" && !b.m_sectionInfos.m_nextButton.activeSelf);
		b.AddIndicesContent();
		b.SaveContent();
		// Saving leaves the GameState positions unchanged.
		Assert.Equal(2, GameState.s_cartelLastPage);
		Assert.Equal(1, GameState.s_placeCurrentContent);
		// The results fit keeping, for each section, whichever page/entry pair is further along,
		// comparing pages first: the stored cartel pair (1,1) loses to the book's (2,0), while the
		// stored clues pair (2,0) is kept.
		Assert.Equal(2, PlayerPrefs.GetInt("CartelLastPage"));
		Assert.Equal(0, PlayerPrefs.GetInt("CartelCurrentContent"));
		Assert.Equal(1, PlayerPrefs.GetInt("PlaceLastPage"));
		Assert.Equal(1, PlayerPrefs.GetInt("PlaceCurrentContent"));
		Assert.Equal(2, PlayerPrefs.GetInt("CluesLastPage"));
		Assert.Equal(0, PlayerPrefs.GetInt("CluesCurrentContent"));
		// Info had no stored value, and the one entry added gives page 0, entry 0.
		Assert.Equal(0, PlayerPrefs.GetInt("InfoLastPage"));
		Assert.Equal(0, PlayerPrefs.GetInt("InfoCurrentContent"));
	}

	[Fact]
	public void TutorialHintsFollowTheDetectorsAndTheActions()
	{
		GameState.Reinit();
		// Each hint prefab is a plain named object; a shown hint appears as "<name>(Clone)" under
		// the manager, the name Unity gives to instantiated copies.
		Func<string, GameObject> prefab = n => Host.MakePrefab(() => R.Make(n));
		GameObject move = prefab("Move"), jump = prefab("Jump"), hit = prefab("Hit"), crawl = prefab("Crawl");
		UITutoManager m = null;
		R rig = Chapter(r =>
		{
			m = R.Make<UITutoManager>("Tuto", r.m_ui.transform);
			m.m_fieldOfView = r.m_fieldOfView;
			m.m_feetDetector = r.m_feetDetector;
			m.m_prefabMove = move;
			m.m_prefabJump = jump;
			m.m_prefabHit = hit;
			m.m_prefabCrawl = crawl;
		});
		Func<string, bool> shown = n => m.transform.Find(n + "(Clone)") != null;
		FieldOfView feet = rig.m_feetDetector, eyes = rig.m_fieldOfView;
		Assert.True(shown("Move"));
		// A hidden move hint comes back on its own between 9.8 and 10.2 s, unless the move
		// tutorial is completed.
		m.HideTutoMove();
		Host.RunSeconds(9.8f);
		Assert.False(shown("Move"));
		Host.RunSeconds(0.4f);
		Assert.True(shown("Move"));
		m.CompletedMoveTuto();
		Host.RunSeconds(11f);
		Assert.True(GameState.s_tutoMoveCompleted && !shown("Move"));

		Collider enemy = Tagged("Enemy"), climb = Tagged("Climb"), other = Tagged("Untagged");
		// SendMessage calls the detectors' trigger methods directly, so no physics step is needed.
		// An Enemy in the field of view shows the hit hint.
		eyes.SendMessage("OnTriggerEnter", enemy);
		Host.RunFrame();
		Assert.True(shown("Hit"));
		// Hitting while the enemy is in view and then losing sight of it completes the hit
		// tutorial and removes its hint.
		rig.m_player.Hit(1, true);
		eyes.SendMessage("OnTriggerExit", enemy);
		Host.RunFrame();
		Assert.True(GameState.s_tutoHitCompleted && !shown("Hit"));

		feet.SendMessage("OnTriggerEnter", climb);
		Host.RunFrame();
		Assert.True(shown("Jump"));
		// A collider without a known tag under the feet neither shows nor hides the jump hint, and
		// the hint goes away only when the Climb collider leaves.
		feet.SendMessage("OnTriggerEnter", other);
		Host.RunFrame();
		Assert.True(shown("Jump"));
		feet.SendMessage("OnTriggerExit", climb);
		Host.RunFrame();
		Assert.False(shown("Jump"));
		// Completing the jump tutorial is refused while only the untagged collider is under the
		// feet.
		m.CompletedJumpTuto();
		Assert.False(GameState.s_tutoJumpCompleted);
		feet.SendMessage("OnTriggerExit", other);
		feet.SendMessage("OnTriggerEnter", climb);
		Host.RunFrame();
		// Jumping while on a Climb collider completes the tutorial at once, and the hint is gone
		// one frame later.
		rig.m_player.Jump(1);
		Assert.True(GameState.s_tutoJumpCompleted);
		Host.RunFrame();
		Assert.False(shown("Jump"));
	}

	[Fact]
	public void TutoMovableGoesThroughItsThreeStepsAndRestartsOnAnEarlyRelease()
	{
		Host.Reset();
		TutoMovable t = null;
		Host.MakeScene(() =>
		{
			t = R.Make<TutoMovable>("TutoMovable");
			t.m_arrow = R.Inactive("Arrow", t.transform);
			t.m_move = R.Inactive("Move", t.transform);
			t.m_trigger = R.Inactive("Trigger", t.transform);
			t.m_topLabel = R.Make<UILabel>("Label", R.Make<UISprite>("Top", t.transform).transform);
			t.m_startPos = R.Make("Start").transform;
			t.m_endPos = R.Make("End").transform;
			t.m_endPos.position = new Vector3(4f, 0f, 0f);
		});
		t.DisplayFirstInstruction();
		// The three steps are: touch to grab, move the box along the arrow, touch to release.
		Assert.Equal("TOUCHEZ L'ICÔNE POUR ATTRAPER", t.m_topLabel.text);
		t.HideFirstInstruction();
		Assert.True(t.m_move.activeSelf && t.m_arrow.activeSelf && t.m_trigger.activeSelf && !t.m_topLabel.gameObject.activeSelf);
		Host.RunSeconds(1f);
		// The arrow moves from the start point at x 0 toward the end point at x 4, reaching about
		// halfway after one second.
		Assert.Equal(2, t.m_arrow.transform.position.x, 0.05);
		// Releasing before the second step hides everything, and HideFirstInstruction alone
		// doesn't restart the tutorial until DisplayFirstInstruction runs again.
		t.ReleaseBox();
		Assert.False(t.m_move.activeSelf || t.m_arrow.activeSelf || t.m_topLabel.gameObject.activeSelf);
		t.HideFirstInstruction();
		Assert.False(t.m_move.activeSelf);
		t.DisplayFirstInstruction();
		t.HideFirstInstruction();
		t.HideSecondInstruction();
		Assert.False(t.m_move.activeSelf || t.m_arrow.activeSelf || t.m_trigger.activeSelf);
		// After the second step the top label shows the release instruction.
		Assert.True(t.m_topLabel.gameObject.activeSelf && t.m_topLabel.text == "TOUCHEZ L'ICÔNE POUR LÂCHER");
		t.ReleaseBox();
		// The final release hides the label's parent and deactivates the tutorial object itself.
		Assert.False(t.m_topLabel.transform.parent.gameObject.activeSelf || t.gameObject.activeSelf);
	}

	[Fact]
	public void TutoAnimationsCycleAndFollowTheirTarget()
	{
		GameState.Reinit();
		UITutoMove mv = null;
		UITutoSlide sl = null;
		UITutoFollowObject f = null;
		R rig = Chapter(r =>
		{
			mv = R.Make<UITutoMove>("TutoMove");
			mv.m_spriteCircleRight = R.Make<UISprite>("Right", mv.transform);
			mv.m_spriteCircleLeft = R.Make<UISprite>("Left", mv.transform);
			sl = R.Make<UITutoSlide>("TutoSlide");
			sl.m_tweenPos = sl.gameObject.AddComponent<TweenPosition>();
			sl.m_tweenPos.to = new Vector3(100f, 0f, 0f);
			sl.m_spriteTrace = R.Make<UISprite>("Trace", sl.transform);
			sl.m_tweenAlpha = sl.m_spriteTrace.gameObject.AddComponent<TweenAlpha>();
			sl.m_tweenAlpha.to = 0f;
			sl.m_tweenPos.enabled = sl.m_tweenAlpha.enabled = false;
			f = R.Make<UITutoFollowObject>("Follow");
			f.m_toFollow = R.Make("Target").transform;
			f.m_toFollow.position = new Vector3(2f, 3f, 0f);
		});
		// Two frames have run: at 0.5 s the circles are half full and the slide starts.
		Host.RunSeconds(0.47f);
		// The circles fill at one unit per second: the left one is half full at 0.5 s and the
		// right one full at 1 s.
		Assert.Equal(0.5, mv.m_spriteCircleLeft.fillAmount, 0.05);
		Host.RunSeconds(0.5f);
		Assert.Equal(1, mv.m_spriteCircleRight.fillAmount, 0.01);
		// The slide starts at 0.5 s and runs for one second, moving from 0 to 100 while the trace
		// fills, so at 1 s both are halfway.
		Assert.Equal(0.5, sl.m_spriteTrace.fillAmount, 0.05);
		Assert.Equal(50, sl.transform.localPosition.x, 5.0);
		Host.RunSeconds(1f);
		// At 2 s the trace is full and halfway through fading toward alpha 0.
		Assert.Equal(0.5, sl.m_spriteTrace.alpha, 0.05);
		Assert.Equal(1, sl.m_spriteTrace.fillAmount, 0.01);
		Host.RunSeconds(0.6f);
		// At 2.6 s a new cycle has started: the right circle is 0.6 full and the slide is back at
		// 0 with an empty trace.
		Assert.Equal(0.6, mv.m_spriteCircleRight.fillAmount, 0.05);
		Assert.Equal(0f, sl.m_spriteTrace.fillAmount);
		Assert.Equal(0f, sl.transform.localPosition.x);
		Host.RunSeconds(0.9f);
		Assert.Equal(0.5, sl.m_spriteTrace.fillAmount, 0.05);

		Vector3 s = rig.m_camera.WorldToScreenPoint(f.m_toFollow.position);
		// The follower sits at the target's screen point minus half the 1280×720 screen, because
		// the UI origin is the screen centre, and its z is 0.
		Assert.Equal(new Vector3(s.x - 640f, s.y - 360f, 0f), f.transform.localPosition);
	}
}
