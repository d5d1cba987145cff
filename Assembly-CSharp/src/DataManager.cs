/*
 * A single shared instance caches UIAtlas objects by name under Atlas/ and holds one sprite
 * material. Every named atlas property goes through Atlas, so the first read of a name loads it
 * and each later read returns the cached entry. The material is created with the Sprites/Default
 * shader on first read.
 */
using UnityEngine;
using System.Collections.Generic;

// The shared atlases and materials, loaded from Resources on first use.
public class DataManager
{
    private const string ATLAS_PATH = "Atlas/";

    private static DataManager _singleton = new DataManager();

    /// <summary>
    /// The keys are bare atlas names; ATLAS_PATH is added only when loading.
    /// </summary>
    private readonly Dictionary<string, UIAtlas> _atlases = new Dictionary<string, UIAtlas>();
    private Material _material2D;

    public static DataManager get()
    {
        return _singleton;
    }

    public static DataManager Get()
    {
        return _singleton;
    }

    private UIAtlas Atlas(string name)
    {
        UIAtlas atlas;
        if (!_atlases.TryGetValue(name, out atlas))
        {
            atlas = Utility.LoadResource(ATLAS_PATH + name, typeof(UIAtlas), true) as UIAtlas;
            // The result is stored even when the load returns null. TryGetValue then finds the
            // key, so a missing atlas is not looked up again and stays null.
            _atlases[name] = atlas;
        }
        return atlas;
    }

    public UIAtlas medalAtlas { get { return Atlas("Medal"); } }
    public UIAtlas newEmblemAtlas { get { return Atlas("NewEmblem"); } }
    public UIAtlas imageTextAtlas { get { return Atlas("ImageText"); } }
    public UIAtlas buffsAtlas { get { return Atlas("Buffs"); } }
    public UIAtlas gameSettingAtlas { get { return Atlas("GameSetting"); } }
    public UIAtlas clanMarkAtlas { get { return Atlas("ClanMark"); } }
    public UIAtlas DF2_EP1 { get { return Atlas("DF2_EP1"); } }
    public UIAtlas DF2_EP2 { get { return Atlas("DF2_EP2"); } }
    public UIAtlas DF2_EP3 { get { return Atlas("DF2_EP3"); } }
    public UIAtlas HEROES_EP2 { get { return Atlas("HEROES_EP2"); } }
    public UIAtlas SINGLE_STORY { get { return Atlas("SINGLE_STORY"); } }

    public Material material2D
    {
        get
        {
            // Unity's == also treats a destroyed material as null, so a destroyed material is
            // rebuilt on the next read.
            if (_material2D == null)
                _material2D = new Material(Shader.Find("Sprites/Default"));
            return _material2D;
        }
    }
}
