/*
 * Groups the ordered DialogLine entries under one id attribute, as read by XmlSerializer. Clone
 * copies the id but shares the same DialogLines list, so edits to the lines show in both copies.
 */
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;

public class Dialog
{
	[XmlAttribute("id")]
	public string ID;
	[XmlArray("DialogLines")]
	[XmlArrayItem("DialogLine")]
	public List<DialogLine> DialogLines = new List<DialogLine>();

	public Dialog() {}

	protected Dialog(Dialog other)
	{
		this.ID = other.ID; 
		this.DialogLines = other.DialogLines; 
	}

	public Dialog Clone()
	{
		return new Dialog(this ); 
	}

	public string ToString()	{

		string p_txt = ID + " : ";

		// Each line is put on its own row after the "ID : " prefix.
		for(int i=0; i< DialogLines.Count; i++)
		{
			p_txt+= "\n"+DialogLines[i].ToString();
		}

		return p_txt;
	}
}
