/*
 * Holds game-wide settings that are read from an XML node and exposed through read-only properties
 * on one shared instance. Load fills each backing field from a named child of the node. Until Load
 * runs, every field keeps its C# default: zero, false or null. The two music getters check the
 * audio catalogue each time they are read. Load also writes player preferences as a side effect.
 */
using UnityEngine;
using System.Xml;

public class GameData
{
    private int _megaPhonePrice;

    private int _videoAdvMaxReward;
    private int _videoAdvPeriod;
    private Constants.ResultAdType _resultAdType;

    private bool _exceptionHandling;
    private bool _skinRefreshAtLobby;
    private bool _unloadMapsAtSceneSwtich;

    private string _themeBGM;
    private string _plazaBGM;
    private bool _usingSentry;

    private int _noviceChannelMaxLevel;
    private int _ladderChannelMinLevel;

    private float _movableUnitAttackDist;

    private bool _ladderExcluded;
    private bool _customExcluded;

    private bool _showParticleEffect;
    private string _particleEffectName;

    private int _noLimitModeMaxPlayer;

    private string _plazaBgmByCustomEvent;
    private string _cameraPrefabByCustomEvent;

    /// <summary>
    /// This instance is created when the class is first used, so Get never returns null.
    /// Constructing another GameData does not replace this shared one.
    /// </summary>
    private static GameData _singleton = new GameData();

    public static GameData Get()
    {
        return _singleton;
    }

    public int megaPhonePrice { get { return _megaPhonePrice; } }

    public int videoAdvMaxReward { get { return _videoAdvMaxReward; } }
    public int videoAdvPeriod { get { return _videoAdvPeriod; } }
    public Constants.ResultAdType resultAdType { get { return _resultAdType; } }

    public bool exceptionHandling { get { return _exceptionHandling; } }
    public bool skinRefreshAtLobby { get { return _skinRefreshAtLobby; } }
    public bool unloadMapsAtSceneSwtich { get { return _unloadMapsAtSceneSwtich; } }

    /// <summary>
    /// The stored name is checked against the AudioController catalogue on every read. If theme_bgm
    /// names a clip with no audio item, the getter returns "nicebgm" instead.
    /// </summary>
    public string themeBGM { get { return AudioController.GetAudioItem (_themeBGM) != null ? _themeBGM : "nicebgm"; } }
    /// <summary>
    /// This getter applies the same fallback as themeBGM to plaza_bgm.
    /// </summary>
    public string plazaBGM { get { return AudioController.GetAudioItem (_plazaBGM) != null ? _plazaBGM : "nicebgm"; } }
    public bool usingSentry { get { return false; } }

    public int noviceChannelMaxLevel { get { return _noviceChannelMaxLevel; } }
    public int ladderChannelMinLevel { get { return _ladderChannelMinLevel; } }

    public float movableUnitAttackDist { get { return _movableUnitAttackDist; } }

    public bool ladderExcluded { get { return _ladderExcluded; } }
    public bool customExcluded { get { return _customExcluded; } }

    public bool showParticleEffect { get { return _showParticleEffect; } }
    public string particleEffectName { get { return _particleEffectName; } }

    public int noLimitModeMaxPlayer { get { return _noLimitModeMaxPlayer; } }

    public string plazaBgmByCustomEvent { get { return _plazaBgmByCustomEvent; } }
    public string cameraPrefabByCustomEvent { get { return _cameraPrefabByCustomEvent; } }

    public GameData ()
    {
    }

    /// <summary>
    /// Each call passes a child element name and a fallback value to the Utility reader. For
    /// example, the megaphone price comes out as 3 when there is no megaphone_price child. Calling
    /// Load again overwrites every field.
    /// </summary>
    public void Load (XmlNode n)
    {
        {
            _megaPhonePrice = Utility.GetChildInt (n, "megaphone_price", 3);
        }

        {
            _videoAdvMaxReward = Utility.GetChildInt (n, "video_advertise_max_reward", 100);
            _videoAdvPeriod = Utility.GetChildInt (n, "video_advertise_period", 300);
            // The child is read as an integer and cast to the enum, with Banner's numeric value as
            // the default. An integer that matches no member is still cast without error.
            _resultAdType = (Constants.ResultAdType)Utility.GetChildInt (n, "advertise_type", (int)Constants.ResultAdType.Banner);
        }

        {
            _exceptionHandling = Utility.GetChildBoolean (n, "exception_handling", true);
            _skinRefreshAtLobby = Utility.GetChildBoolean (n, "skin_refresh_at_lobby", true);
            _unloadMapsAtSceneSwtich = Utility.GetChildBoolean (n, "unload_maps_at_scene_switch", false);
        }

        {
            _themeBGM = Utility.GetChildText (n, "theme_bgm", "nicebgm");
            _plazaBGM = Utility.GetChildText (n, "plaza_bgm", "nicebgm");
            _usingSentry = Utility.GetChildBoolean (n, "using_sentry", false);

            _noviceChannelMaxLevel = Utility.GetChildInt (n, "novice_channel_max_level", 30);
            _ladderChannelMinLevel = Utility.GetChildInt (n, "ladder_channel_min_level", 30);

            _movableUnitAttackDist = Utility.GetChildFloat (n, "movable_unit_attack_distance", 12.5f);

            _ladderExcluded = Utility.GetChildBoolean (n, "ladder_excluded", false);
            _customExcluded = Utility.GetChildBoolean (n, "custom_excluded", false);

            _showParticleEffect = Utility.GetChildBoolean (n, "show_particle_effect", false);
            // The sentry_store preference is deleted on every Load in which show_particle_effect
            // is false or absent.
            if (!_showParticleEffect)
            {
                PlayerPrefs.DeleteKey ("sentry_store");
            }
            // The loaded using_sentry value is stored as 1 or 0 under the GSNetManager key, so it
            // persists in PlayerPrefs.
            PlayerPrefs.SetInt (GSNetManager.kGSPlayerPrefKeyGSUsingSentry, _usingSentry ? 1 : 0);
            // The default is null, so callers get null when this child is missing.
            _particleEffectName = Utility.GetChildText (n, "particle_effect_name", null);

            _noLimitModeMaxPlayer = Utility.GetChildInt (n, "nolimit_mode_max_player", 8);
        }

        {
            _plazaBgmByCustomEvent = Utility.GetChildText (n, "plaza_bgm_by_custom_event", null);
            _cameraPrefabByCustomEvent = Utility.GetChildText (n, "camera_prefab_by_custom_event", null);
        }
    }
}
