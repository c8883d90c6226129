/*
 * Tests the chapter's interactive mechanisms (levers, valves, engines, bridges, lifts, teleports
 * and extra rooms) on simulated time. Chapter builds the chapter rig and the test's objects in one
 * scene pass, calls Land and runs one frame. Each test then starts a mechanism and checks, at
 * chosen moments, whether the player has control, which camera objects are active, which sounds
 * play and where the hero and moving parts are. Played looks for a clip on any SoundsManager
 * source, while Plays checks one object's own AudioSource.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using static ChapterRig;

public class MechanismsTests
{
	/// <summary>
	/// xUnit creates a new instance of the class for each test, so each test's Chapter call fills
	/// its own rig.
	/// </summary>
	private ChapterRig m_rig;

	/// <summary>
	/// The rig and the test objects are built in the same scene pass, so mechanisms already have
	/// their fields set when the scene starts. Land and the single frame run before the test acts.
	/// </summary>
	private void Chapter(Action make)
	{
		Host.Reset();
		GameState.Reinit();
		m_rig = new ChapterRig();
		Host.MakeScene(() => { m_rig.Build(); make(); });
		m_rig.Land();
		Host.RunFrame();
	}

	private bool Control { get { return m_rig.m_player.CanControl(); } }
	private Vector3 Hero { get { return m_rig.m_hero.transform.position; } }

	/// <summary>
	/// The ?. skips sources that have no clip.
	/// </summary>
	private static bool Played(string clip)
	{
		return SoundsManager.s_instance.GetComponents<AudioSource>().Any(a => a.isPlaying && a.clip?.name == clip);
	}

	private static bool Plays(Component c, string clip)
	{
		// Expects an AudioSource on the same object; without one this throws.
		AudioSource a = c.GetComponent<AudioSource>();
		return a.isPlaying && a.clip.name == clip;
	}

	private static T Icons<T>(string name) where T : Component
	{
		T o = Make<T>(name);
		Inactive("IconNear", o.transform);
		Inactive("IconFar", o.transform);
		return o;
	}

	private static Transform At(float x, float y)
	{
		Transform t = Make("Point").transform;
		t.position = new Vector3(x, y, 0f);
		return t;
	}

	/// <summary>
	/// The extra room's first child is its inactive camera. The top point (1, 0) is where the hero
	/// ends up on leaving and the bottom point (1, -3) where he ends up on entering, as the
	/// double-room test shows.
	/// </summary>
	private static T Room<T>() where T : ExtraRoom
	{
		T room = Make<T>("Room");
		Inactive("ExtraCamera", room.transform).AddComponent<Camera>();
		room.m_topPoint = At(1, 0);
		room.m_bottomPoint = At(1, -3);
		return room;
	}

	[Fact]
	public void ActionObjectActsOnceAndReinitUndoesIt()
	{
		ActionObject lever = null;
		Chapter(() =>
		{
			lever = Icons<ActionObject>("Lever");
			lever.m_soundName = "Levier";
			lever.m_oneTime = true;
			lever.m_animator = Make<Animator>("Door");
			lever.m_toActive = new[] { Inactive("On") };
			lever.m_toDesactive = new[] { Make("Off") };
		});
		int clicks = 0;
		lever.onClick.AddListener(() => clicks++);
		// Without player control, DoAction does nothing and onClick is not raised.
		m_rig.m_player.ActiveControl(false);
		lever.DoAction();
		Assert.Equal(0, clicks);
		m_rig.m_player.ActiveControl(true);
		lever.DoAction();
		Host.RunFrame();
		Assert.Equal(1, clicks);
		// A one-time lever plays the clip for "Levier", sets DoAnim, becomes inactive and hides
		// both of its icon children.
		Assert.True(Played("m_leverage") && lever.m_animator.GetBool("DoAnim") && !lever.IsActive());
		Assert.True(lever.m_toActive[0].activeSelf && !lever.m_toDesactive[0].activeSelf);
		Assert.False(lever.transform.GetChild(0).gameObject.activeSelf || lever.transform.GetChild(1).gameObject.activeSelf);
		// Reinit clears DoAnim and switches the toggled objects back.
		lever.Reinit();
		Assert.False(lever.m_animator.GetBool("DoAnim") || lever.m_toActive[0].activeSelf || !lever.m_toDesactive[0].activeSelf);
	}

	[Fact]
	public void ValvesTurnAndTheCabinetPlaysItsSequenceOnce()
	{
		Valve[] valves = new Valve[2];
		ElectricalCabinet box = null;
		Chapter(() =>
		{
			for (int i = 0; i < 2; i++)
			{
				valves[i] = Icons<Valve>("Valve" + i);
				valves[i].m_soundName = "Valve";
				valves[i].m_3DObject = Make("Wheel").transform;
				valves[i].m_diode = Make("Diode").transform;
			}
			box = Make<ElectricalCabinet>("Cabinet");
			box.m_valve1 = valves[0];
			box.m_valve2 = valves[1];
			box.m_cameraAnim = Inactive("CabinetCamera");
			box.m_waterFX = Inactive("Water");
			box.m_sparklesFX = Inactive("Sparks");
			box.m_toActive = new[] { Inactive("Open") };
			box.m_toDesactive = new[] { Make("Closed") };
			box.m_rightFence = Make("Right").transform;
			box.m_leftFence = Make("Left").transform;
		});
		// A valve turns its wheel and its diode half a turn within 1.5 s, while one turned valve
		// alone doesn't start the cabinet.
		valves[0].DoAction();
		Assert.True(Played("m_valve"));
		Host.RunSeconds(1.5f);
		Assert.True(valves[0].m_3DObject.up.y < -0.99f && valves[0].m_diode.forward.z < -0.99f);
		Assert.True(Control && !box.m_cameraAnim.activeSelf);
		valves[1].DoAction();
		// With both valves turned, the cabinet takes control and shows its camera within 2.2 s.
		// Water and sparks follow by 4.9 s, and the fences end at 240 and 120 degrees.
		Host.RunSeconds(2.2f);
		Assert.True(!Control && box.m_cameraAnim.activeSelf && Played("m_shortCircuit") && !box.m_waterFX.activeSelf);
		Host.RunSeconds(2.7f);
		Assert.True(box.m_waterFX.activeSelf && box.m_sparklesFX.activeSelf);
		Assert.Equal(240f, box.m_rightFence.localEulerAngles.z, 0);
		Assert.Equal(120f, box.m_leftFence.localEulerAngles.z, 0);
		Assert.False(box.m_toActive[0].activeSelf);
		// By 6.7 s control returns and the open state replaces the closed one.
		Host.RunSeconds(1.8f);
		Assert.True(Control && !box.m_cameraAnim.activeSelf && box.m_toActive[0].activeSelf && !box.m_toDesactive[0].activeSelf);
		Assert.True(valves[1].m_diode.forward.z < -0.99f);
	}

	[Fact]
	public void PillsEngineStartsOnceItHoldsTheThreeProducts()
	{
		AnimPillsEngine engine = null;
		Chapter(() =>
		{
			engine = Make<AnimPillsEngine>("Engine");
			Inactive("EngineCamera", engine.transform);
			engine.m_animator = Make<Animator>("Vat");
			engine.m_clue = Inactive("Pills");
		});
		GameObject cam = engine.transform.GetChild(0).gameObject;
		// The engine watches the animator's RatKiller, Talc and Paint bools, and with only two of
		// them set nothing happens.
		engine.m_animator.SetBool("RatKiller", true);
		engine.m_animator.SetBool("Talc", true);
		Host.RunSeconds(2.5f);
		Assert.True(Control && !cam.activeSelf);
		engine.m_animator.SetBool("Paint", true);
		// Once all three are set, the sequence takes control within 2.4 s. About nine seconds in,
		// the pills clue appears and the engine deactivates itself.
		Host.RunSeconds(2.4f);
		Assert.True(!Control && cam.activeSelf && !engine.m_clue.activeSelf);
		Host.RunSeconds(6.6f);
		Assert.True(Control && !cam.activeSelf && engine.m_clue.activeSelf && !engine.gameObject.activeSelf);
	}

	[Fact]
	public void DrawbridgeAndPlateformReachTheirEndInAQuarterSecond()
	{
		Drawbridge bridge = null, tilted = null;
		Plateform plate = null;
		Chapter(() =>
		{
			bridge = Make<Drawbridge>("Bridge");
			bridge.gameObject.AddComponent<AudioSource>();
			bridge.m_finalAngle = 90f;
			bridge.m_effect = Inactive("Dust");
			tilted = Make<Drawbridge>("Tilted");
			tilted.gameObject.AddComponent<AudioSource>();
			// This bridge starts at 45 degrees and goes to -45, so movement in the negative
			// direction is covered too.
			tilted.transform.localRotation = Quaternion.Euler(0f, 0f, 45f);
			tilted.m_finalAngle = -45f;
			tilted.m_effect = Inactive("Dust");
			plate = Make<Plateform>("Plate", At(3, 3));
			plate.gameObject.AddComponent<AudioSource>();
			plate.m_finalHeight = 2f;
		});
		bridge.Active();
		tilted.Active();
		plate.Active();
		Assert.True(Plays(bridge, "m_drawbridge") && Plays(plate, "m_plateform"));
		// The effects appear only when the movement ends, between 0.2 and 0.3 s.
		Host.RunSeconds(0.2f);
		Assert.False(bridge.m_effect.activeSelf);
		Host.RunSeconds(0.1f);
		Assert.Equal(90f, bridge.transform.localEulerAngles.z, 3);
		Assert.True(bridge.m_effect.activeSelf && tilted.m_effect.activeSelf);
		// The platform ends at its final height on local z, under its parent point at (3, 3).
		Assert.Equal(new Vector3(0f, 0f, 2f), plate.transform.localPosition);
	}

	[Fact]
	public void RopeLowersTheBoxThenShowsTheEndRope()
	{
		RopeSystem rope = null;
		Chapter(() =>
		{
			rope = Make<RopeSystem>("Rope");
			rope.m_ropeBox = Make<Animator>("Box").transform;
			rope.m_ropeBox.position = Vector3.up * 0.4f;
			Make("Hook", rope.m_ropeBox);
			rope.m_endPos = At(0, 0);
			rope.m_camera = Inactive("RopeCamera");
			rope.m_endRope = Inactive("EndRope");
		});
		// The box starts 0.4 above the end point; lowering takes control, shows the rope camera by
		// 1.6 s and plays m_boxGoDown.
		rope.DownBox();
		Assert.False(Control);
		Host.RunSeconds(1.6f);
		Assert.True(rope.m_camera.activeSelf && Played("m_boxGoDown"));
		Host.RunSeconds(1.5f);
		// By 3.1 s the box is at the end point, the end rope replaces the hook and DoAction is
		// set; control returns by 3.7 s.
		Assert.InRange(rope.m_ropeBox.position.y, -0.03f, 0f);
		Assert.True(!rope.m_camera.activeSelf && rope.m_endRope.activeSelf && !rope.m_ropeBox.GetChild(0).gameObject.activeSelf);
		Assert.True(rope.m_ropeBox.GetComponent<Animator>().GetBool("DoAction") && !Control);
		Host.RunSeconds(0.6f);
		Assert.True(Control);
	}

	[Fact]
	public void ElevatorBreaksTheBoardGoingDownAndCarriesTheHeroUp()
	{
		Elevator lift = null;
		ExtraRoom room = null;
		Chapter(() =>
		{
			lift = Make<Elevator>("Lift");
			lift.gameObject.AddComponent<AudioSource>();
			lift.m_startPos = At(0, 0);
			lift.m_endPos = At(0, -3);
			lift.m_middlePos = At(0, -1.5f);
			lift.m_woodPos = At(0, -1);
			lift.m_camera = Inactive("LiftCamera");
			lift.m_animatorBoard = Make<Animator>("Board");
			lift.m_collider = Make("BoardCollider");
			lift.m_extraRoom = room = Room<ExtraRoom>();
		});
		// Going down, the lift shows its camera by 1.6 s. Near the wood point it switches off the
		// board collider and breaks the board by 2.6 s, and it reaches -3 with control back by 5.8
		// s.
		lift.Down();
		Host.RunSeconds(1.6f);
		Assert.True(!Control && lift.m_camera.activeSelf && Plays(lift, "m_elevatorDown"));
		Host.RunSeconds(1f);
		Assert.True(!lift.m_collider.activeSelf && lift.m_animatorBoard.GetBool("DoAnim") && Played("m_destroyBox"));
		Host.RunSeconds(3.2f);
		Assert.True(lift.transform.position.y <= -3f && Control && !lift.m_camera.activeSelf);
		// Entering the extra room switches off the main camera before the lift goes up.
		room.Interaction();
		Host.RunSeconds(2.1f);
		Assert.False(m_rig.m_camera.enabled);
		lift.Up();
		Host.RunSeconds(1.1f);
		Assert.True(lift.m_camera.activeSelf && Plays(lift, "m_elevatorUp"));
		Host.RunSeconds(1.3f);
		// Going up stops at the middle point -1.5 and carries the hero there. He is then
		// unparented, and the room is left: main camera on, room camera off.
		Assert.InRange(lift.transform.position.y, -1.5f, -1.45f);
		Assert.InRange(Hero.y, -1.5f, -1.4f);
		Assert.True(m_rig.m_hero.transform.parent == null && m_rig.m_camera.enabled && !room.transform.GetChild(0).gameObject.activeSelf);
		Host.RunSeconds(1.6f);
		Assert.True(Control && !lift.m_camera.activeSelf);
		// After Reinit the board breaks again on the next descent.
		lift.Reinit();
		lift.Down();
		Host.RunSeconds(2.6f);
		Assert.True(lift.transform.position.y < -1f && !lift.m_collider.activeSelf);
	}

	[Fact]
	public void LaboElevatorRisesToEachFloor()
	{
		ElevatorLabo labo = null;
		Chapter(() =>
		{
			labo = Inactive("Labo").AddComponent<ElevatorLabo>();
			labo.m_elevator = Make<AudioSource>("Cabin").transform;
			labo.m_underground = At(0, 0);
			labo.m_firstFloor = At(0, 1.2f);
			labo.m_secondFloor = At(0, 2.4f);
			labo.m_camera = Inactive("LaboCamera");
		});
		// Activating the object starts the rise from underground to the first floor, which takes
		// control away at once and gives it back by 3.7 s.
		labo.gameObject.SetActive(true);
		Assert.False(Control);
		Host.RunSeconds(1.1f);
		Assert.True(labo.m_camera.activeSelf && Plays(labo.m_elevator, "m_bigElevator"));
		Host.RunSeconds(2.6f);
		Assert.InRange(labo.m_elevator.position.y, 1.2f, 1.23f);
		Assert.True(Control && !labo.m_camera.activeSelf);
		// The hero is parented to the second-floor point so he rides with the cabin, and is
		// unparented on arrival.
		labo.UpToSecondFloor();
		Assert.True(!Control && m_rig.m_hero.transform.parent == labo.m_secondFloor);
		Host.RunSeconds(1.1f);
		Assert.InRange(labo.m_elevator.position.y, 2.4f, 2.43f);
		Assert.True(Control && m_rig.m_hero.transform.parent == null);
	}

	[Fact]
	public void EllipseMovesTheHeroDuringAFade()
	{
		Ellipse ellipse = null;
		Chapter(() => { ellipse = Make<Ellipse>("Ellipse"); ellipse.m_position = At(20, 1); });
		UIRect fade = m_rig.m_ui.m_fading.GetComponent<UISprite>();
		ellipse.LaunchEllipse();
		// The hero stays in place while the fade closes. Between 1.45 and 1.55 s, with the screen
		// covered, he and the camera are moved to the target.
		Host.RunSeconds(1.45f);
		Assert.True(!Control && fade.alpha == 1f && Hero.x == 0f);
		Host.RunSeconds(0.1f);
		Assert.Equal(new Vector3(20f, 1f, 0f), Hero);
		Assert.Equal(20f, m_rig.m_camera.transform.position.x);
		Host.RunSeconds(1.1f);
		// By 2.65 s the fade has cleared and control is back.
		Assert.True(Control && fade.alpha == 0f);
	}

	[Fact]
	public void TeleportationAlternatesBetweenItsPositions()
	{
		Teleportation door = null;
		Chapter(() =>
		{
			door = Icons<Teleportation>("Door");
			door.m_firstPosition = At(0, 0);
			door.m_secondPosition = At(10, 5);
			door.m_toActive = new[] { Inactive("Inside") };
			door.m_toDesactive = new[] { Make("Outside") };
		});
		string heard = "";
		door.onGo.AddListener(() => heard += "go");
		door.onBack.AddListener(() => heard += "back");
		// Each interaction switches between the two positions at once, raising onGo or onBack and
		// switching the object sets, and control is never taken.
		door.Interaction();
		Assert.True(Hero == new Vector3(10f, 5f, 0f) && heard == "go" && Control);
		Assert.True(door.m_toActive[0].activeSelf && !door.m_toDesactive[0].activeSelf);
		door.Interaction();
		Assert.True(Hero == Vector3.zero && heard == "goback");
		Assert.True(!door.m_toActive[0].activeSelf && door.m_toDesactive[0].activeSelf);
	}

	[Fact]
	public void ExtraRoomEntersAndExitsThroughEitherPair()
	{
		ExtraRoomDouble room = null;
		Chapter(() =>
		{
			room = Room<ExtraRoomDouble>();
			room.m_topPointTwo = At(5, 0);
			room.m_bottomPointTwo = At(5, -3);
		});
		GameObject cam = room.transform.GetChild(0).gameObject;
		// A second call right after the first doesn't undo the entry: after 1.1 s the hero is
		// inside at the bottom point with the room camera on.
		room.Interaction();
		room.Interaction();
		Host.RunSeconds(1.1f);
		Assert.True(Hero == new Vector3(1f, -3f, 0f) && cam.activeSelf && !m_rig.m_camera.enabled && !Control);
		Host.RunSeconds(1f);
		Assert.True(Control);
		// Leaving puts the hero at the top point and centres the main camera on him.
		room.Interaction();
		Host.RunSeconds(2.1f);
		Assert.True(Hero == new Vector3(1f, 0f, 0f) && !cam.activeSelf && m_rig.m_camera.enabled && Control);
		Assert.Equal(1f, m_rig.m_camera.transform.position.x);
		// The second pair works the same way, entering at (5, -3).
		room.InteractionTwo();
		Host.RunSeconds(2.1f);
		Assert.True(Hero == new Vector3(5f, -3f, 0f) && cam.activeSelf && !m_rig.m_camera.enabled);
		// ForceExit switches the cameras back at once, without waiting.
		room.ForceExit();
		Assert.True(!cam.activeSelf && m_rig.m_camera.enabled);
		room.InteractionTwo();
		Host.RunSeconds(2.1f);
		Assert.True(cam.activeSelf);
		// Interacting through the second pair while inside leaves through that pair's top point.
		room.InteractionTwo();
		Host.RunSeconds(2.1f);
		Assert.True(Hero == new Vector3(5f, 0f, 0f) && !cam.activeSelf && m_rig.m_camera.enabled);
	}
}
