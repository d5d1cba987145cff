/*
 * Loads key-to-text pairs from XML into one shared dictionary and answers lookups by key.
 * PreInitialize parses a supplied text asset, and Initialize parses the file for the current
 * language. Both add only keys that are not already present, so the first load wins for a
 * duplicate key. After a successful parse, each load sets INITIALIZED, notifies the pending
 * UILocalized objects and empties that list.
 */
using System;
using UnityEngine;
using System.Xml;
using System.Collections.Generic;
using Global;

public class Localizer
{
    private static Localizer _singleton;
    private Dictionary<string, string> _stringMap = new Dictionary<string, string> ();

    public static bool INITIALIZED = false;

    /// <summary>
    /// This list holds the UILocalized objects registered through AddPending. The next successful
    /// load notifies each of them once, then drops them.
    /// </summary>
    private static List<UILocalized> PENDINGS = new List<UILocalized> ();

    public static Localizer Get()
    {
        if (_singleton == null)
        {
            _singleton = new Localizer ();
        }
        return _singleton;
    }

    private Localizer()
    {
        _singleton = this;
    }

    public void PreInitialize(TextAsset textAsset)
    {
        try
        {
			XmlDocument doc = new XmlDocument ();
            doc.LoadXml (textAsset.text);

            XmlNodeList slfDocList = doc.SelectNodes ("root/data");

            for (int i=0; i<slfDocList.Count; i++)
            {
                XmlNode md = slfDocList [i];

                // An entry without a key attribute leaves attrKey null, so the next line throws.
                // The catch then ends the load, which leaves later entries unread, INITIALIZED
                // unchanged and the pending objects waiting.
                XmlAttribute attrKey = md.Attributes ["key"];
                string key = attrKey.InnerText;

                if (_stringMap.ContainsKey (key))
                {
                    continue;
                }

                // The sequence &n in the text becomes a line break, so "A&nB" yields two lines.
                string value = md.InnerText.Replace ("&n", "\n");

                _stringMap.Add (key, value);
            }

            INITIALIZED = true;
			
            Utility.Log (string.Format ("Localizer::PreInitialize() : loaded - {0}", slfDocList.Count));
			

            for (int i=0; i<PENDINGS.Count; i++)
            {
                PENDINGS [i].handleLocalizerInitialized ();
            }

            PENDINGS.Clear ();
        }
        catch(Exception e)
        {
            Utility.LogException (e);
        }
    }

    public void Initialize()
    {
        try
        {
            // The resource name is "Lang/Localized_" followed by the language short name, resolved
            // through GlobalAssetFullName.
            string path = GlobalUtility.GlobalAssetFullName(string.Format ("Lang/Localized_{0}", GlobalManager.Get().LanguageShortName()));

            string text = Utility.LoadResource (path, typeof(string), true) as string;

            XmlDocument doc = new XmlDocument ();
            doc.LoadXml (text);

            XmlNodeList slfDocList = doc.SelectNodes ("root/data");

            for (int i=0; i<slfDocList.Count; i++)
            {
                XmlNode md = slfDocList [i];

                XmlAttribute attrKey = md.Attributes ["key"];
                string key = attrKey.InnerText;

                if (_stringMap.ContainsKey (key))
                {
                    continue;
                }

                string value = md.InnerText.Replace ("&n", "\n");

                _stringMap.Add (key, value);
            }

            INITIALIZED = true;

            Utility.Log (string.Format ("Localizer::initialize() : loaded - {0}", slfDocList.Count));

            for (int i=0; i<PENDINGS.Count; i++)
            {
                PENDINGS [i].handleLocalizerInitialized ();
            }

            PENDINGS.Clear ();
        }
        catch (Exception e)
        {
            Utility.LogException (e);
            // After any failure in this load, the error is logged and this preference key is
            // deleted.
            PlayerPrefs.DeleteKey ("Chinese_Localized_That_Cannot_Read");
        }
    }

    /// <summary>
    /// A null or empty key yields an empty string. A key with no entry is returned unchanged.
    /// </summary>
    public string Localize(string key)
    {
        if (Utility.IsNullOrEmpty (key))
        {
            return string.Empty;
        }

        string res;
        if (_stringMap.TryGetValue(key, out res))
        {
            return res;
        }
        else
        {
            return key;
        }
    }

    public static string GetModeName(int mode)
    {
        // For example, mode 3 looks up "CAPTION_GAMEMODE_3" and returns that string itself when no
        // entry exists.
        return (("CAPTION_GAMEMODE_" + mode)).Localized ();
    }

    public static void AddPending(UILocalized pending)
    {
        PENDINGS.Add (pending);
    }

    public static string LocalizingPath()
    {
        string lang = GlobalUtility.ShortName(GlobalManager.Get ().language);

        return "Localized/Localized_" + lang;
    }

    /// <summary>
    /// This empties both the map and the pending list but leaves INITIALIZED as it was.
    /// </summary>
    public void Clear()
    {
        _stringMap.Clear ();
        PENDINGS.Clear ();
    }
}
