/*
 * Drives the menu flow through three registered scenes. RegisterScenes resets the host with a new
 * data directory, registers builders for the menu, transition and chapter scenes, loads the menu
 * and runs two frames. The chapter builder stores its rig in s_chapter, so tests read whichever
 * chapter was built last.
 */
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class StartTests
{
	private static ChapterRig s_chapter;

	private static void RegisterScenes()
	{
		Host.Reset();
		Host.SetDataPath(Directory.CreateTempSubdirectory().FullName);
		GameState.Reinit();
		Host.RegisterScene("01-Menu", ChapterRig.MakeMenu);
		Host.RegisterScene("08-Transition", ChapterRig.MakeTransition);
		Host.RegisterScene(ChapterRig.s_chapterScene, () => { s_chapter = new ChapterRig(); s_chapter.Build(); });
		SceneManager.LoadScene("01-Menu");
		Host.RunFrames(2);
	}

	/// <summary>
	/// A new game reaches chapter 0 through the transition within 1 s without writing a save, and
	/// the monolog bubble shows by 3.5 s.
	/// </summary>
	[Fact]
	public void NewGameReachesTheFirstChapterThroughTheTransition()
	{
		RegisterScenes();
		Assert.False(GameObject.Find("Menu").GetComponent<UIMenu>().m_continueButton.activeSelf);
		Object.FindObjectOfType<UIMenu>().NewGame();
		Host.RunFrame();
		Assert.Equal("08-Transition", SceneManager.GetActiveScene().name);
		Host.RunSeconds(1f);
		Assert.Equal(ChapterRig.s_chapterScene, SceneManager.GetActiveScene().name);
		Assert.Equal(0, GameManager.s_instance.m_currentScene);
		Assert.False(StorageManager.FileExist());
		Assert.True(SoundsManager.s_instance);
		Host.RunSeconds(2.5f);
		Assert.True(s_chapter.m_monolog.m_bubble.activeSelf);
	}

	/// <summary>
	/// Reloading the menu after a save shows Continue and sets recovery, and Continue opens the
	/// chapter with the book button shown.
	/// </summary>
	[Fact]
	public void ContinueAfterASaveReachesTheSavedScene()
	{
		RegisterScenes();
		GameManager.s_instance.m_currentScene = 0;
		GameState.s_currentPuzzle = 1;
		GameManager.s_instance.SaveGame();
		GameState.Reinit();
		SceneManager.LoadScene("01-Menu");
		Host.RunFrames(3);
		Assert.True(Object.FindObjectOfType<UIMenu>().m_continueButton.activeSelf);
		Assert.True(GameState.s_recovery);
		Object.FindObjectOfType<UIMenu>().Continue();
		Host.RunSeconds(1f);
		Assert.Equal(ChapterRig.s_chapterScene, SceneManager.GetActiveScene().name);
		Assert.True(s_chapter.m_book.m_button.activeSelf);
	}
}
