/*
 * Loads one dialog step from XML: localized speaker name and text, an image name, and optional
 * selections. Each selection has its own next dialog and action, and the step has its own next
 * dialog and action too. A pause time is chosen by the current nation. Action strings become enum
 * values through GetAction. Steps chain through nextDialog IDs, which are read with -1 as the
 * fallback.
 */
using System;
using System.Collections.Generic;
using System.Xml;

public class ResourceDialog : ResourceBase {
    public string name;
    public string contents;
    public string image;
    /// <summary>
    /// Stays null when the node has no InfoList children, so callers need a null check rather than
    /// only an empty-list check.
    /// </summary>
    public List<Selection> selections;
    public int nextDialog;
    public float pauseTime;

    public class Selection {
        public string contents;
        public int nextDialog;
        public Action action;
    }

    public Action action = Action.Null;

    /// <summary>
    /// Only CameraToNPC counts as an action run at the start of a dialog; every other value returns
    /// false.
    /// </summary>
    public static bool ActionAtStart(Action action) {
        return action == Action.CameraToNPC;
    }

    private ResourceDialog(int id)
        : base(id) {
    }

    public static ResourceDialog LoadFrom(XmlNode n)
    {
        ResourceDialog newData = new ResourceDialog(System.Int32.Parse(n.Attributes["ID"].InnerText));

        newData.name = LocalizerUtility.Localized(Utility.GetChildText(n, "NPCName"));
        newData.contents = LocalizerUtility.Localized(Utility.GetChildText(n, "Text_Contents"));
        newData.image = Utility.GetChildText(n, "Text_Image");

        XmlNodeList childs = n.SelectNodes("InfoList");
        if (childs != null && childs.Count > 0)
        {
            newData.selections = new List<Selection>();
            for (int i = 0; i < childs.Count; ++i)
            {
                Selection newSelection = new Selection();
                // Selection text is stored as read, without passing through LocalizerUtility as
                // the dialog's own contents do.
                newSelection.contents = Utility.GetChildText(childs[i], "Text_Contents");
                newSelection.nextDialog = Utility.GetChildInt(childs[i], "Next_Dialog_ID", -1);
                newSelection.action = GetAction(Utility.GetChildText(childs[i], "Action_Type"));
                newData.selections.Add(newSelection);
            }
        }

        newData.nextDialog = Utility.GetChildInt(n, "Next_Dialog_ID", -1);
        newData.action = GetAction(Utility.GetChildText(n, "Action_Type"));

        XmlNode pauseNode = n.SelectSingleNode("Pause");
        if (pauseNode != null)
        {
            // Pause holds one child per nation, and the child named by the current nation's short
            // name gives the time. With no Pause node, pauseTime stays 0.
            newData.pauseTime = Utility.GetChildFloat(pauseNode, Global.GlobalManager.Get().NationShortName(), -1f);
        }

        return newData;
    }

    /// <summary>
    /// Matching is case-insensitive through ToLower. Null or unrecognised text gives Action.Null.
    /// Example: "Return" maps to ReturnToHome.
    /// </summary>
    private static Action GetAction(string text) {
        if (text == null) {
            return Action.Null;
        }

        text = text.ToLower();

        if (text.Equals("nextstep")) {
            return Action.NextStep;
        } else if (text.Equals("exitgame")) {
            return Action.ExitGame;
        } else if (text.Equals("cameratonpc")) {
            return Action.CameraToNPC;
        } else if (text.Equals("camerareset")) {
            return Action.CameraReset;
        } else if (text.Equals("respawn")) {
            return Action.Respawn;
        } else if (text.Equals("return")) {
            return Action.ReturnToHome;
        }

        return Action.Null;
    }

    /// <summary>
    /// Null is -1 and the rest count up from 0, so NextStep is 0 and ReturnToHome is 5.
    /// </summary>
    public enum Action {
        Null = -1,
        NextStep = 0,
        ExitGame,
        CameraToNPC,
        CameraReset,
        Respawn,
        ReturnToHome
    }
}
