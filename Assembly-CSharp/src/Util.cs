/*
 * Holds a few constant names and two pass-through helpers. StringUtil.Format forwards to
 * string.Format. GameStringForPopup, reached through its singleton that is created up front,
 * returns LocalizerUtility.Localized for a key.
 */
using UnityEngine;
using System;
using System.Collections;

public static class Util
{
    public const string remoteVideoAdPlacementName = "VideoAd";
}

public static class StringUtil
{
    public static string Format(string format, params object[] args)
    {
        // Like string.Format, this throws FormatException when a placeholder index is not below
        // the number of arguments.
        return string.Format(format, args);
    }
}

public static class ObjectUtil
{
    public const string ActionName_SpinAttackWing = "spin_attack_wing";
    public const string ActionName_SpinAttackWingWithArrow = "spin_attack_wing_arrow";
}

public static class GameConfigure
{
    public const string GABAGool_BlackchickenBottle_ACTION = "blackchicken_bottle";
}

public static class GSNetManager
{
    public const string kGSPlayerPrefKeyGSUsingSentry = "GSUsingSentry";
}

public class GameStringForPopup
{
    private static GameStringForPopup _singleton = new GameStringForPopup();

    public static GameStringForPopup Get()
    {
        return _singleton;
    }

    public string get(string key)
    {
        // Does the same lookup as Language.Get.
        return LocalizerUtility.Localized(key);
    }
}
