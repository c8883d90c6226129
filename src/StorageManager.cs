/*
 * Reads, writes and deletes one file, save.xml, under Application.persistentDataPath, rebuilding
 * the path in each static method. Save replaces the whole file with the given text. Load returns
 * the full contents, or an empty string when the file is absent, which GameState treats as nothing
 * to load.
 */
using UnityEngine;
using System.IO;

public class StorageManager : MonoBehaviour
{
	private static string m_fileName = "save.xml";
	
	public static bool FileExist ()
	{
		if (File.Exists(Application.persistentDataPath + "/" + m_fileName))
		{	
			return true;
		}
		
		return false;
	}
	
	public static void Save (string text)
	{
		
		if (File.Exists(Application.persistentDataPath + "/" + m_fileName))
		{
			File.Delete(Application.persistentDataPath + "/" + m_fileName);
		}
		StreamWriter writer = File.CreateText(Application.persistentDataPath + "/" + m_fileName);
		writer.Write (text);
		writer.Close ();
	}
	
	public static string Load ()
	{
		if (File.Exists(Application.persistentDataPath + "/" + m_fileName))
		{
			StreamReader reader = new StreamReader (Application.persistentDataPath + "/" + m_fileName);
			if (reader != null)
			{		
				string str = reader.ReadToEnd ();
				reader.Close ();
				
				return str;
	      }
	      else
	      {
	      	Debug.Log("Patatra boom!");
	      	
	      	return string.Empty;
	      }
		}
		
		Debug.Log("filename don't exist");
		
		return string.Empty;
	}
	
	public static void RemoveFile ()
	{
		if (File.Exists(Application.persistentDataPath + "/" + m_fileName))
		{	
			File.Delete (Application.persistentDataPath + "/" + m_fileName);
		}
	}
}
