/*
 * Plays the cinematic scenes (the opening Cinematic, Ending, CatchScene and UICityEnd) against the
 * host clock and checks what they show at given times. Begin resets the host, uses a new temporary
 * data path, reinitialises GameState with the sound and voice flags set together, and registers
 * builders for 08-Transition and for a chapter scene holding only a Port object. Each test builds
 * its scene through Host.MakeScene, wiring the component's fields to small objects made here. At
 * then moves time to absolute Time.time targets, so the asserts read as a timeline. Shown text is
 * compared with TextManager dialog lines by id and index.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

public class CinematicTests
{
	private static void Begin(bool sound = true)
	{
		Host.Reset();
		Host.SetDataPath(Directory.CreateTempSubdirectory().FullName);
		GameState.Reinit();
		// Both flags follow one argument, so the mute tests turn global sound and voice off
		// together.
		GameState.s_globalSound = GameState.s_voiceSound = sound;
		Host.RegisterScene("08-Transition", ChapterRig.MakeTransition);
		Host.RegisterScene(ChapterRig.s_chapterScene, () => ChapterRig.Make("Port"));
	}

	/// <summary>
	/// Runs the host for the gap to the target time, so At(2.7f) after At(1.9f) runs 0.8 s. Targets
	/// are therefore given in rising order within a test.
	/// </summary>
	private static void At(float time) { Host.RunSeconds(time - Time.time); }

	/// <summary>
	/// Tests compare labels against the loaded dialog text instead of fixed strings.
	/// </summary>
	private static string Line(string id, int i) { return TextManager.s_instance.GetDialogByID(id).DialogLines[i].Text; }

	/// <summary>
	/// The tween starts disabled, so any alpha change comes from the scene under test enabling or
	/// playing it.
	/// </summary>
	private static TweenAlpha Fade(string name, float from, float to)
	{
		TweenAlpha t = ChapterRig.Make<UISprite>(name).gameObject.AddComponent<TweenAlpha>();
		t.from = from;
		t.to = to;
		t.duration = 0.5f;
		t.enabled = false;
		return t;
	}

	/// <summary>
	/// An inactive orthographic camera that pans from (0, 0, -10) to (6, 0, -10) while zooming from
	/// size 5 to size 2 over the given duration. Its text times count from the shot's start.
	/// </summary>
	private static CinematicCamera Shot(float duration, params float[] times)
	{
		CinematicCamera cam = ChapterRig.Inactive("Shot").AddComponent<CinematicCamera>();
		cam.gameObject.AddComponent<Camera>().orthographic = true;
		cam.m_startPos = ChapterRig.Make("Start").transform;
		cam.m_endPos = ChapterRig.Make("End").transform;
		cam.transform.position = cam.m_startPos.position = new Vector3(0f, 0f, -10f);
		cam.m_endPos.position = new Vector3(6f, 0f, -10f);
		cam.m_startZoom = 5f;
		cam.m_endZoom = 2f;
		cam.m_duration = duration;
		cam.m_timeTexts = times;
		return cam;
	}

	// Shots: 3 s (lines at 0.5, 2), 2 s (line at 1), 2 s (lines at 0.5, 1); shot 1 starts at ~2.02 s.
	private static Cinematic MakeCinematic(bool sound = true)
	{
		Begin(sound);
		Cinematic c = null;
		Host.MakeScene(() =>
		{
			ChapterRig.MakeManagers(ChapterRig.s_chapterScene);
			c = ChapterRig.Make<Cinematic>("Cinematic");
			c.m_ortho = true;
			c.m_audioSource = c.gameObject.AddComponent<AudioSource>();
			c.m_quitBt = ChapterRig.Make("QuitBt");
			c.m_quitLabel = ChapterRig.Inactive("QuitLabel");
			c.m_text = ChapterRig.Make<UILabel>("Text");
			c.m_tweenAlpha = Fade("Fade", 1f, 0f);
			c.m_camera1 = Shot(3f, 0.5f, 2f);
			c.m_camera2 = Shot(2f, 1f);
			c.m_camera3 = Shot(2f, 0.5f, 1f);
		});
		return c;
	}

	[Fact]
	public void OpeningCinematicPlaysItsShotsWithTheirLinesThenLoadsTheNextLevel()
	{
		Cinematic c = MakeCinematic();
		// Before 2 s the first shot is active but has not moved, and no line is shown.
		At(1.9f);
		Assert.True(c.m_camera1.gameObject.activeSelf);
		Assert.Equal(0f, c.m_camera1.transform.position.x);
		Assert.Equal("", c.m_text.text);
		At(2.7f);
		Assert.Equal(Line("Cinematic", 0), c.m_text.text);
		Assert.Equal("Cinematic_0", c.m_audioSource.clip.name);
		Assert.True(c.m_audioSource.isPlaying);
		// At 3.5 s, about 1.48 s into the 3 s shot, pan and zoom are near halfway: x close to 3 of
		// 6, and size close to 3.5 between 5 and 2.
		At(3.5f);
		Assert.InRange(c.m_camera1.transform.position.x, 2.8f, 3.2f);
		Assert.InRange(c.m_camera1.GetComponent<Camera>().orthographicSize, 3.4f, 3.6f);
		At(4.5f);
		Assert.Equal(Line("Cinematic", 1), c.m_text.text);
		At(5.3f);
		Assert.Equal("", c.m_text.text);
		// Each later shot replaces the one before it, and line numbers continue across shots: 2 in
		// the second shot, then 3 and 4 in the third.
		At(7f);
		Assert.False(c.m_camera1.gameObject.activeSelf);
		Assert.True(c.m_camera2.gameObject.activeSelf);
		Assert.Equal(Line("Cinematic", 2), c.m_text.text);
		At(9.5f);
		Assert.True(c.m_camera3.gameObject.activeSelf);
		Assert.Equal(Line("Cinematic", 3), c.m_text.text);
		At(10f);
		Assert.Equal(Line("Cinematic", 4), c.m_text.text);
		Assert.Equal("Cinematic_4", c.m_audioSource.clip.name);
		// After the last shot, 08-Transition becomes active between 13.3 and 13.55 s, and the
		// chapter scene follows by 14.5 s.
		At(13.3f);
		Assert.False(c.m_camera3.gameObject.activeSelf);
		Assert.NotEqual("08-Transition", SceneManager.GetActiveScene().name);
		At(13.55f);
		Assert.Equal("08-Transition", SceneManager.GetActiveScene().name);
		At(14.5f);
		Assert.Equal(ChapterRig.s_chapterScene, SceneManager.GetActiveScene().name);
	}

	[Fact]
	public void CinematicSkipsOnASecondTapWithinThreeSecondsAndMutesWithSoundOff()
	{
		Cinematic c = MakeCinematic(false);
		Host.RunFrame();
		// With sound off, the AudioSource is expected at volume 0 after the first frame.
		Assert.Equal(0f, c.m_audioSource.volume);
		// A first Stop shows the quit label. By 4 s, 3.5 s later, the label has gone again, so the
		// next Stop counts as a first tap once more.
		At(0.5f);
		c.Stop();
		Assert.True(c.m_quitLabel.activeSelf);
		At(4f);
		Assert.False(c.m_quitLabel.activeSelf);
		c.Stop();
		Assert.True(c.m_quitLabel.activeSelf);
		// A Stop 0.5 s after the previous one is a second tap within three seconds. The label
		// goes, the camera stops panning, the quit button hides and 08-Transition is active by 5.3
		// s.
		At(4.5f);
		float x = c.m_camera1.transform.position.x;
		c.Stop();
		Assert.False(c.m_quitLabel.activeSelf);
		At(5.2f);
		Assert.Equal(x, c.m_camera1.transform.position.x);
		Assert.False(c.m_quitBt.activeSelf);
		At(5.3f);
		Assert.Equal("08-Transition", SceneManager.GetActiveScene().name);
	}

	[Fact]
	public void CinematicLogsAnErrorUnderFiveLinesAndIgnoresExtraTextTimes()
	{
		Cinematic c = MakeCinematic();
		TextManager.s_instance.GetDialogByID("Cinematic").DialogLines.RemoveAt(4);
		StringWriter errors = new StringWriter();
		TextWriter console = Console.Error;
		Console.SetError(errors);
		// The error stream is restored in finally, so a failing run cannot leave later tests
		// writing into this StringWriter.
		try { At(10.2f); }
		finally { Console.SetError(console); }
		Assert.Equal("Cinematic : missing lines", errors.ToString().Trim());
		Assert.Equal(Line("Cinematic", 3), c.m_text.text);
	}

	[Fact]
	public void EndingPlaysItsLinesPansThenResetsTheGameAndLoadsTheMenu()
	{
		Begin();
		Host.RegisterScene("01-Menu", ChapterRig.MakeMenu);
		Ending e = null;
		Host.MakeScene(() =>
		{
			ChapterRig.MakeManagers(ChapterRig.s_chapterScene);
			e = ChapterRig.Make<Ending>("Ending");
			e.m_startPos = ChapterRig.Make("Start").transform;
			e.m_endPos = ChapterRig.Make("End").transform;
			e.m_endPos.position = new Vector3(9f, 0f, 0f);
			e.m_blackFading = Fade("Black", 1f, 0f);
			e.m_whiteFading = Fade("White", 0f, 1f);
			e.m_firstScreen = ChapterRig.Make("FirstScreen");
			e.m_camera = ChapterRig.Inactive("Camera");
			e.m_camera.AddComponent<Camera>();
			e.m_endMsg = ChapterRig.Inactive("EndMsg");
			e.m_audioSource = e.gameObject.AddComponent<AudioSource>();
			e.m_text = ChapterRig.Make<UILabel>("Text");
		});
		// A save at scene index 2 is written first. It is still there at 14.5 s and gone by 16.2
		// s, when m_currentScene reads -1, and the menu is active by 16.6 s.
		GameManager.s_instance.m_currentScene = 2;
		GameManager.s_instance.SaveGame();
		UIRect black = e.m_blackFading.GetComponent<UIRect>();
		At(1f);
		Assert.Contains("Blake-Cinematique-Fin", Analytics.gua.m_screenHits);
		Assert.Equal(Line("Ending", 0), e.m_text.text);
		Assert.Equal("Ending_0", e.m_audioSource.clip.name);
		Assert.Equal(0f, black.alpha);
		At(2.5f);
		Assert.Equal(Line("Ending", 1), e.m_text.text);
		Assert.True(e.m_audioSource.isPlaying);
		At(4.6f);
		Assert.Equal("", e.m_text.text);
		Assert.True(e.m_whiteFading.GetComponent<UIRect>().alpha > 0.5f);
		Assert.True(e.m_firstScreen.activeSelf);
		At(6f);
		Assert.False(e.m_firstScreen.activeSelf);
		Assert.True(e.m_camera.activeSelf);
		Assert.Equal(Line("Ending", 2), e.m_text.text);
		Assert.Equal("Ending_2", e.m_audioSource.clip.name);
		// The camera pans toward the end point at x 9: about halfway at 9.5 s and there by 14.5 s.
		// The black sprite is back at alpha 1 by 13.3 s, before the end message appears.
		At(9.5f);
		Assert.InRange(e.m_camera.transform.position.x, 4.3f, 4.7f);
		At(13.3f);
		Assert.Equal(1f, black.alpha);
		Assert.False(e.m_endMsg.activeSelf);
		At(14.5f);
		Assert.True(e.m_endMsg.activeSelf);
		Assert.Equal(9f, e.m_camera.transform.position.x);
		Assert.True(StorageManager.FileExist());
		At(16.2f);
		Assert.False(StorageManager.FileExist());
		Assert.Equal(-1, GameManager.s_instance.m_currentScene);
		At(16.6f);
		Assert.Equal("01-Menu", SceneManager.GetActiveScene().name);
	}

	[Fact]
	public void CatchSceneSeizesTheHeroThenEndsTheChapterAndMutesWithVoiceOff()
	{
		Begin(false);
		ChapterRig rig = new ChapterRig();
		CatchScene c = null;
		Host.MakeScene(() =>
		{
			rig.Build();
			c = ChapterRig.Inactive("CatchScene").AddComponent<CatchScene>();
			c.m_camera = ChapterRig.Inactive("CatchCamera");
			c.m_juanAnimator = ChapterRig.Make<Animator>("Juan");
			c.m_doorAnimator = ChapterRig.Make<Animator>("Door");
			c.m_audioSource = c.gameObject.AddComponent<AudioSource>();
			c.m_label = ChapterRig.Inactive("CatchLabel").AddComponent<UILabel>();
			c.m_idText = "Catch";
		});
		// The rig is landed before time runs, and control is still on at 1 s while the catch
		// object stays inactive.
		rig.Land();
		At(1f);
		Assert.True(rig.m_player.CanControl());
		// Activating the CatchScene object starts the sequence. With voice off, its AudioSource is
		// expected muted at once.
		c.gameObject.SetActive(true);
		Assert.Equal(0f, c.m_audioSource.volume);
		At(4.9f);
		Assert.False(c.m_camera.activeSelf);
		At(5.1f);
		Assert.True(c.m_camera.activeSelf);
		Assert.False(rig.m_player.CanControl());
		Assert.Equal(0f, rig.m_book.GetComponent<UIPanel>().alpha);
		Assert.False(c.m_doorAnimator.GetBool("DoAnim"));
		At(5.6f);
		Assert.True(c.m_doorAnimator.GetBool("DoAnim"));
		Assert.False(c.m_juanAnimator.GetBool("Catch"));
		At(6.9f);
		Assert.True(c.m_juanAnimator.GetBool("Catch"));
		Assert.True(c.m_label.gameObject.activeSelf);
		Assert.Equal(Line("Catch", 0), c.m_label.text);
		Assert.Equal("Catch_0", c.m_audioSource.clip.name);
		Assert.True(c.m_audioSource.isPlaying);
		Assert.False(c.m_juanAnimator.GetBool("Threat"));
		At(8.4f);
		Assert.True(c.m_juanAnimator.GetBool("Threat"));
		At(10.1f);
		Assert.False(StorageManager.FileExist());
		At(10.4f);
		Assert.True(StorageManager.FileExist());
		At(11.3f);
		Assert.Equal("08-Transition", SceneManager.GetActiveScene().name);
	}

	[Fact]
	public void CityEndFadesThenLoadsTheNextLevel()
	{
		Begin();
		ChapterRig rig = new ChapterRig();
		// The scene holds only the rig and UICityEnd. The fade is full by 0.7 s, and 08-Transition
		// loads between 0.7 and 0.8 s.
		Host.MakeScene(() => { rig.Build(); ChapterRig.Make<UICityEnd>("CityEnd"); });
		At(0.7f);
		Assert.Equal(1f, rig.m_ui.m_fading.GetComponent<UISprite>().alpha);
		Assert.NotEqual("08-Transition", SceneManager.GetActiveScene().name);
		At(0.8f);
		Assert.Equal("08-Transition", SceneManager.GetActiveScene().name);
	}
}
