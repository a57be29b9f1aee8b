using System;
using System.Xml.Serialization;

/**
 * ShotSize class is a serializable data object
 * as well as the shot size Dictionary key.
 **/
[System.Serializable]
public class ShotSize
{
    [XmlAttribute("width")]
    public int width;
    
    [XmlAttribute("height")]
    public int height;

	[XmlAttribute("label")]
	public string label = string.Empty;
	
	/// <summary>
	/// XmlSerializer needs a parameterless constructor to build instances.
	/// </summary>
	public ShotSize()
	{}
	
	public ShotSize(int x, int y)
	{
		width = x;
		height = y;
	}
	
	public override string ToString()
	{
		return "(" + width.ToString() + "," + height.ToString() + ")";
	}
	
	public string GetFileNameBase()
	{
		// Gives e.g. "1920x1080". The label is left out, so sizes differing only by label give the
		// same name.
		return width.ToString() + "x" + height.ToString();
	}
}
