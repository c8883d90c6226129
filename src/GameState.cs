/*
 * Holds the saved game as static fields that other code reads and writes directly, and turns them
 * into and back from an XML string stored through StorageManager. SaveDatas builds the XML by
 * string concatenation. LoadGameDatas parses it back as a coroutine and sets s_recovery once a
 * non-empty save has been read. Reinit returns the saved progress to its defaults, and NewChapter
 * clears only the per-chapter puzzle progress. Reset also deletes the file and resets GameManager.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Xml;

public class GameState : MonoBehaviour 
{
	// Configuration de sauvegarde
	public static int s_currentScene = 0;
	
	public static bool s_runnerRecovery = false;
	/// <summary>
	/// Starts true, and Reinit and NewChapter set it back to true. LoadGameDatas overwrites it from
	/// the NewChapter element.
	/// </summary>
	public static bool s_newChapter = true;
	/// <summary>
	/// Not written to the XML. Only LoadGameDatas sets it to true, after parsing a non-empty save,
	/// and Reinit and NewChapter clear it.
	/// </summary>
	public static bool s_recovery = false;
	
	public static bool s_tutoJumpCompleted = false;
	public static bool s_tutoHitCompleted = false;
	public static bool s_tutoHitBisCompleted = false;
	public static bool s_tutoMoveCompleted = false;
	public static bool s_tutoCrawlCompleted = false;
	
	/// <summary>
	/// The sound flags are neither saved in the XML nor reset by Reinit, so they keep their values
	/// through Reset for the running session.
	/// </summary>
	public static bool s_globalSound = true;
	public static bool s_voiceSound = true;
	public static bool s_musicSound = true;
	
	public static bool s_paused = false;
	
	public static int s_currentPuzzle = 0;
	/// <summary>
	/// One flag per Part element. SaveDatas writes them in index order and LoadGameDatas rebuilds
	/// them in document order, so index i on save comes back as index i on load.
	/// </summary>
	public static List<bool> s_currentParts = new List<bool>();
	/// <summary>
	/// Written and read back in the same index order as the Movable elements.
	/// </summary>
	public static List<Vector3> s_movablesPos = new List<Vector3>();
	/// <summary>
	/// Saved as the Character element. Neither Reinit nor NewChapter changes it.
	/// </summary>
	public static Vector3 s_characterPosition;
	
	/// <summary>
	/// One last-page and current-content pair per book section. Each pair is saved as the lastPage
	/// and currentContent attributes of one section element.
	/// </summary>
	public static int s_cartelLastPage = 0;
	public static int s_placeLastPage = 0;
	public static int s_cluesLastPage = 0;
	public static int s_infoLastPage = 0;
	public static int s_cartelCurrentContent = 0;
	public static int s_placeCurrentContent = 0;
	public static int s_cluesCurrentContent = 0;
	public static int s_infoCurrentContent = 0;
	
	public static string s_cartelPageName = "CartelLastPage";
	public static string s_placePageName = "PlaceLastPage";
	public static string s_cluesPageName = "CluesLastPage";
	public static string s_infoPageName = "InfoLastPage";
	public static string s_cartelContentName = "CartelCurrentContent";
	public static string s_placeContentName = "PlaceCurrentContent";
	public static string s_cluesContentName = "CluesCurrentContent";
	public static string s_infoContentName = "InfoCurrentContent";
	
	
	/// <summary>
	/// Sets the scene, puzzle and section indices to 0 and the tutorial and recovery flags to
	/// false, and s_newChapter to true. The sound flags, s_paused and s_characterPosition are left
	/// as they are.
	/// </summary>
	public static void Reinit ()
	{
		s_currentScene = 0;
		s_currentPuzzle = 0;
		
		s_cartelLastPage = 0;
		s_placeLastPage = 0;
		s_cluesLastPage = 0;
		s_infoLastPage = 0;
		s_cartelCurrentContent = 0;
		s_placeCurrentContent = 0;
		s_cluesCurrentContent = 0;
		s_infoCurrentContent = 0;
		
		s_tutoJumpCompleted = false;
		s_tutoHitCompleted = false;
		s_tutoHitBisCompleted = false;
		s_tutoMoveCompleted	= false;
		s_tutoCrawlCompleted = false;
		s_runnerRecovery = false;
		
		s_recovery = false;
		s_newChapter = true;
		
		// Clear empties the existing list objects instead of assigning new ones, so code holding a
		// reference to them sees the empty list.
		s_currentParts.Clear();
		s_movablesPos.Clear();
	}
	
	/// <summary>
	/// Clears only the per-chapter puzzle state. The scene, the tutorial flags and the book section
	/// pages are kept.
	/// </summary>
	public static void NewChapter ()
	{
		s_currentPuzzle = 0;
		s_currentParts.Clear();
		s_movablesPos.Clear();
		s_newChapter = true;
		s_recovery = false;
	}
	
	/// <summary>
	/// By the time GameManager.s_instance.Reset runs, the statics are back at their defaults and
	/// the save file is gone.
	/// </summary>
	public static void Reset ()
	{
		Reinit();
		StorageManager.RemoveFile();
		GameManager.s_instance.Reset();
	}
	
	/// <summary>
	/// Values are concatenated through their default ToString. Bools therefore appear as True or
	/// False, which bool.Parse accepts on load. For example, parts [true, false] produce &lt;Part
	/// value='True' /&gt; then &lt;Part value='False' /&gt;.
	/// </summary>
	public static void SaveDatas ()
	{
		string gameDatasStr = string.Empty;
		
		gameDatasStr += "<?xml version='1.0' encoding='UTF-8'?>";
		gameDatasStr += "\n<GameDatas>";
		gameDatasStr += "\n\t<Scene value='" + s_currentScene + "' />";
		gameDatasStr += "\n\t<CurrentPuzzle value='" + s_currentPuzzle + "' />";
		gameDatasStr += "\n\t<CurrentsParts>";
		for (int i=0; i < s_currentParts.Count; i++)
			gameDatasStr += "\n\t\t<Part value='" + s_currentParts[i] + "' />";
		gameDatasStr += "\n\t</CurrentsParts>";
		gameDatasStr += "\n\t<TutoJumpCompleted value='" + s_tutoJumpCompleted + "' />";
		gameDatasStr += "\n\t<TutoHitCompleted value='" + s_tutoHitCompleted + "' />";
		gameDatasStr += "\n\t<TutoHitBisCompleted value='" + s_tutoHitBisCompleted + "' />";
		gameDatasStr += "\n\t<TutoMoveCompleted value='" + s_tutoMoveCompleted + "' />";
		gameDatasStr += "\n\t<TutoCrawlCompleted value='" + s_tutoCrawlCompleted + "' />";
		gameDatasStr += "\n\t<RunnerRecovery value='" + s_runnerRecovery + "' />";
		gameDatasStr += "\n\t<NewChapter value='" + s_newChapter + "' />";
		gameDatasStr += "\n\t<Character x='" + s_characterPosition.x + "' y='" + s_characterPosition.y + "' z='" + s_characterPosition.z + "' />";
		gameDatasStr += "\n\t<Movables>";
		for (int i=0; i < s_movablesPos.Count; i++)
			gameDatasStr += "\n\t\t<Movable x='" + s_movablesPos[i].x + "' y='" + s_movablesPos[i].y + "' z='" + s_movablesPos[i].z + "' />";
		gameDatasStr += "\n\t</Movables>";
		gameDatasStr += "\n\t<CartelSection lastPage='" + s_cartelLastPage + "' currentContent='" + s_cartelCurrentContent + "' />";
		gameDatasStr += "\n\t<PlaceSection lastPage='" + s_placeLastPage + "' currentContent='" + s_placeCurrentContent + "' />";
		gameDatasStr += "\n\t<CluesSection lastPage='" + s_cluesLastPage + "' currentContent='" + s_cluesCurrentContent + "' />";
		gameDatasStr += "\n\t<InfoSection lastPage='" + s_infoLastPage + "' currentContent='" + s_infoCurrentContent + "' />";
		gameDatasStr += "\n</GameDatas>";
		
		Debug.Log ("GAME DATAS >> " + gameDatasStr);
		
		// The whole string replaces any previous save file.
		StorageManager.Save(gameDatasStr);		
	}
	
	/// <summary>
	/// A coroutine that does all of its parsing synchronously before its single yield. When
	/// StorageManager.Load returns an empty string because no file exists, every static, s_recovery
	/// included, is left as it was.
	/// </summary>
	public static IEnumerator LoadGameDatas ()
	{
		string str =  StorageManager.Load();
		if (str != string.Empty)
		{
			XmlDocument xmlDoc = new XmlDocument();
			// Stops the parser from resolving external resources such as DTDs.
			xmlDoc.XmlResolver = null;
			xmlDoc.LoadXml(str);
			
			// Chapitre
			XmlNode nodeChapter = xmlDoc.GetElementsByTagName("Scene")[0];
			// Indexing past the end of an XmlNodeList returns null rather than throwing, which is
			// what this check relies on. If the element is present but lacks its value attribute,
			// or holds a non-numeric value, an exception is thrown and the rest of the load is
			// skipped.
			if (nodeChapter != null)
			{
				s_currentScene = int.Parse(nodeChapter.Attributes["value"].Value);
				// GameManager gets the scene only when its instance exists. Otherwise only the
				// static is updated.
				if (GameManager.s_instance != null)
				{
					GameManager.s_instance.m_currentScene = s_currentScene;
				}
				Debug.Log ("Current chapter = " + s_currentScene);
			}
			else
			{
				Debug.Log("Node Chapter not found !");
			}
			
			// Tuto Jump Completed
			XmlNode nodeTutoJump = xmlDoc.GetElementsByTagName("TutoJumpCompleted")[0];
			// Each tutorial flag is loaded on its own. A save without, for example,
			// TutoCrawlCompleted leaves s_tutoCrawlCompleted at its current value.
			if (nodeTutoJump != null)
			{
				s_tutoJumpCompleted = bool.Parse (nodeTutoJump.Attributes["value"].Value);
				Debug.Log ("Tuto Jump Completed = " + s_tutoJumpCompleted);
			}
			else
			{
				Debug.Log("Node Tuto Jump not found !");
			}
			
			// Tuto Hit Completed
			XmlNode nodeTutoHit = xmlDoc.GetElementsByTagName("TutoHitCompleted")[0];
			if (nodeTutoHit != null)
			{
				s_tutoHitCompleted = bool.Parse (nodeTutoHit.Attributes["value"].Value);
				Debug.Log ("Tuto Hit Completed = " + s_tutoHitCompleted);
			}
			else
			{
				Debug.Log("Node Tuto Hit not found !");
			}
			
			// Tuto Hit Bis Completed
			XmlNode nodeTutoHitBis = xmlDoc.GetElementsByTagName("TutoHitBisCompleted")[0];
			if (nodeTutoHitBis != null)
			{
				s_tutoHitBisCompleted = bool.Parse (nodeTutoHitBis.Attributes["value"].Value);
				Debug.Log ("Tuto Hit Bis Completed = " + s_tutoHitBisCompleted);
			}
			else
			{
				Debug.Log("Node Tuto Hit Bis not found !");
			}
			
			// Tuto Move Completed
			XmlNode nodeTutoMove = xmlDoc.GetElementsByTagName("TutoMoveCompleted")[0];
			if (nodeTutoMove != null)
			{
				s_tutoMoveCompleted = bool.Parse (nodeTutoMove.Attributes["value"].Value);
				Debug.Log ("Tuto Move Completed = " + s_tutoMoveCompleted);
			}
			else
			{
				Debug.Log("Node Tuto Move not found !");
			}
			
			// Tuto Crawl Completed
			XmlNode nodeTutoCrawl = xmlDoc.GetElementsByTagName("TutoCrawlCompleted")[0];
			if (nodeTutoCrawl != null)
			{
				s_tutoCrawlCompleted = bool.Parse (nodeTutoCrawl.Attributes["value"].Value);
				Debug.Log ("Tuto Crawl Completed = " + s_tutoCrawlCompleted);
			}
			else
			{
				Debug.Log("Node Tuto Crawl not found !");
			}
			
			// Puzzle
			XmlNode nodePuzzle = xmlDoc.GetElementsByTagName("CurrentPuzzle")[0];
			if (nodePuzzle != null)
			{
				s_currentPuzzle = int.Parse(nodePuzzle.Attributes["value"].Value);
				Debug.Log ("Current Puzzle = " + s_currentPuzzle);
			}
			else
			{
				Debug.Log("Node Current Puzzle not found !");
			}
			
			// Current parts
			XmlNodeList nodeParts = xmlDoc.GetElementsByTagName("Part");
			s_currentParts = new List<bool>();
			for (int i=0; i < nodeParts.Count; i++)
				s_currentParts.Add(bool.Parse (nodeParts[i].Attributes["value"].Value));
			
			// Remontée du runner
			XmlNode nodeRunner = xmlDoc.GetElementsByTagName("RunnerRecovery")[0];
			if (nodeRunner != null)
			{
				s_runnerRecovery = bool.Parse (nodeRunner.Attributes["value"].Value);
				Debug.Log ("Runner Recovery = " + s_runnerRecovery);
			}
			else
			{
				Debug.Log("Runner Recovery not found !");
			}
			
			// New chapter
			XmlNode nodeNewChapter = xmlDoc.GetElementsByTagName("NewChapter")[0];
			if (nodeNewChapter != null)
			{
				s_newChapter = bool.Parse (nodeNewChapter.Attributes["value"].Value);
				Debug.Log ("New chapter = " + s_newChapter);
			}
			else
			{
				Debug.Log("New chapter not found !");
			}
			
			// Position du joueur
			XmlNode nodeCharac = xmlDoc.GetElementsByTagName("Character")[0];
			// Requires all three attributes. Each one is read with float.Parse.
			if (nodeCharac != null)
			{
				float x = float.Parse(nodeCharac.Attributes["x"].Value);
				float y = float.Parse(nodeCharac.Attributes["y"].Value);
				float z = float.Parse(nodeCharac.Attributes["z"].Value);
				s_characterPosition = new Vector3 (x, y, z);
				Debug.Log ("object pos = " + s_characterPosition);
			}
			else
			{
				Debug.Log("Node Character not found !");
			}
			
			// Positions objets déplaçables
			XmlNodeList nodeMovables = xmlDoc.GetElementsByTagName("Movable");
			s_movablesPos = new List<Vector3>();
			for (int i=0; i < nodeMovables.Count; i++)
			{
				float x = float.Parse(nodeMovables[i].Attributes["x"].Value);
				float y = float.Parse(nodeMovables[i].Attributes["y"].Value);
				float z = float.Parse(nodeMovables[i].Attributes["z"].Value);
				Vector3 pos = new Vector3 (x,y,z);
				s_movablesPos.Add (pos);
			}
			
			// Cartel
			XmlNode nodeCartel = xmlDoc.GetElementsByTagName("CartelSection")[0];
			// Once a section element exists, both of its attributes must be present.
			if (nodeCartel != null)
			{
				s_cartelLastPage = int.Parse(nodeCartel.Attributes["lastPage"].Value);
				s_cartelCurrentContent = int.Parse(nodeCartel.Attributes["currentContent"].Value);
			}
			else
			{
				Debug.Log("Node Cartel not found !");
			}
			
			// Place
			XmlNode nodePlace = xmlDoc.GetElementsByTagName("PlaceSection")[0];
			if (nodePlace != null)
			{
				s_placeLastPage = int.Parse(nodePlace.Attributes["lastPage"].Value);
				s_placeCurrentContent = int.Parse(nodePlace.Attributes["currentContent"].Value);
			}
			else
			{
				Debug.Log("Node Place not found !");
			}
			
			// Clues
			XmlNode nodeClues = xmlDoc.GetElementsByTagName("CluesSection")[0];
			if (nodeClues != null)
			{
				s_cluesLastPage = int.Parse(nodeClues.Attributes["lastPage"].Value);
				s_cluesCurrentContent = int.Parse(nodeClues.Attributes["currentContent"].Value);
			}
			else
			{
				Debug.Log("Node Clues not found !");
			}
			
			// Info
			XmlNode nodeInfo = xmlDoc.GetElementsByTagName("InfoSection")[0];
			if (nodeInfo != null)
			{
				s_infoLastPage = int.Parse(nodeInfo.Attributes["lastPage"].Value);
				s_infoCurrentContent = int.Parse(nodeInfo.Attributes["currentContent"].Value);
			}
			else
			{
				Debug.Log("Node Info not found !");
			}
			
			// Reached only if every parse above succeeded, so a thrown exception leaves the
			// recovery flag unchanged.
			s_recovery = true;
		}
		
		// The single yield lets callers start this as a coroutine. All loading is already finished
		// by this point.
		yield return 0;
	}
}
