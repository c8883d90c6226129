/*
 * Plays three puzzle mini-games through to their end against a built chapter scene: a needle
 * board, a gas-leak clamp game and a light-mixing game. The checks cover player control, fades,
 * sounds and end states. Each test builds a fresh scene through MakeGame, which leaves the game
 * inactive so that activating it stands in for its launcher. Host.RunFrame and Host.RunSeconds
 * advance time, so the timings asserted below are windows around each game's tweens and delays.
 * The rig sits in a static field that every MakeGame call replaces, so helpers and asserts read
 * the chapter built last.
 */
using UnityEngine;
using Xunit;

public class MiniGamesTests
{
	/// <summary>
	/// Set anew by each MakeGame call; tests reach the player, UI and book through it once the game
	/// is built.
	/// </summary>
	private static ChapterRig s_rig;

	// A chapter whose scene also holds the game, inactive until its launcher enables it.
	private static T MakeGame<T>(System.Func<T> build) where T : Component
	{
		// The host and global game state are reset before a new rig is made, so nothing from an
		// earlier test's scene carries over. The game is switched off inside the scene callback,
		// so its start logic runs only when a test activates it. One frame after landing lets the
		// chapter settle first.
		Host.Reset();
		GameState.Reinit();
		T game = null;
		s_rig = new ChapterRig();
		Host.MakeScene(() => { s_rig.Build(); game = build(); game.gameObject.SetActive(false); });
		s_rig.Land();
		Host.RunFrame();
		return game;
	}

	private static Needle MakeNeedle(Transform board, int start, int good, int direct, int indirect)
	{
		// The needle gets a disabled VoyantFalse warning child and a disabled 0.3 s Cursor tween
		// whose finish calls EndTween; the tests expect the cursor's local x to settle at value ×
		// 29.5 once that tween has run.
		Needle needle = ChapterRig.Make<Needle>("Needle", board);
		needle.m_currentValue = start;
		needle.m_goodValue = good;
		needle.m_directAmount = direct;
		needle.m_indirectAmount = indirect;
		ChapterRig.Inactive("VoyantFalse", needle.transform);
		TweenPosition cursor = ChapterRig.Make<TweenPosition>("Cursor", needle.transform);
		cursor.duration = 0.3f;
		cursor.enabled = false;
		cursor.AddOnFinished(needle.EndTween);
		return needle;
	}

	private static BoardGame MakeBoard()
	{
		return MakeGame(() =>
		{
			BoardGame board = ChapterRig.Make<BoardGame>("Board");
			// The board panel starts at alpha 0, and the tests expect it to be fully shown one
			// second after activation.
			board.gameObject.AddComponent<UIPanel>().alpha = 0f;
			board.m_animMachine = ChapterRig.Inactive("AnimMachine");
			board.m_button = ChapterRig.Inactive("Button");
			board.m_soundMachine = ChapterRig.Inactive("SoundMachine");
			board.m_clue = ChapterRig.Inactive("Clue");
			board.m_machineAnimator = ChapterRig.Make<Animator>("Machine");
			board.m_tweenRun = board.m_machineAnimator.gameObject.AddComponent<TweenPosition>();
			board.m_tweenRun.enabled = false;
			// First needle: start 8, target 2, direct step 4, indirect step 1. Second needle:
			// start 2, target 7, direct step 10, indirect step -5.
			board.m_needles = new[] { MakeNeedle(board.transform, 8, 2, 4, 1), MakeNeedle(board.transform, 2, 7, 10, -5) };
			return board;
		});
	}

	/// <summary>
	/// The tests expect the warning light on at value 9 against a target of 2, and off when the
	/// needle sits on its target.
	/// </summary>
	private static bool Lit(Needle needle) { return needle.transform.Find("VoyantFalse").gameObject.activeSelf; }

	[Fact]
	public void NeedleBoardWonRunsTheMachineAndShowsTheClue()
	{
		BoardGame board = MakeBoard();
		Needle first = board.m_needles[0], second = board.m_needles[1];
		// Activating the board takes control from the player and starts the screen fade at once.
		board.gameObject.SetActive(true);
		Host.RunFrame();
		Assert.False(s_rig.m_player.CanControl());
		Assert.True(s_rig.m_ui.m_fading.GetComponent<UISprite>().alpha > 0f);
		Host.RunSeconds(1f);
		Assert.Equal(1f, board.GetComponent<UIPanel>().alpha);

		// Two direct steps take the first needle from 8 to its target of 2; after 0.5 s the cursor
		// is at 2 × 29.5 = 59 and the warning light is off.
		first.ChangeDirect();
		first.ChangeDirect();
		Assert.Equal(2, first.m_currentValue);
		Host.RunSeconds(0.5f);
		Assert.Equal(2 * 29.5f, first.transform.Find("Cursor").localPosition.x, 3);
		Assert.False(Lit(first));

		// One indirect step takes the second needle from 2 to 7, so both needles sit on their
		// targets; half a second later the machine animator runs with its sound object shown.
		second.ChangeIndirect();
		Assert.Equal(7, second.m_currentValue);
		Host.RunSeconds(0.5f);
		Assert.True(board.m_machineAnimator.GetBool("IsRunning"));
		Assert.True(board.m_soundMachine.activeSelf);
		// 1.2 s later the board panel is faded out and the machine animation is shown; after
		// another 4.2 s control returns, the clue is revealed and the board has switched itself
		// off.
		Host.RunSeconds(1.2f);
		Assert.Equal(0f, board.GetComponent<UIPanel>().alpha);
		Assert.True(board.m_animMachine.activeSelf);
		Host.RunSeconds(4.2f);
		Assert.True(s_rig.m_player.CanControl());
		Assert.True(board.m_clue.activeSelf);
		Assert.False(board.gameObject.activeSelf);
	}

	[Fact]
	public void NeedleWrongBoardShowsTheButtonAndPutsTheNeedlesBack()
	{
		BoardGame board = MakeBoard();
		Needle first = board.m_needles[0];
		board.gameObject.SetActive(true);
		Host.RunSeconds(1f);
		// One indirect step moves the first needle from 8 to 9, away from its target of 2, so its
		// warning light is on once the cursor tween ends.
		first.ChangeIndirect();
		Host.RunSeconds(0.5f);
		Assert.Equal(9, first.m_currentValue);
		Assert.True(Lit(first));
		Needle second = board.m_needles[1];
		second.ChangeDirect();
		second.ChangeIndirect();
		Assert.Equal(7, second.m_currentValue);

		// Checking with a wrong needle shows the retry button. While the button is up, a further
		// indirect step leaves the value at 9. Within 0.6 s the needle is back at its start of 8,
		// the button is hidden and the board still counts as started.
		board.CheckResult();
		Assert.True(board.m_button.activeSelf);
		first.ChangeIndirect();
		Assert.Equal(9, first.m_currentValue);
		Host.RunSeconds(0.6f);
		Assert.Equal(8, first.m_currentValue);
		Assert.False(board.m_button.activeSelf);
		Assert.True(board.m_isStarted);
		Host.RunSeconds(0.5f);
		// The cursor then follows the restored value: 8 × 29.5 = 236.
		Assert.Equal(8 * 29.5f, first.transform.Find("Cursor").localPosition.x, 3);
	}

	private static GasGame MakeGas()
	{
		return MakeGame(() =>
		{
			GasGame gas = ChapterRig.Make<GasGame>("GasGame");
			gas.m_3DCamera = ChapterRig.Inactive("GasCamera");
			gas.m_buttons = ChapterRig.Inactive("Buttons");
			// The gas cloud starts playing and carries a collider; the test expects both to stop
			// only once both pipes are fixed.
			gas.m_GasCloud = ChapterRig.Make<ParticleSystem>("GasCloud");
			gas.m_GasCloud.gameObject.AddComponent<BoxCollider>();
			gas.m_GasCloud.Play();
			gas.m_bigPipe = MakePipe("BigPipe");
			gas.m_smallPipe = MakePipe("SmallPipe");
			gas.m_pinceTrs = ChapterRig.Make("Pince").transform;
			// The clamp starts at Euler (-90, 180, 0). The corner points are TopLeft (-1, 1) and
			// BottomRight (1, -1), and moving right is expected to leave the clamp's x between 1
			// and 1.03.
			gas.m_pinceTrs.eulerAngles = new Vector3(-90f, 180f, 0f);
			gas.m_topLeftTrs = ChapterRig.Make("TopLeft").transform;
			gas.m_topLeftTrs.position = new Vector3(-1f, 1f, 0f);
			gas.m_bottomRightTrs = ChapterRig.Make("BottomRight").transform;
			gas.m_bottomRightTrs.position = new Vector3(1f, -1f, 0f);
			gas.m_diode = ChapterRig.Make("Diode").transform;
			gas.m_fading = ChapterRig.Make<TweenAlpha>("GasFade");
			gas.m_fading.enabled = false;
			// The launcher's near icon is expected on before the game and off after a finished
			// game.
			gas.m_gameLauncher = ChapterRig.Make<ActionObject>("Launcher");
			gas.m_gameLauncher.transform.position = new Vector3(1f, 0f, 0f);
			ChapterRig.Inactive("IconNear", gas.m_gameLauncher.transform);
			ChapterRig.Inactive("IconFar", gas.m_gameLauncher.transform);
			return gas;
		});
	}

	private static GasPipe MakePipe(string name)
	{
		// Each pipe gets an Animator and an AudioSource with the Close clip, which is expected to
		// play when the pipe is fixed. It also gets a playing leak particle system and a leak
		// sound object, both expected to stop on the fix.
		GasPipe pipe = ChapterRig.Make<GasPipe>(name);
		pipe.gameObject.AddComponent<Animator>();
		pipe.gameObject.AddComponent<AudioSource>().clip = ChapterRig.Clip("Close");
		pipe.m_gasLeak = ChapterRig.Make<ParticleSystem>("Leak", pipe.transform);
		pipe.m_gasLeak.Play();
		pipe.m_leakSound = ChapterRig.Make("LeakSound", pipe.transform);
		return pipe;
	}

	/// <summary>
	/// Returns the sounds manager's AudioSource at index 4, the one the clamp's movement loop is
	/// expected to use.
	/// </summary>
	private static AudioSource LoopAudio() { return SoundsManager.s_instance.GetComponents<AudioSource>()[4]; }

	[Fact]
	public void GasLeakFixedWithTheClampEndsTheGame()
	{
		GasGame gas = MakeGas();
		Assert.True(gas.m_gameLauncher.transform.Find("IconNear").gameObject.activeSelf);
		gas.gameObject.SetActive(true);
		Host.RunSeconds(0.8f);
		Assert.False(s_rig.m_player.CanControl());
		Assert.True(gas.m_3DCamera.activeSelf && gas.m_buttons.activeSelf);
		Assert.Equal(0f, s_rig.m_book.GetComponent<UIPanel>().alpha);

		// A button with x axis 1, held for two seconds, moves the clamp right; the movement loop
		// plays while it is held and has stopped half a second after release.
		ButtonControl right = ChapterRig.Make<ButtonControl>("Right");
		right.m_xAxis = 1;
		right.SendMessage("OnPress", true);
		Host.RunSeconds(2f);
		Assert.InRange(gas.m_pinceTrs.position.x, 1f, 1.03f);
		Assert.Equal("m_movingBox", LoopAudio().clip.name);
		Assert.True(LoopAudio().isPlaying);
		right.SendMessage("OnPress", false);
		Host.RunSeconds(0.5f);
		Assert.False(LoopAudio().isPlaying);

		// Fixing the big pipe, called twice here, plays its close sound and stops its leak and
		// leak sound. The cloud keeps playing until the small pipe is fixed too, which also stops
		// the cloud's collider and turns the diode to y 180.
		gas.FixBigPipe();
		gas.FixBigPipe();
		Assert.True(gas.m_bigPipe.GetComponent<AudioSource>().isPlaying);
		Assert.False(gas.m_bigPipe.m_gasLeak.isPlaying || gas.m_bigPipe.m_leakSound.activeSelf);
		Assert.True(gas.m_GasCloud.isPlaying);
		gas.FixSmallPipe();
		Assert.False(gas.m_GasCloud.isPlaying || gas.m_GasCloud.GetComponent<Collider>().enabled);
		Assert.Equal(180f, gas.m_diode.eulerAngles.y, 3);
		// After a finished game, Quit leaves the game active for at least 2 s and has closed it by
		// 4.6 s. By then control is back, the book panel is shown and the launcher's near icon is
		// hidden.
		gas.Quit();
		Host.RunSeconds(2f);
		Assert.True(gas.gameObject.activeSelf);
		Host.RunSeconds(2.6f);
		Assert.False(gas.gameObject.activeSelf);
		Assert.True(s_rig.m_player.CanControl());
		Assert.Equal(1f, s_rig.m_book.GetComponent<UIPanel>().alpha);
		Assert.False(gas.m_gameLauncher.transform.Find("IconNear").gameObject.activeSelf);
	}

	[Fact]
	public void GasLeakQuitWhileAPipeLeaksExits()
	{
		GasGame gas = MakeGas();
		gas.gameObject.SetActive(true);
		Host.RunSeconds(0.8f);
		gas.FixBigPipe();
		// Quitting with only the big pipe fixed closes the game and its camera within 1.6 s and
		// leaves the cloud playing.
		gas.Quit();
		Host.RunSeconds(1.6f);
		Assert.False(gas.gameObject.activeSelf || gas.m_3DCamera.activeSelf);
		Assert.True(s_rig.m_player.CanControl());
		Assert.True(gas.m_GasCloud.isPlaying);
	}

	[Fact]
	public void LightMixingShowsTheMixOfTheLitColours()
	{
		LightGame game = MakeGame(() =>
		{
			LightGame light = ChapterRig.Make<LightGame>("LightGame");
			light.m_camera = ChapterRig.Inactive("LightCamera");
			light.m_panelButtons = ChapterRig.Inactive("Buttons");
			light.m_redLight = ChapterRig.Inactive("Red");
			light.m_greenLight = ChapterRig.Inactive("Green");
			light.m_blueLight = ChapterRig.Inactive("Blue");
			light.m_board = ChapterRig.Make("Board").transform;
			light.m_fading = ChapterRig.Make<TweenAlpha>("LightFade");
			light.m_fading.enabled = false;
			light.m_light = ChapterRig.Make<Light>("Light");
			light.m_light.gameObject.SetActive(false);
			return light;
		});
		game.gameObject.SetActive(true);
		Host.RunSeconds(0.8f);
		Assert.False(s_rig.m_player.CanControl());
		Assert.True(game.m_camera.activeSelf && game.m_panelButtons.activeSelf);

		// Each Clic toggles one coloured light, and the light colour is the sum of those on: red
		// gives (1,0,0), red with blue (1,0,1), all three white. The board's rotation is
		// Euler(-90, 180, 90) with red and blue, and Euler(-90, 180, -90) with all three.
		game.ClicRed();
		Assert.Equal(new Color(1, 0, 0), game.m_light.color);
		game.ClicBlue();
		Assert.Equal(new Color(1, 0, 1), game.m_light.color);
		Assert.True(game.m_board.rotation == Quaternion.Euler(-90f, 180f, 90f));
		game.ClicGreen();
		Assert.Equal(new Color(1, 1, 1), game.m_light.color);
		Assert.True(game.m_board.rotation == Quaternion.Euler(-90f, 180f, -90f));
		// Clicking a lit colour again turns it off and hides its light object; with no colour
		// left, the Light object itself is switched off.
		game.ClicRed();
		Assert.Equal(new Color(0, 1, 1), game.m_light.color);
		Assert.False(game.m_redLight.activeSelf);
		game.ClicGreen();
		Assert.Equal(new Color(0, 0, 1), game.m_light.color);
		game.ClicBlue();
		Assert.False(game.m_light.gameObject.activeSelf);

		// Quit closes the game and its camera within 1.6 s and gives control back.
		game.Quit();
		Host.RunSeconds(1.6f);
		Assert.False(game.gameObject.activeSelf || game.m_camera.activeSelf);
		Assert.True(s_rig.m_player.CanControl());
	}
}
