/*
 * Holds one instruction text keyed by its id XML attribute. Clone copies both strings through the
 * protected copy constructor.
 */
using System.Xml;
using System.Xml.Serialization;

public class Instruction
{
	[XmlAttribute("id")]
	public string ID;
	[XmlAttribute("text")]
	public string Text;

	public Instruction() {}

	protected Instruction(Instruction other)
	{
		this.ID = other.ID; 
		this.Text = other.Text; 
	}

	public Instruction Clone()
	{
		return new Instruction(this ); 
	}

	public string ToString()	{
		return "Instruction " + ID + " : " + Text;
	}
}
