/*
 * Holds a cut scene's mode and file name, filled in by LoadFrom from an XML node and read-only
 * afterwards.
 */
using UnityEngine;
using System.Xml;
using DG.Tweening;

public class ResourceCutScene {
    private int _mode;
    public int mode { get { return _mode; } }
    private string _fileName;
    public string fileName { get { return _fileName; } }

    const string STR_MODE = "Mode";
    const string STR_FILENAME = "FileName";

    public ResourceCutScene() {
    }

    public static ResourceCutScene LoadFrom(XmlNode n) {
        // Mode comes from an attribute of the node, with -1 as the fallback, while FileName comes
        // from a child element's text.
        ResourceCutScene newData = new ResourceCutScene {
                                                            _mode = Utility.GetAttributeInt(n, STR_MODE, -1),
                                                            _fileName = Utility.GetChildText(n, STR_FILENAME)
                                                        };
                
        return newData;
    }
}
