using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The start: does Unity's part. It registers the scenes that a new game passes through, loads
/// the menu, presses New game, runs until the first chapter's intro monolog shows, then walks the
/// hero with a long press. What it prints is the game's own log.
/// </summary>
public static class Program
{
	public static int Main()
	{
		Host.SetDataPath(System.IO.Path.Combine(System.IO.Path.GetTempPath(), "game-example"));
		StorageManager.RemoveFile();
		ChapterRig chapter = new ChapterRig();
		Host.RegisterScene("01-Menu", ChapterRig.MakeMenu);
		Host.RegisterScene("08-Transition", ChapterRig.MakeTransition);
		Host.RegisterScene(ChapterRig.s_chapterScene, () => { chapter = new ChapterRig(); chapter.Build(); });

		SceneManager.LoadScene("01-Menu");
		Host.RunFrames(2);
		Object.FindObjectOfType<UIMenu>().NewGame();

		for (int i = 0; i < 600 && (chapter.m_monolog == null || !chapter.m_monolog.m_bubble.activeInHierarchy); i++)
		{
			Host.RunFrame();
		}
		if (chapter.m_monolog == null || !chapter.m_monolog.m_bubble.activeInHierarchy) return 1;
		chapter.Land();

		Vector3 heroOnScreen = chapter.m_camera.WorldToScreenPoint(chapter.m_hero.transform.position);
		Host.SetPointer(heroOnScreen + new Vector3(200f, 0f, 0f), true);
		Host.RunSeconds(1f);
		Host.SetPointer(heroOnScreen + new Vector3(200f, 0f, 0f), false);
		Host.RunFrame();
		return 0;
	}
}
