/*
 * Loads a game mode entry from XML. The level, user count and play time stay as raw text. The mode
 * ID and party round count are integers read with -1 as the fallback.
 */
using System;
using System.Xml;

public class ResourceGameMode : ResourceBase
{
    private ResourceGameMode(int id) : base(id) {}

    public int modeID;
    public string modeName;
    public string reqLevel;
    public string reqUserNum;
    public string playTime;
    public int partyModeRound;

    //----------------------------------------------------------------
    // RESOURCE Basic functions
    //----------------------------------------------------------------

    public static ResourceGameMode LoadFrom(XmlNode n)
    {
        // The ID attribute is required and must parse as an int. modeID is a separate value read
        // from a child node.
        ResourceGameMode newData = new ResourceGameMode(System.Int32.Parse(n.Attributes["ID"].InnerText));

        newData.modeID = Utility.GetChildInt(n, "ModeID", -1);

        newData.modeName = Utility.GetChildText(n, "ModeName");
        newData.reqLevel = Utility.GetChildText(n, "ReqLevel");
        
        newData.reqUserNum = Utility.GetChildText(n, "ReqUserNum");
        newData.playTime = Utility.GetChildText(n, "PlayTime");
        newData.partyModeRound = Utility.GetChildInt(n, "PartyModeRound", -1);

        return newData;
    }
}
