/*
 * Holds one clue read from the name and text attributes of an Inventory entry. Clone copies both
 * strings through the protected copy constructor.
 */
using System.Xml;
using System.Xml.Serialization;

public class ClueItem
{
	[XmlAttribute("name")]
	public string Name;
	[XmlAttribute("text")]
	public string Text;

	public ClueItem() {}

	protected ClueItem(ClueItem other)
	{
		this.Name = other.Name; 
		this.Text = other.Text; 
	}

	public ClueItem Clone()
	{
		return new ClueItem(this ); 
	}

	public string ToString()	{
		return "ClueItem " + Name + " : " + Text;
	}
}
