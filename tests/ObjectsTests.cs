/*
 * Exercises the chapter's interactive objects, each placed in a scene built by Chapter. These are
 * clues, the investigation book, carried usables and their receptacle, pushable boxes, a falling
 * box, the chariot lift, trigger and click event relays, trigger particles and breakable objects.
 * Tests place objects along the x axis and move the hero with HeroAt, then read state through
 * helpers. Icon reads the proximity icons, Sound a sounds-manager AudioSource by index, Count live
 * objects by name and Entries the visible book entries. Clue pickup and receptacle delivery are
 * expected to do nothing while control is off, so those tests toggle ActiveControl around the same
 * call.
 */
using UnityEngine;
using Xunit;

public class ObjectsTests
{
	/// <summary>
	/// Replaced on each Chapter call; every helper reads the rig built last.
	/// </summary>
	private static ChapterRig s_rig;

	// The chapter rig with the objects that add makes, its hero landed and the intro over.
	private static void Chapter(System.Action add = null)
	{
		Host.Reset();
		GameState.Reinit();
		s_rig = new ChapterRig();
		Host.MakeScene(() => { s_rig.Build(); if (add != null) add(); });
		s_rig.Land();
		Host.RunSeconds(2.5f);
	}

	private static T Item<T>(string name, float x) where T : Component
	{
		// T is added to a new object at (x, 0) with inactive IconNear and IconFar children, the
		// pair that Icon reads.
		T item = At(name, x, 0f).gameObject.AddComponent<T>();
		ChapterRig.Inactive("IconNear", item.transform);
		ChapterRig.Inactive("IconFar", item.transform);
		return item;
	}

	private static string Icon(Component item)
	{
		// One frame lets objects update their icons for the hero's current position. The result is
		// "near", "far", "nearfar" if both are shown, or "" if neither is.
		Host.RunFrame();
		return (item.transform.Find("IconNear").gameObject.activeSelf ? "near" : "") + (item.transform.Find("IconFar").gameObject.activeSelf ? "far" : "");
	}

	private static Transform At(string name, float x, float y)
	{
		Transform point = ChapterRig.Make(name).transform;
		point.position = new Vector3(x, y, 0f);
		return point;
	}

	private static void HeroAt(float x) { s_rig.m_hero.transform.position = new Vector3(x, 0f, 0f); }

	/// <summary>
	/// The tests expect one-shot effects on index 3 and looping movement sounds on index 4.
	/// </summary>
	private static AudioSource Sound(int channel) { return SoundsManager.s_instance.GetComponents<AudioSource>()[channel]; }

	/// <summary>
	/// Matches the exact name among the transforms FindObjectsOfType returns, which in Unity are
	/// those on active objects.
	/// </summary>
	private static int Count(string name) { return System.Array.FindAll(Object.FindObjectsOfType<Transform>(), t => t.name == name).Length; }

	/// <summary>
	/// Sums the active entries over every page of a section, so it counts what the book shows
	/// rather than what it holds.
	/// </summary>
	private static int Entries(UISection section)
	{
		int n = 0;
		foreach (GameObject page in section.m_pages)
			foreach (GameObject entry in page.GetComponent<UIPage>().m_content) if (entry.activeSelf) n++;
		return n;
	}

	[Fact]
	public void ClueShowsItsIconsAndPickingItFillsTheBookThroughItsAnimation()
	{
		GameObject shown = null;
		// The clue is set to activate one hidden object and to add its info to the book.
		Chapter(() => { shown = ChapterRig.Inactive("Shown"); s_rig.m_clue.m_toActive = new[] { shown }; s_rig.m_clue.m_addInfo = true; });
		Clue clue = s_rig.m_clue;
		// The hero's starting place gives the far icon; at x 1.5 the near icon shows, at x 9 none.
		Assert.Equal("far", Icon(clue));
		HeroAt(1.5f);
		Assert.Equal("near", Icon(clue));
		HeroAt(9f);
		Assert.Equal("", Icon(clue));
		HeroAt(2f);
		// Picking up activates the target and solves the first puzzle. It also makes one index
		// entry and three info entries visible. The clue then shows no icon, and control is taken
		// for its animation.
		clue.PickUp();
		Assert.True(shown.activeSelf && s_rig.m_puzzles[0].m_isSolved);
		Assert.Equal(1, Entries(s_rig.m_book.m_sectionIndices));
		Assert.Equal(3, Entries(s_rig.m_book.m_sectionInfos));
		Assert.Equal("", Icon(clue));
		Assert.False(s_rig.m_player.CanControl());
		ClueAnim anim = s_rig.m_ui.m_panelClueAnim.GetComponentInChildren<ClueAnim>();
		// The clue animation shows its flash and picture within 0.4 s. By 4.1 s the picture rests
		// at (500, 300, 0) and a monolog bubble with the clue's text is up, still without control.
		Host.RunSeconds(0.4f);
		Assert.True(anim.m_flash.activeSelf && anim.m_picture.activeSelf);
		Host.RunSeconds(3.7f);
		Assert.Equal(new Vector3(500f, 300f, 0f), anim.m_picture.transform.localPosition);
		Assert.True(s_rig.m_monolog.m_bubble.activeSelf);
		Assert.Contains("bateau", s_rig.m_monolog.m_label.text);
		Assert.False(s_rig.m_player.CanControl());
		// The new-book icon is hidden here, so the test can see it turned back on when the
		// sequence ends half a second later with control returned.
		s_rig.m_book.m_newIcon.SetActive(false);
		Host.RunSeconds(0.5f);
		Assert.True(s_rig.m_book.m_newIcon.activeSelf);
		Assert.True(s_rig.m_player.CanControl());
	}

	[Fact]
	public void ClueWaitsForControlAndBusinessPlanEndsTheSneak()
	{
		Clue plan = null;
		Chapter(() => { plan = Item<Clue>("BusinessPlan", 1f); plan.m_pickAnimation = ChapterRig.MakeClueAnimation(); });
		Animator model = s_rig.m_hero.GetComponentInChildren<Animator>();
		model.SetBool("IsSneaking", true);
		// With control off, PickUp leaves the plan active and the hero sneaking; once control is
		// back, the same call picks it up and ends the sneak.
		s_rig.m_chapter.ActiveControl(false);
		Assert.Equal("far", Icon(plan));
		plan.PickUp();
		Assert.True(plan.IsActive());
		Assert.True(model.GetBool("IsSneaking"));
		s_rig.m_chapter.ActiveControl(true);
		plan.PickUp();
		Assert.False(plan.IsActive());
		Assert.False(model.GetBool("IsSneaking"));
	}

	[Fact]
	public void BookObjectUnlocksTheBook()
	{
		InvestigationBookObject book = null;
		Chapter(() => book = Item<InvestigationBookObject>("Notebook", 1f));
		// Picking up the notebook solves the first puzzle, shows the book button and its new icon,
		// and hides the notebook.
		book.PickUp();
		Assert.True(s_rig.m_puzzles[0].m_isSolved);
		Assert.True(s_rig.m_book.m_button.activeSelf && s_rig.m_book.m_newIcon.activeSelf);
		Assert.False(book.gameObject.activeSelf);
	}

	[Fact]
	public void UsableIsCarriedToTheReceptacle()
	{
		Usable key = null, rope = null;
		Receptacle lockr = null;
		GameObject door = null;
		Chapter(() =>
		{
			key = Item<Usable>("Key", 1f);
			// TakeObject carries a clone of this prefab, named KeyCopy(Clone), under the player's
			// usable parent, and the lock expects that name.
			key.m_objectPrefab = Host.MakePrefab(() => ChapterRig.Make("KeyCopy"));
			key.m_commentary = "NoteComment";
			rope = Item<Usable>("Rope", 1f);
			lockr = Item<Receptacle>("Lock", -1f);
			lockr.m_expectedObject = "KeyCopy";
			lockr.m_animator = lockr.gameObject.AddComponent<Animator>();
			lockr.m_animName = "Open";
			lockr.gameObject.AddComponent<BoxCollider>();
			lockr.m_delayEnd = 1f;
			lockr.m_soundName = "WoodDoor";
			door = ChapterRig.Inactive("Door");
			lockr.m_toActive = new[] { door };
		});
		// The lock at x -1 shows only the far icon until the hero carries the key, then the near
		// icon.
		Assert.Equal("far", Icon(lockr));
		key.TakeObject();
		Transform copy = s_rig.m_player.m_usableParent.Find("KeyCopy(Clone)");
		Assert.True(copy != null && !key.gameObject.activeSelf);
		Host.RunFrame();
		Assert.Contains("bateau", s_rig.m_monolog.m_label.text);
		Assert.Equal("near", Icon(lockr));
		// Taking the rope while the key is carried leaves the rope in place and shows a different
		// monolog.
		rope.TakeObject();
		Host.RunFrame();
		Assert.True(rope.gameObject.activeSelf);
		Assert.Contains("mains", s_rig.m_monolog.m_label.text);
		// While control is off, ObjectReceived changes nothing: the copy stays and the lock stays
		// active.
		s_rig.m_chapter.ActiveControl(false);
		lockr.ObjectReceived();
		Host.RunFrame();
		Assert.True(copy != null && lockr.IsActive());
		s_rig.m_chapter.ActiveControl(true);
		// With control, the call sets the Open flag and plays the door sound on index 3; the
		// carried copy is gone only after the next frame.
		lockr.ObjectReceived();
		Assert.True(lockr.m_animator.GetBool("Open"));
		Assert.Equal("m_woodDoor", Sound(3).clip.name);
		Host.RunFrame();
		Assert.True(copy == null);
		Assert.Equal("", Icon(lockr));
		// The door waits the lock's m_delayEnd of 1 s before it is activated.
		Assert.False(door.activeSelf);
		Host.RunSeconds(1f);
		Assert.True(door.activeSelf);
		// Reinit followed by Desactive leaves the Open flag set.
		lockr.Reinit();
		lockr.Desactive();
		Assert.True(lockr.m_animator.GetBool("Open"));
	}

	[Fact]
	public void BoxIsGrabbedCarriedAndLetGo()
	{
		Movable box = null;
		Chapter(() => { box = Item<Movable>("Box", -1f); box.m_slow = true; box.m_soundName = "MoveBox"; });
		PlayerPuzzle hero = s_rig.m_player;
		Rigidbody body = hero.GetComponent<Rigidbody>();
		// The box shows no icon until ActiveDetection is called.
		Assert.Equal("", Icon(box));
		box.ActiveDetection();
		Assert.Equal("near", Icon(box));
		// After the ground checker is told the hero left the ground, a click on the box does
		// nothing; Land puts the hero back, so the next click grabs it.
		s_rig.m_groundChecker.SendMessage("OnTriggerExit", s_rig.m_ground);
		Host.RunFrame();
		box.SendMessage("OnMouseDown");
		Assert.False(box.IsMoving());
		s_rig.Land();
		Host.RunFrame();
		box.SendMessage("OnMouseDown");
		// Grabbing parents the box to the hero and turns the hero to y 180. With m_slow set, the
		// slow speed is 0.9, so Move(-1) gives a velocity of -0.9.
		Assert.Same(hero.transform, box.transform.parent);
		Assert.Equal(180f, hero.transform.eulerAngles.y, 1);
		Assert.Equal(0.9f, hero.m_slowSpeed);
		hero.Move(-1f);
		Assert.Equal(-0.9f, body.velocity.x, 3);
		// Moving the hero to x -2 carries the box to -3. Its movement sound on index 4 plays on
		// the next frame and has stopped a frame later.
		HeroAt(-2f);
		Assert.Equal(-3f, box.transform.position.x, 3);
		Host.RunFrame();
		Assert.True(Sound(4).isPlaying);
		Host.RunFrame();
		Assert.False(Sound(4).isPlaying);
		// A second OnSelect lets go: no parent, slow speed back to 1, and Move(-1) at the full -2.
		box.OnSelect();
		Assert.Null(box.transform.parent);
		Assert.Equal(1f, hero.m_slowSpeed);
		hero.Move(-1f);
		Assert.Equal(-2f, body.velocity.x, 3);
		// Once the box is grabbed again, a click on the hero also lets go; Reinit puts the box
		// back at its starting x of -1.
		box.OnSelect();
		hero.SendMessage("OnMouseDown");
		Assert.False(box.IsMoving());
		box.Reinit();
		Assert.Equal(-1f, box.transform.position.x, 3);
	}

	[Fact]
	public void HeldBoxFallsAndChariotRaisesItsBox()
	{
		Movable box = null, chariot = null;
		BoxFallTrigger fall = null;
		ChariotMecanism mecanism = null;
		Chapter(() =>
		{
			box = Item<Movable>("Box", 1f);
			fall = ChapterRig.Make<BoxFallTrigger>("Hole");
			fall.m_soundName = "Trunk";
			// The hole's GroundPoint at y -1 is where the falling box is expected to land.
			At("GroundPoint", 0f, -1f).parent = fall.transform;
			chariot = Item<Movable>("Chariot", 1f);
			mecanism = ChapterRig.Make<ChariotMecanism>("Mecanism");
			mecanism.m_chariot = chariot.transform;
			mecanism.m_startCharriotPos = At("ChariotStart", 1f, 0f);
			mecanism.m_boxToRaise = At("Crate", 5f, 0f);
			mecanism.m_startBoxPos = At("CrateStart", 5f, 2f);
		});
		box.ActiveDetection();
		box.OnSelect();
		// A box held when BoxFall runs is released and the trunk sound plays on index 3. Within
		// 0.5 s the box is down between y -1.1 and -1, and the hole has switched itself off.
		fall.BoxFall();
		Assert.False(box.IsMoving());
		Assert.Equal("m_trunk", Sound(3).clip.name);
		Host.RunSeconds(0.5f);
		Assert.InRange(box.transform.position.y, -1.1f, -1f);
		Assert.False(fall.gameObject.activeSelf);
		// With the chariot's start at x 1 and the crate's start at y 2, carrying the chariot to x
		// 2 lifts the crate to y 4.
		chariot.ActiveDetection();
		chariot.OnSelect();
		HeroAt(2f);
		Host.RunFrame();
		Assert.Equal(4f, mecanism.m_boxToRaise.position.y, 3);
	}

	[Fact]
	public void TriggersAndClicksRunTheirEvents()
	{
		TriggerHandler handler = null;
		TriggerHandlerStay stay = null;
		DelegateClick click = null;
		Activator activator = null;
		Animator animator = null;
		string log = "";
		Chapter(() =>
		{
			handler = ChapterRig.Make<TriggerHandler>("Zone");
			handler.m_allowedTags = new[] { "Player" };
			handler.onEnter.AddListener(() => log += "in ");
			handler.onExit.AddListener(() => log += "out ");
			stay = ChapterRig.Make<TriggerHandlerStay>("StayZone");
			stay.m_allowedTags = new[] { "Player" };
			stay.onEnter.AddListener(() => log += "stay ");
			click = At("Lever", 3f, 0f).gameObject.AddComponent<DelegateClick>();
			click.onClick.AddListener(() => log += "click ");
			activator = ChapterRig.Make<Activator>("Activator");
			activator.onEnable.AddListener(() => log += "on ");
			activator.onDisable.AddListener(() => log += "off ");
			TriggerAnim anim = ChapterRig.Make<TriggerAnim>("Flag");
			animator = anim.m_animator = anim.gameObject.AddComponent<Animator>();
		});
		// TriggerAnim sets DoAnim on start, and the activator logs "on" when first enabled; the
		// log is then cleared before the events under test.
		Assert.True(animator.GetBool("DoAnim") && log == "on ");
		Collider hero = s_rig.m_hero.GetComponent<Collider>(), other = ChapterRig.Make<BoxCollider>("Crate");
		log = "";
		// Only the Player-tagged hero passes the tag filters: the untagged crate adds nothing,
		// while the hero adds "in", "out" and "stay".
		foreach (Collider col in new[] { other, hero })
		{
			handler.SendMessage("OnTriggerEnter", col);
			handler.SendMessage("OnTriggerExit", col);
			stay.SendMessage("OnTriggerStay", col);
		}
		// A click logs when there is no distance check. With m_checkDistance set, the lever at x 3
		// ignores a click from the hero's starting place and accepts one with the hero at x 2.
		click.SendMessage("OnMouseDown");
		click.m_checkDistance = true;
		click.SendMessage("OnMouseDown");
		HeroAt(2f);
		click.SendMessage("OnMouseDown");
		// Disabling and re-enabling the activator logs "off" then "on".
		activator.gameObject.SetActive(false);
		activator.gameObject.SetActive(true);
		Assert.Equal("in out stay click click off on ", log);
	}

	[Fact]
	public void TriggerParticlesSpawnWhereAPlayerOrEnemyEnters()
	{
		TriggerParticles water = null, dust = null, smoke = null;
		Chapter(() =>
		{
			ParticlesManager manager = ChapterRig.Make<ParticlesManager>("Particles");
			manager.m_splashPrefab = Host.MakePrefab(() => ChapterRig.Make("Splash"));
			manager.m_dustPrefab = Host.MakePrefab(() => ChapterRig.Make("Dust"));
			water = ChapterRig.Make<TriggerParticles>("Water");
			water.m_particlesName = "Splash";
			dust = ChapterRig.Make<TriggerParticles>("Sand");
			dust.m_particlesName = "Dust";
			smoke = ChapterRig.Make<TriggerParticles>("Vent");
			smoke.m_particlesName = "Smoke";
		});
		// The hero entering the water at x 4 and an Enemy-tagged collider at (7, 1) entering the
		// sand each spawn their prefab once, at the entering collider's position. The untagged
		// crate spawns nothing.
		HeroAt(4f);
		BoxCollider enemy = ChapterRig.Make<BoxCollider>("Enemy"), crate = ChapterRig.Make<BoxCollider>("Crate");
		enemy.tag = "Enemy";
		enemy.transform.position = new Vector3(7f, 1f, 0f);
		water.SendMessage("OnTriggerEnter", s_rig.m_hero.GetComponent<Collider>());
		dust.SendMessage("OnTriggerEnter", enemy);
		dust.SendMessage("OnTriggerEnter", crate);
		smoke.SendMessage("OnTriggerEnter", enemy);
		Assert.True(Count("Splash(Clone)") == 1 && Count("Dust(Clone)") == 1);
		Assert.Equal(new Vector3(4f, 0f, 0f), GameObject.Find("Splash(Clone)").transform.position);
		Assert.Equal(new Vector3(7f, 1f, 0f), GameObject.Find("Dust(Clone)").transform.position);
	}

	[Fact]
	public void DestroyableBreaksOnceAndComesBack()
	{
		Destroyable crate = null, wall = null;
		BreakableDoor door = null;
		Chapter(() =>
		{
			crate = At("Crate", 1f, 0f).gameObject.AddComponent<Destroyable>();
			// Only the crate is tagged Destroyable and given an effect prefab and a sound; the
			// wall has neither.
			crate.tag = "Destroyable";
			crate.gameObject.AddComponent<Animator>();
			crate.gameObject.AddComponent<BoxCollider>();
			crate.m_soundName = "DestroyBox";
			crate.m_effect = Host.MakePrefab(() => ChapterRig.Make("Debris"));
			wall = ChapterRig.Make<Destroyable>("Wall");
			wall.gameObject.AddComponent<BoxCollider>();
			door = ChapterRig.Make<BreakableDoor>("Door");
			door.gameObject.AddComponent<Animator>();
		});
		Collider collider = crate.GetComponent<Collider>();
		// Once the crate is in the field of view, a player hit breaks it within 0.3 s.
		s_rig.m_fieldOfView.SendMessage("OnTriggerEnter", collider);
		s_rig.m_player.Hit(1, true);
		Host.RunSeconds(0.3f);
		Assert.True(crate.IsBroken());
		// After the hit and BrokeIt there is one Debris clone, at (1, 0.5, 0), 0.5 above the
		// crate. The collider is off, DoAnim is set and the field of view no longer holds a
		// Destroyable.
		crate.BrokeIt();
		Assert.Equal("m_destroyBox", Sound(3).clip.name);
		Assert.False(collider.enabled);
		Assert.True(crate.GetComponent<Animator>().GetBool("DoAnim"));
		Assert.Equal(1, Count("Debris(Clone)"));
		Assert.Equal(new Vector3(1f, 0.5f, 0f), GameObject.Find("Debris(Clone)").transform.position);
		Assert.False(s_rig.m_fieldOfView.Contains("Destroyable"));
		// Reinit restores the crate, its collider and its animation flag and removes the debris,
		// so a new break makes exactly one clone again.
		crate.Reinit();
		Assert.False(crate.IsBroken());
		Assert.True(collider.enabled);
		Assert.False(crate.GetComponent<Animator>().GetBool("DoAnim"));
		Assert.Equal(0, Count("Debris(Clone)"));
		crate.BrokeIt();
		Assert.Equal(1, Count("Debris(Clone)"));
		Sound(3).Stop();
		// With no sound name set, the wall breaks and loses its collider without playing on index
		// 3. The breakable door sets Open and plays its own door sound.
		wall.Desactive();
		Assert.True(wall.IsBroken() && !wall.GetComponent<Collider>().enabled && !Sound(3).isPlaying);
		door.Active();
		Assert.True(door.GetComponent<Animator>().GetBool("Open"));
		Assert.Equal("m_runnerDoorOpen", Sound(3).clip.name);
	}
}
