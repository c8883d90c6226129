using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

//This loads with root:GameText
[XmlRoot("GameText")]
public class TextLoader
{
	[XmlArray("Dialogs")]
	[XmlArrayItem("Dialog")]
	public List<Dialog> Dialogs = new List<Dialog>();

		[XmlArray("Inventory")]
		[XmlArrayItem("ClueItem")]
		public List<ClueItem> ClueItems = new List<ClueItem>();

		[XmlArray("Instructions")]
		[XmlArrayItem("Instruction")]
		public List<Instruction> Instructions = new List<Instruction>();

	//This is used to write all info to the file. Constructs a <GameText> root tag with the rest inside
	public void Save(string path)
	{
		var serializer = new XmlSerializer(typeof(TextLoader));
		// FileMode.Create overwrites an existing file.
		using (var stream = new FileStream(path, FileMode.Create))
		{
			serializer.Serialize(stream, this);
		}
	}

	//This is our method for loading all of the info from the file.
	//There are assumptions being made thanks to "as" that should do proper null checks later.
	public static TextLoader Load(string path)
	{
		StreamReader sr = File.OpenText(path);
		string fileStr = sr.ReadToEnd();
		sr.Close();

		var serializer = new XmlSerializer(typeof(TextLoader));
		MemoryStream memStream = new MemoryStream(StringToUTF8ByteArray(fileStr));
		XmlTextWriter p_xmlTextWriter = new XmlTextWriter(memStream, Encoding.UTF8);
		// Deserialize returns null through "as" when the root is not a TextLoader; bad XML throws
		// instead.
		return serializer.Deserialize(memStream) as TextLoader;
	}

	public static TextLoader LoadFromText(string text)
	{

		var serializer = new XmlSerializer(typeof(TextLoader));
		// Use this for text already in memory, for example a TextAsset, because it does no file
		// access.
		return serializer.Deserialize(new StringReader(text)) as TextLoader;

	}

	public static string UTF8ByteArrayToString(byte[] characters)
	{
		UTF8Encoding encoding = new UTF8Encoding();
		string constructedString = encoding.GetString(characters);
		return (constructedString);
	}

	public static Byte[] StringToUTF8ByteArray(string pXmlString)
	{
		UTF8Encoding encoding = new UTF8Encoding();
		Byte[] byteArray = encoding.GetBytes(pXmlString);
		return byteArray;
	}

	/// <summary>
	/// Lists dialogs and clue items only; instructions are left out.
	/// </summary>
	public string toString()
	{
		string p_txt = "--- GameText ---"+"\n";
		p_txt += "Dialogs :"+"\n";
		foreach(Dialog dialog in Dialogs)
		{
			p_txt += dialog.ToString()+"\n";
		}

        p_txt += "\n\nInvenritory :" + "\n";
        foreach(ClueItem clue in ClueItems)
        {
            p_txt += clue.ToString() + "\n";
        }

		return p_txt;
	}
}
