/*
 * Plays three puzzle games through to their end: pouring paint between pots, turning pipes and
 * placing transports on continents. Chapter builds a fresh rig and scene and runs two frames, and
 * each game is built inactive and started by activating it. Presses are sent as OnPress messages,
 * with UICamera.hoveredObject set first, so a release lands on the intended target or on nothing.
 * Most checks read either Sound, the clip on the sounds manager's AudioSource at index 3, or Text,
 * a child label's text.
 */
using System;
using UnityEngine;
using Xunit;
using static ChapterRig;

public class PouringGamesTests
{
	private static ChapterRig Chapter(Action<ChapterRig> build)
	{
		Host.Reset();
		GameState.Reinit();
		ChapterRig rig = new ChapterRig();
		// The game is built inside the scene callback, so it exists before the hero lands; two
		// frames let the chapter settle before the test acts.
		Host.MakeScene(() => { rig.Build(); build(rig); });
		rig.Land();
		Host.RunFrames(2);
		return rig;
	}

	private static T Off<T>(string name, Transform parent) where T : UITweener
	{
		T t = Make<T>(name, parent);
		// Disabled, so nothing animates until the game starts it.
		t.enabled = false;
		return t;
	}

	private static TweenAlpha Fade(string name, Transform parent)
	{
		// A 0.5 s alpha tween from 0 to 1 on a sprite that starts invisible; that sprite's alpha
		// is what the halo and help checks read.
		TweenAlpha t = Off<TweenAlpha>(name, parent);
		t.gameObject.AddComponent<UISprite>().alpha = 0f;
		t.from = 0f;
		t.to = 1f;
		t.duration = 0.5f;
		return t;
	}

	/// <summary>
	/// The pressed object is set as hovered before the press, so it sees itself under the pointer.
	/// </summary>
	private static void Down(Component c) { UICamera.hoveredObject = c.gameObject; c.SendMessage("OnPress", true); }

	private static void Up(Component c, Component over)
	{
		// The hovered object set before the release decides where a drop lands; null drops on
		// nothing.
		UICamera.hoveredObject = over == null ? null : over.gameObject;
		c.SendMessage("OnPress", false);
	}

	private static void Drag(Component c, Component over) { Down(c); Up(c, over); }

	private static string Sound() { return SoundsManager.s_instance.GetComponents<AudioSource>()[3].clip.name; }

	private static string Text(Component c, string child = "Label") { return c.transform.Find(child).GetComponent<UILabel>().text; }

	private static PaintPot Pot(string name, Transform parent, int total, int start)
	{
		// The pot gets a Paint fill sprite, a disabled scaling Label and a faded Halo with a
		// disabled colour tween; the fill reads 1 when a pot holds its total.
		PaintPot pot = Make<PaintPot>(name, parent);
		pot.gameObject.AddComponent<UISprite>();
		pot.gameObject.AddComponent<BoxCollider>();
		pot.m_totalLiters = total;
		pot.m_startLiters = start;
		Make<UISprite>("Paint", pot.transform);
		Off<TweenScale>("Label", pot.transform).gameObject.AddComponent<UILabel>();
		Fade("Halo", pot.transform).gameObject.AddComponent<TweenColor>().enabled = false;
		return pot;
	}

	private static PaintGame MakePaint(ChapterRig rig)
	{
		PaintGame game = Inactive("PaintGame").AddComponent<PaintGame>();
		game.m_triggerGame = Make("Trigger");
		game.m_ativeAtEnd = new[] { Inactive("End") };
		game.m_panelGame = Inactive("Panel", game.transform);
		Transform panel = game.m_panelGame.transform;
		// A holds 5 of 5, B 2 of 5 and C 2 of 8; the win below brings C to 4 litres.
		game.m_paintPots = new[] { Pot("PotA", panel, 5, 5), Pot("PotB", panel, 5, 2), Pot("PotC", panel, 8, 2) };
		game.m_fading = rig.m_ui.m_fading.GetComponent<TweenAlpha>();
		return game;
	}

	[Fact]
	public void PaintPouringWinsWhenAPotHoldsFourLitres()
	{
		PaintGame game = null;
		ChapterRig rig = Chapter(r => game = MakePaint(r));
		PaintPot[] pots = game.m_paintPots;
		game.gameObject.SetActive(true);
		Host.RunFrame();
		Assert.False(rig.m_player.CanControl());
		Assert.False(game.m_panelGame.activeSelf);
		Host.RunSeconds(0.8f);
		Assert.True(game.m_panelGame.activeSelf);
		Host.RunFrame();
		Vector3 home = pots[0].transform.position;
		// Pressing a pot raises its sprite and paint to depth 3, turns off its collider and lets
		// it follow the pointer.
		Down(pots[0]);
		Assert.Equal(3, pots[0].GetComponent<UISprite>().depth);
		Assert.Equal(3, pots[0].transform.Find("Paint").GetComponent<UISprite>().depth);
		Assert.False(pots[0].GetComponent<Collider>().enabled);
		Host.SetPointer(Vector3.zero, true);
		Host.RunFrame();
		Assert.NotEqual(home, pots[0].transform.position);
		// Dropping A on B sends A home at depth 0 with its collider on and plays the paint sound.
		// 0.4 s into the pour, A's label reads 3L.
		Up(pots[0], pots[1]);
		Assert.Equal(home, pots[0].transform.position);
		Assert.Equal(0, pots[0].GetComponent<UISprite>().depth);
		Assert.True(pots[0].GetComponent<Collider>().enabled);
		Assert.Equal("m_paint", Sound());
		Host.RunSeconds(0.4f);
		Assert.Equal("3L", Text(pots[0]));
		// C, pressed while that pour runs, stays at depth 0, and its release over A changes
		// nothing. Once settled, A shows 2L, B is full at 5L with fill 1, and C still shows 2L. A
		// has poured 3 litres, the space left in B.
		Down(pots[2]);
		Assert.Equal(0, pots[2].GetComponent<UISprite>().depth);
		Up(pots[2], pots[0]);
		Host.RunSeconds(0.4f);
		Assert.Equal("2L", Text(pots[0]));
		Assert.Equal("5L", Text(pots[1]));
		Assert.Equal(1f, pots[1].transform.Find("Paint").GetComponent<UISprite>().fillAmount);
		Assert.Equal("2L", Text(pots[2]));
		// Pouring A's 2 litres into C gives 4L, lights C's halo, hides the trigger and shows the
		// end object. The game stays up for 4 s and has closed 1.6 s later, with control back.
		Drag(pots[0], pots[2]);
		Host.RunSeconds(0.55f);
		Assert.Equal("4L", Text(pots[2]));
		Assert.True(pots[2].transform.Find("Halo").GetComponent<UISprite>().alpha > 0f);
		Assert.False(game.m_triggerGame.activeSelf);
		Assert.True(game.m_ativeAtEnd[0].activeSelf);
		Host.RunSeconds(4f);
		Assert.True(game.gameObject.activeSelf);
		Host.RunSeconds(1.6f);
		Assert.False(game.gameObject.activeSelf);
		Assert.True(rig.m_player.CanControl());
	}

	[Fact]
	public void PaintQuitExitsAndPutsThePotsBack()
	{
		PaintGame game = null;
		ChapterRig rig = Chapter(r => game = MakePaint(r));
		game.gameObject.SetActive(true);
		Host.RunSeconds(0.8f);
		// The pour from A to B finishes while C is held. Quit then closes the game, hides the
		// panel, shows the trigger and puts the pots back to their starting litres.
		Drag(game.m_paintPots[0], game.m_paintPots[1]);
		Down(game.m_paintPots[2]);
		Host.RunSeconds(1f);
		Assert.Equal("2L", Text(game.m_paintPots[0]));
		game.Quit();
		Up(game.m_paintPots[2], null);
		Host.RunSeconds(1.6f);
		Assert.False(game.gameObject.activeSelf);
		Assert.False(game.m_panelGame.activeSelf);
		Assert.True(game.m_triggerGame.activeSelf);
		Assert.True(rig.m_player.CanControl());
		Assert.Equal("5L", Text(game.m_paintPots[0]));
		Assert.Equal("2L", Text(game.m_paintPots[1]));
		// After a relaunch C can be grabbed again, so the press held across Quit does not block a
		// new one.
		game.gameObject.SetActive(true);
		Host.RunSeconds(0.8f);
		Down(game.m_paintPots[2]);
		Assert.Equal(3, game.m_paintPots[2].GetComponent<UISprite>().depth);
	}

	private static Pipe MakePipe(string name, Transform parent, float start, params float[] good)
	{
		Pipe pipe = Make<Pipe>(name, parent);
		// The start angle is both stored and applied as the pipe's z rotation. Each pipe also gets
		// its accepted angles and a disabled Glow tween, expected to run once every pipe is right.
		pipe.m_startRotation = start;
		pipe.m_goodrotation = good;
		pipe.transform.localRotation = Quaternion.Euler(0f, 0f, start);
		pipe.m_tween = Off<TweenAlpha>("Glow", pipe.transform);
		return pipe;
	}

	[Fact]
	public void PipesAllTurnedRightStartTheNextGame()
	{
		PipesGame game = null;
		Pipe a = null, b = null;
		ChapterRig rig = Chapter(r =>
		{
			game = Inactive("Pipes").AddComponent<PipesGame>();
			game.gameObject.AddComponent<UIPanel>().alpha = 0f;
			game.m_animation = Inactive("Water", game.transform);
			game.m_nextGame = Inactive("NextGame");
			// A starts at 270 and accepts 0; B starts at 0 and accepts 90 or 270. C starts at
			// 359.6 against 0, yet the win below counts it as right.
			a = MakePipe("PipeA", game.transform, 270f, 0f);
			b = MakePipe("PipeB", game.transform, 0f, 90f, 270f);
			game.m_pipes = new[] { a, b, MakePipe("PipeC", game.transform, 359.6f, 0f) };
		});
		game.gameObject.SetActive(true);
		Host.RunFrame();
		Assert.False(rig.m_player.CanControl());
		// Control is taken, and the panel goes from alpha 0 to 1 within a second of activation.
		Assert.Equal(0f, game.GetComponent<UIPanel>().alpha);
		Host.RunSeconds(1f);
		Assert.Equal(1f, game.GetComponent<UIPanel>().alpha);
		// A turn adds 90° over about half a second: at 0.25 s B is between 40 and 50, at 0.55 s at
		// 90. A is still wrong, so the water stays hidden.
		b.PipeRotation();
		Host.RunSeconds(0.25f);
		Assert.InRange(b.transform.localEulerAngles.z, 40f, 50f);
		Host.RunSeconds(0.3f);
		Assert.Equal(90f, b.transform.localEulerAngles.z, 3);
		Assert.False(game.m_animation.activeSelf);
		// Reinit puts each pipe back at its start angle.
		game.Reinit();
		Assert.Equal(0f, b.transform.localEulerAngles.z, 3);
		Assert.Equal(270f, a.transform.localEulerAngles.z, 3);
		// Turning B to 90 and A from 270 to 0 solves the set, so the water and both glows start.
		// The all-pipes sound follows 0.3 s later, and 1.8 s after that control returns and the
		// next game replaces this one.
		b.PipeRotation();
		a.PipeRotation();
		Host.RunSeconds(0.55f);
		Assert.True(game.m_animation.activeSelf);
		Assert.True(a.m_tween.enabled && b.m_tween.enabled);
		Host.RunSeconds(0.3f);
		Assert.Equal("m_allPipes", Sound());
		Host.RunSeconds(1.8f);
		Assert.True(rig.m_player.CanControl());
		Assert.True(game.m_nextGame.activeSelf);
		Assert.False(game.gameObject.activeSelf);
	}

	private static Transport Carrier(Transform parent, eTransportType type, int benefit, int max)
	{
		// The transport is named after its type, carries its value in m_benefit and how many can
		// be placed in m_maxTransport. It also gets a Picto sprite and a Counter label that reads
		// like x2.
		Transport t = Make<Transport>(type.ToString(), parent);
		t.m_type = type;
		t.m_benefit = benefit;
		t.m_maxTransport = max;
		Make<UISprite>("Picto", t.transform);
		Make<UILabel>("Counter", t.transform);
		return t;
	}

	private static Continent Area(string name, Transform parent, eTransportType good, eTransportType medium, eTransportType bad)
	{
		// The continent is tagged Continent and given one good, one medium and one bad transport
		// type, with hidden verdict pictos.
		Continent c = Make<Continent>(name, parent);
		c.gameObject.tag = "Continent";
		c.m_goodTransport = good;
		c.m_mediumTransports = new[] { medium };
		c.m_badTransports = new[] { bad };
		Make<UISprite>("PictoTransport", c.transform);
		foreach (string f in new[] { "PictoGood", "PictoMedium", "PictoWrong" }) Off<TweenScale>(f, c.transform);
		return c;
	}

	private static ExpeditionGame MakeExpedition(ChapterRig rig)
	{
		ExpeditionGame g = Inactive("Expedition").AddComponent<ExpeditionGame>();
		g.m_audio = g.gameObject.AddComponent<AudioSource>();
		g.m_dialogID = "Expedition";
		g.m_helpID = "ExpeditionHelp";
		g.m_camScene = Inactive("ExpeditionCamera");
		g.m_game = Inactive("Board", g.transform);
		Transform board = g.m_game.transform;
		g.m_resetButton = Make("ResetButton", board);
		g.m_toActive = new[] { Inactive("Scenery") };
		g.m_tweenDialog = Fade("Bubble", g.transform);
		g.m_fading = rig.m_ui.m_fading.GetComponent<TweenAlpha>();
		g.m_helpMsg = Fade("Help", g.transform);
		Make<UILabel>("Label", g.m_helpMsg.transform);
		g.m_icon = Make<UISprite>("Icon", g.transform);
		g.m_labelGains = Make<UILabel>("Gains", board);
		g.m_juanDialog = Make<UILabel>("Juan", g.transform);
		// Plane: worth 199 200, one available. Boat: 800, one. Truck: 24 680, two. Europe rates
		// the plane good, the truck medium and the boat bad; Asia rates the boat good, the plane
		// medium and the truck bad.
		g.m_plane = Carrier(board, eTransportType.Plane, 199200, 1);
		g.m_boat = Carrier(board, eTransportType.Boat, 800, 1);
		g.m_truck = Carrier(board, eTransportType.Truck, 24680, 2);
		g.m_continents = new[]
		{
			Area("Europe", board, eTransportType.Plane, eTransportType.Truck, eTransportType.Boat),
			Area("Asia", board, eTransportType.Boat, eTransportType.Plane, eTransportType.Truck)
		};
		return g;
	}

	[Fact]
	public void ExpeditionPlacesTransportsUntil200000()
	{
		ExpeditionGame g = null;
		ChapterRig rig = Chapter(r => g = MakeExpedition(r));
		// With voice sound on, the intro line is expected to play at volume 1.
		GameState.s_voiceSound = true;
		Continent europe = g.m_continents[0], asia = g.m_continents[1];
		g.gameObject.SetActive(true);
		Host.RunFrame();
		Assert.False(rig.m_player.CanControl());
		// The camera is on after 1 s, and the intro dialog with its first voice clip is up after
		// 2.5 s. PassIntro then shows the board within 0.8 s.
		Host.RunSeconds(1f);
		Assert.True(g.m_camScene.activeSelf);
		Host.RunSeconds(1.5f);
		Assert.Equal("Envoyez un transport sur chaque continent.", g.m_juanDialog.text);
		Assert.Equal("Expedition_0", g.m_audio.clip.name);
		Assert.True(g.m_audio.isPlaying && g.m_audio.volume == 1f);
		g.PassIntro();
		Host.RunSeconds(0.8f);
		Assert.True(g.m_game.activeSelf);
		Host.RunFrame();
		// Pressing the truck shows its icon and drops its counter from x2 to x1 while it is held.
		Down(g.m_truck);
		Assert.Equal("x1", Text(g.m_truck, "Counter"));
		Assert.True(g.m_icon.gameObject.activeSelf);
		Assert.Equal("ui_minijeu_map_transport_camion", g.m_icon.spriteName);
		// A medium match earns half the value: 24 680 / 2 = 12 340. Amounts print with space
		// thousands separators and a trailing $.
		Up(g.m_truck, europe);
		Assert.False(g.m_icon.gameObject.activeSelf);
		Assert.Equal("12 340 $", g.m_labelGains.text);
		Assert.Equal("m_truckMedium", Sound());
		// A bad match plays the wrong sound, adds nothing and leaves the help label empty;
		// dragging Asia away after it leaves the truck counter at x1 and the gains unchanged.
		Drag(g.m_truck, asia);
		Assert.Equal("m_transportWrong", Sound());
		Host.RunFrame();
		Assert.Equal("", Text(g.m_helpMsg));
		Drag(asia, null);
		Assert.Equal("x1", Text(g.m_truck, "Counter"));
		Assert.Equal("12 340 $", g.m_labelGains.text);
		// A good match adds the full value, 12 340 + 800 = 13 140, and the help label then shows a
		// message.
		Drag(g.m_boat, asia);
		Assert.Equal("13 140 $", g.m_labelGains.text);
		Assert.Equal("m_boatGood", Sound());
		Host.RunFrame();
		Assert.Equal("Certains transports ne conviennent pas.", Text(g.m_helpMsg));
		// Clearing Europe's truck leaves 0 $ rather than 800. The plane's good match then gives
		// 199 200 + 800 = 200 000, which ends the game with the reset button hidden.
		Drag(europe, null);
		Assert.Equal("0 $", g.m_labelGains.text);
		Drag(g.m_plane, europe);
		Assert.Equal("200 000 $", g.m_labelGains.text);
		Assert.False(g.m_resetButton.activeSelf);
		// 3.1 s later the scenery is shown, the game camera is off and the book panel is back; 1 s
		// after that control returns and the game object is off.
		Host.RunSeconds(3.1f);
		Assert.True(g.m_toActive[0].activeSelf);
		Assert.False(g.m_camScene.activeSelf);
		Assert.Equal(1f, rig.m_book.GetComponent<UIPanel>().alpha);
		Host.RunSeconds(1f);
		Assert.True(rig.m_player.CanControl());
		Assert.False(g.gameObject.activeSelf);
	}

	[Fact]
	public void ExpeditionHelpWaits30SecondsAndResetEmptiesTheBoard()
	{
		ExpeditionGame g = null;
		Chapter(r => g = MakeExpedition(r));
		// With voice sound off, the dialog audio starts at volume 0.
		GameState.s_voiceSound = false;
		g.gameObject.SetActive(true);
		Assert.Equal(0f, g.m_audio.volume);
		g.PassIntro();
		Host.RunSeconds(0.8f);
		Host.RunFrame();
		// Dropping the plane on nothing leaves its counter at x1.
		Drag(g.m_plane, null);
		Assert.Equal("x1", Text(g.m_plane, "Counter"));
		Drag(g.m_truck, g.m_continents[0]);
		Drag(g.m_boat, g.m_continents[1]);
		UISprite help = g.m_helpMsg.GetComponent<UISprite>();
		// The help is fully shown 0.6 s after the last drop and gone 5 s later. It is still hidden
		// at 29.6 s and back at 30.7 s.
		Host.RunSeconds(0.6f);
		Assert.Equal(1f, help.alpha);
		Host.RunSeconds(5f);
		Assert.Equal(0f, help.alpha);
		Host.RunSeconds(24f);
		Assert.Equal(0f, help.alpha);
		Host.RunSeconds(1.1f);
		Assert.Equal(1f, help.alpha);
		// Reset clears the gains, restores the truck to x2 and empties both continents, hiding
		// their transport pictos.
		g.Reset();
		Assert.Equal("0 $", g.m_labelGains.text);
		Assert.Equal("x2", Text(g.m_truck, "Counter"));
		Assert.False(g.m_continents[0].ContainsTransport() || g.m_continents[1].ContainsTransport());
		Assert.False(g.m_continents[0].transform.Find("PictoTransport").gameObject.activeSelf);
	}
}
