/*
 * Extension methods on int that classify a skill ID by comparing it with fixed literal values.
 * Every predicate except IsRangerBombSkill accepts exactly two IDs, one between 1000 and 1095 and
 * one between 2000 and 2018. IsRangerBombSkill accepts a single ID. Each check is independent, so
 * an ID listed nowhere makes all of them return false.
 */
using UnityEngine;

public static class ConstantExtensions {
    /// <summary>
    /// Called on an int, as in 2000.IsArcherSkill(), which returns true; 1001.IsArcherSkill()
    /// returns false.
    /// </summary>
    public static bool IsArcherSkill(this int skillID)
    {
        return skillID == 1000 || skillID == 2000;
    }
    public static bool IsChairmanSkill(this int skillID)
    {
        return skillID == 1010 || skillID == 2001;
    }
    public static bool IsFirmanSkill(this int skillID)
    {
        return skillID == 1020 || skillID == 2002;
    }
    public static bool IsMedicSkill(this int skillID)
    {
        return skillID == 1030 || skillID == 2003;
    }
    public static bool IsBombermanSkill(this int skillID)
    {
        return skillID == 1040 || skillID == 2004;
    }

    public static bool IsBackAttackerSkill(this int skillID)
    {
        return skillID == 1050 || skillID == 2005;
    }
    public static bool IsBackAttackerHitSkill(this int skillID)
    {
        return skillID == 1051 || skillID == 2006;
    }
    public static bool IsBackAttackerDashSkill(this int skillID)
    {
        return skillID == 1052 || skillID == 2007;
    }

    public static bool IsSwordManDashSkill(this int skillID)
    {
        return skillID == 1060 || skillID == 2008;
    }

    public static bool IsCheerLeaderBuffSkill(this int skillID)
    {
        return skillID == 1070 || skillID == 2009;
    }
    public static bool IsCheerLeaderPushSkill(this int skillID)
    {
        return skillID == 1071 || skillID == 2010;
    }

    /// <summary>
    /// The hitman pair uses 1081 and 1083, so 1082 matches neither hitman check.
    /// </summary>
    public static bool IsHitmanWeakSkill(this int skillID)
    {
        return skillID == 1081 || skillID == 2012;
    }
    public static bool IsHitmanStrongSkill(this int skillID)
    {
        return skillID == 1083 || skillID == 2013;
    }
    
    /// <summary>
    /// The ranger checks pair 1091 with 2017 and 1092 with 2018.
    /// </summary>
    public static bool IsRangerCriticalSkill(this int skillID)
    {
        return skillID == 1091 || skillID == 2017;
    }
    public static bool IsRangerSlowSkill(this int skillID)
    {
        return skillID == 1092 || skillID == 2018;
    }
    /// <summary>
    /// Only one ID is checked here, with no second ID in the 2000 range.
    /// </summary>
    public static bool IsRangerBombSkill(this int skillID)
    {
        return skillID == 1095;
    }

    
}
