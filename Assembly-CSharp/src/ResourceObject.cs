using System.Collections.Generic;

// A map object of the game data: its id and the sprites it is drawn with.
public class ResourceObject
{
	public int id;
	public List<string> spriteNames = new List<string>();

	public string getFirstSpriteName()
	{
		return spriteNames.Count > 0 ? spriteNames[0] : string.Empty;
	}
}
