/*
 * Holds one dialog line from the type, anim, timer and text XML attributes. Clone copies all four
 * fields into a new instance.
 */
using System;
using System.Xml;
using System.Xml.Serialization;

public class DialogLine
{
	[XmlAttribute("type")]
	public string Type;
	[XmlAttribute("anim")]
	public string Anim;
	[XmlAttribute("timer")]
	public float Timer;
	[XmlAttribute("text")]
	public string Text;

	public DialogLine() {}

	protected DialogLine(DialogLine other)
	{
		this.Type = other.Type; 
		this.Anim = other.Anim; 
		this.Timer = other.Timer;
		this.Text = other.Text; 
	}

	public DialogLine Clone()
	{
		return new DialogLine(this ); 
	}

	/// <summary>
	/// Anim and Timer are left out of this text.
	/// </summary>
	public string ToString()	{
		return "DialogLine " + Type + " : " + Text;
	}
}
