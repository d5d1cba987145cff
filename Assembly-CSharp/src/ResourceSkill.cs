/*
 * Holds one skill's settings read from an XML definition node, plus helpers the game calls at
 * runtime. LoadFrom is the only way to build an instance. It reads the id and the common fields,
 * then type-specific fields chosen by the lowercased type text. For charge and change skills it
 * also builds the lookup tables that GetChargeSkill, GetNextChangeSkill and GetCurChangeSkill read
 * later. GetSprite lazily creates and caches projectile sprites, picking a team-colored variant
 * when teamColorEffect is set. The change-skill index lives on the instance, so every caller
 * sharing this object advances the same cycle.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class ResourceSkill: ResourceBase
{
    public ObscuredFloat shotRange = 5;
    /// <summary>
    /// These initializers survive only where LoadFrom does not overwrite them: explodingRange stays
    /// 0 for types other than explode and explodemissile.
    /// </summary>
    public ObscuredFloat explodingRange = 0;
    public List<Sprite> images = new List<Sprite>();
    public ObscuredFloat explodingTime = 0;
    public ObscuredInt explodingDamage = 0;
    public ObscuredInt damage = 0;
    public ObscuredInt shotAreaWidth = 1;
    public ObscuredInt shotAreaHeight = 1;
    public ObscuredInt shotAreaStartPos = 1;

    /// <summary>
    /// Private, so instances come only from LoadFrom.
    /// </summary>
    private ResourceSkill(int id) : base(id)
    {

    }
    /// <summary>
    /// NONE is -1, which makes DIRECT equal 0, the default value of effectType; a type text that
    /// matches no branch in LoadFrom therefore leaves the skill as DIRECT.
    /// </summary>
    public enum EffectType
    {
        NONE = -1,
        DIRECT,
        THROW,
        PRESSING,
        EXPLODE,
        WITCH,
        DASH_ATTACK,
        BUFF,
        PUSH,
        EFFECT,
        EP3_BOSS,
        CHARGE,
        CHANGE,
        WARNING,
        CHARGE_START,
        INTERACTION,
        EXPLODE_MISSILE,
    };

    /// <summary>
    /// Lazily filled caches, one per color variant, so each ResourceSprite is built at most once
    /// per skill.
    /// </summary>
    private ResourceSprite _sprite;
    private ResourceSprite _redSprite;
    private ResourceSprite _blueSprite;
    public string desc;
    public ObscuredFloat coolTime;
    public bool shareCoolTime;
    public EffectType effectType;
    public string spriteName;
    /// <summary>
    /// Returns null when no sprite name is set. With teamColorEffect, team 0 gets the red variant
    /// and team 1 the blue one; any other team number falls through to the plain sprite.
    /// </summary>
    public ResourceSprite GetSprite(MovableUnit sender)
    {
        if (Utility.IsNullOrEmpty(spriteName))
            return null;

        if (teamColorEffect)
            
        {
            // Requires a non-null sender whose playerID is found in the current room.
            var team = Scene_Game.Get().room.GetTPlayerByID(sender.unitInfo.playerID).game.team;

            if (team == 0)
            {
                if (_redSprite == null)
                    _redSprite = new ResourceSprite(string.Format("sprites/projectiles/red/{0}", Path.GetFileNameWithoutExtension(spriteName)));
                return _redSprite;
            }

            if (team == 1)
            {
                if (_blueSprite == null)
                    _blueSprite = new ResourceSprite(string.Format("sprites/projectiles/blue/{0}", Path.GetFileNameWithoutExtension(spriteName)));
                return _blueSprite;
            }
        }

        // Reached without team coloring or for a team other than 0 or 1; uses spriteName
        // unchanged.
        if (_sprite == null)
            _sprite = new ResourceSprite(spriteName);
        return _sprite;
    }

    /// <summary>
    /// The first loaded skill image, or null when the definition listed none.
    /// </summary>
    public Sprite icon
    {
        get
        {
            if (images.Count == 0)
                return null;
            return images[0];
        }
    }
    public string shotSound;
    public ObscuredFloat shotDistance;
    public ObscuredFloat shotSpeed;
    public ObscuredBool penetration;
    public string effect;
    public float effectTime;
    public bool effectRotateAccordingSkill;
    public float effectX;
    public float effectY;
    public bool effectOnUnit;
    public bool effectOnUnitBottom;
    public bool effectOnSkillBottom;
    public int effectHeight;
    public bool effectOnUsingPos;
    public string effectTrigger;
    public bool effectTurning;
    public bool effectRotate;
    public bool effectHasDirection;
    public float pressingCheckPeriod;
    public bool isStun;
    public float stunTime;
    public bool isDash;
    public float dashInvincibleTime;
    public float dashSpeed;
    public int dashRange;
    public float dashStartDelay;
    public float dashFinalDelay;
    public bool dashTurnBack;
    public bool dashStartTurnBack;
    public bool dashSoundOff;
    public bool isDashAttack;
    public int dashAttackWidth;
    public bool teamColorEffect;

    public int buffSkill;
    public int buffCancelSkill;
    public int extraEffectSkill;

    public float buffDuration;
    public bool buffMovability;

    public float pushSpeed;
    public int pushLength;

    public bool useAttackedEffect;

    public bool canMoveDuringCharge;
    /// <summary>
    /// Maps each charge-time threshold to the skill id it triggers; filled only for CHARGE skills.
    /// </summary>
    public Dictionary<float, int> chargeSkillMap;

    /// <summary>
    /// The map's keys in ascending order, which the scan in GetChargeSkill depends on.
    /// </summary>
    List<float> _chargeTimeList;
    public float maxChargeTime;
    public int chargeStartSkill;

    public int changeType;
    public List<int> changeSkills;

    /// <summary>
    /// Starts at 0, so before any GetNextChangeSkill call the current change skill is the first in
    /// the list.
    /// </summary>
    int _curChangeSkillIdx;
    /// <summary>
    /// Picks the largest threshold strictly below chargingTime. With thresholds 0.5, 1.0 and 2.0, a
    /// time of 1.5 passes 0.5 and 1.0, then stops at 2.0 and returns the skill for 1.0. A time of
    /// exactly 1.0 stops at 1.0 and gets the skill for 0.5. A time of 0.3 matches nothing, leaves
    /// -1, and returns -1 because no key is negative.
    /// </summary>
    public int GetChargeSkill(float chargingTime)
    {
        if (effectType != EffectType.CHARGE)
            return -1;

        var matchedTime = -1f;
        for(var i =0; i<_chargeTimeList.Count; ++i)
        {
            if (chargingTime <= _chargeTimeList[i])
                break;

            matchedTime = _chargeTimeList[i];
        }

        if (chargeSkillMap.ContainsKey(matchedTime))
            return chargeSkillMap[matchedTime];
        return -1;
    }

    /// <summary>
    /// changeType 1 steps through the list in order and wraps: with three skills, successive calls
    /// give indexes 1, 2, 0. changeType 2 picks a uniform random index from 0 to Count-1. Any other
    /// value keeps the current index.
    /// </summary>
    public int GetNextChangeSkill()
    {
        if (changeSkills.Count == 0)
            return -1;

        if (changeType == 1)
            _curChangeSkillIdx = (_curChangeSkillIdx + 1) % changeSkills.Count;
        else if (changeType == 2)
            _curChangeSkillIdx = UnityEngine.Random.Range(0, changeSkills.Count);
            
        return changeSkills[_curChangeSkillIdx];
    }

    /// <summary>
    /// Returns -1 instead of indexing past the end of the list.
    /// </summary>
    public int GetCurChangeSkill()
    {
        if(changeSkills.Count <= _curChangeSkillIdx)
        {
            return -1;
        }

        return changeSkills[_curChangeSkillIdx];
    }
    public string senderAnimatorTrigger;

    /// <summary>
    /// Builds a skill from its XML node. The id attribute must be present and parse as an int. The
    /// type child must exist, because its text is read directly.
    /// </summary>
    public static ResourceSkill LoadFrom(XmlNode n)
    {
        var r = new ResourceSkill(int.Parse(n.Attributes["id"].InnerText));
        r.name = Utility.GetChildText(n, "name");
        r.desc = Utility.GetChildText(n, "desc");

        r.spriteName = Utility.GetChildText(n, "sprite");
        // A missing coolTime gives 1.5.
        r.coolTime = Utility.GetChildFloat(n, "coolTime", 1.5f);
        r.shareCoolTime = Utility.GetChildBoolean(n, "shareCoolTime");

        var skillSprites = n.SelectNodes("skillSprite/sprite");
        if (skillSprites == null)
        {
            Utility.Log("not defined type");
            return null;
        }

        // Each skillSprite/sprite entry loads one image from the skill icon folder, in document
        // order; the first becomes the icon.
        for(var i =0; i<skillSprites.Count; ++i)
        {
            var skillSprite = skillSprites[i];
            var spriteName = skillSprite.InnerText;
            r.images.Add((Sprite)Utility.LoadResource("Sprites/skill_ico_final_text_Sprites/" + spriteName, typeof(Sprite), true));
        }

        // Lowercasing makes matching case-insensitive, so "Throw" and "THROW" both select THROW.
        var type = n.SelectSingleNode("type").InnerText.ToLower();
        if (type.Equals("direct"))
            r.effectType = EffectType.DIRECT;
        else if (type.Equals("throw"))
        {
            r.effectType = EffectType.THROW;
            // These values are parsed with the invariant culture's float format, so the data uses
            // a decimal point whatever the runtime locale.
            r.shotDistance = float.Parse(Utility.GetChildText(n, "shotDistance", "100"), CultureInfo.InvariantCulture);
            r.shotSpeed = float.Parse(Utility.GetChildText(n, "shotSpeed", "0"), CultureInfo.InvariantCulture);
        }
        else if (type.Equals("pressing"))
            r.effectType = EffectType.PRESSING;
        else if (type.Equals("explode"))
        {
            r.effectType = EffectType.EXPLODE;
            r.shotDistance = float.Parse(Utility.GetChildText(n, "shotDistance", "100"), CultureInfo.InvariantCulture);
            r.shotSpeed = float.Parse(Utility.GetChildText(n, "shotSpeed", "0"), CultureInfo.InvariantCulture);
            r.explodingTime = float.Parse(Utility.GetChildText(n, "explodingTime", "1"), CultureInfo.InvariantCulture);
            r.explodingRange = float.Parse(Utility.GetChildText(n, "explodingRange", "5"), CultureInfo.InvariantCulture);
        }
        else if (type.Equals("witch"))
            r.effectType = EffectType.WITCH;
        else if(type.Equals("dashattack"))
            r.effectType = EffectType.DASH_ATTACK;
        else if(type.Equals("buff"))
            r.effectType = EffectType.BUFF;
        else if (type.Equals("push"))
            r.effectType = EffectType.PUSH;
        else if (type.Equals("none"))
            r.effectType = EffectType.NONE;
        else if(type.Equals("effect"))
            r.effectType = EffectType.EFFECT;
        else if(type.Equals("interaction"))
            r.effectType = EffectType.INTERACTION;
        else if(type.Equals("ep3boss"))
            r.effectType = EffectType.EP3_BOSS;
        else if (type.Equals("charge"))
            r.effectType = EffectType.CHARGE;
        else if (type.Equals("change"))
            r.effectType = EffectType.CHANGE;
        else if (type.Equals("chargestart"))
            r.effectType = EffectType.CHARGE_START;
        else if (type.Equals("explodemissile"))
        {
            r.effectType = EffectType.EXPLODE_MISSILE;
            r.shotDistance = float.Parse(Utility.GetChildText(n, "shotDistance", "100"), CultureInfo.InvariantCulture);
            r.shotSpeed = float.Parse(Utility.GetChildText(n, "shotSpeed", "0"), CultureInfo.InvariantCulture);
            r.explodingRange = float.Parse(Utility.GetChildText(n, "explodingRange", "5"), CultureInfo.InvariantCulture);
        }

        // Each changeSkill element adds one id in document order. changeType defaults to -1, which
        // under GetNextChangeSkill keeps the index fixed.
        if(r.effectType == EffectType.CHANGE)
        {
            r.changeType = Utility.GetChildInt(n, "changeType", -1);
            r.changeSkills = new List<int>();
            var changeSkillNodes = n.SelectNodes("changeSkill");
            for(var i =0; i<changeSkillNodes.Count; ++i)
            {
                var changeSkillNode = changeSkillNodes[i];
                r.changeSkills.Add(int.Parse(changeSkillNode.InnerText));
            }
        }

        // Read for every type, so this replaces the field initializer whether or not the element
        // exists.
        r.shotRange = float.Parse(Utility.GetChildText(n, "shotRange", "5"), CultureInfo.InvariantCulture);
        r.shotSound = Utility.GetChildText(n, "shotSound");
        // Stored as a bare file name without directory or extension.
        if(r.shotSound != null)
            r.shotSound = Path.GetFileNameWithoutExtension(r.shotSound);
        r.penetration = Utility.GetChildBoolean(n, "penetration", false);
        // Keeps the explodingTime read in the explode branch above as the default for explode
        // skills; other types end up as -1 when the value is missing.
        r.explodingTime = Utility.GetChildFloat(n, "explodingTime", r.effectType == EffectType.EXPLODE ? (float)r.explodingTime : -1f);

        // Throughout the rest of the loader, -1 is the fallback for numeric fields the node omits.
        r.explodingDamage = Utility.GetChildInt(n, "explodingDamage", -1);
        r.damage = Utility.GetChildInt(n, "damage", -1);

        r.shotAreaWidth = Utility.GetChildInt(n, "shotAreaWidth", 1);
        r.shotAreaHeight = Utility.GetChildInt(n, "shotAreaHeight", 1);
        r.shotAreaStartPos = Utility.GetChildInt(n, "shotAreaStartPos", 1);

        r.effect = Utility.GetChildText(n, "effect");
        r.effectTime = Utility.GetChildFloat(n, "effectTime", -1);
        // Reads the effectRotateAccordingSkill element.
        r.effectRotateAccordingSkill = Utility.GetChildBoolean(n, "effectRotateAccordingSkill", false);
        
        r.effectX = Utility.GetChildFloat(n, "effectX", -1);
        r.effectY = Utility.GetChildFloat(n, "effectY", -1);
        r.effectOnUnit = Utility.GetChildBoolean(n, "effectOnUnit", false);
        r.effectOnUnitBottom = Utility.GetChildBoolean(n, "effectOnUnitBottom", false);
        r.effectOnSkillBottom = Utility.GetChildBoolean(n, "effectOnSkillBottom", false);
        r.effectHeight = Utility.GetChildInt(n, "effectHeight", -1);
        r.effectOnUsingPos = Utility.GetChildBoolean(n, "effectOnUsingPos", false);
        r.effectTrigger = Utility.GetChildText(n, "effectTrigger");
        r.effectTurning = Utility.GetChildBoolean(n, "effectTurning", false);
        r.effectRotate = Utility.GetChildBoolean(n, "effectRotate", false);
        r.effectHasDirection = Utility.GetChildBoolean(n, "effectHasDirection", false);

        
        
        // Defaults to 0.1 when the element is absent.
        r.pressingCheckPeriod = Utility.GetChildFloat(n, "pressingCheckPeriod", 0.1f);


        // The element is named "stun", not "isStun".
        r.isStun = Utility.GetChildBoolean(n, "stun", false);
        r.stunTime = Utility.GetChildFloat(n, "stunTime", -1);
        r.isDash = Utility.GetChildBoolean(n, "isDash", false);

        r.dashInvincibleTime = Utility.GetChildFloat(n, "dashInvincibleTime", -1);
        r.dashSpeed = Utility.GetChildFloat(n, "dashSpeed", -1);
        r.dashRange = Utility.GetChildInt(n, "dashRange", -1);

        r.dashStartDelay = Utility.GetChildFloat(n, "dashStartDelay", -1);
        r.dashFinalDelay = Utility.GetChildFloat(n, "dashFinalDelay", -1);

        r.dashTurnBack = Utility.GetChildBoolean(n, "dashTurnBack", false);
        r.dashStartTurnBack = Utility.GetChildBoolean(n, "dashStartTurnBack", false);
        r.dashSoundOff = Utility.GetChildBoolean(n, "dashSoundOff", false);

        r.isDashAttack = Utility.GetChildBoolean(n, "isDashAttack", false);
        r.dashAttackWidth = Utility.GetChildInt(n, "dashAttackWidth", -1);

        r.teamColorEffect = Utility.GetChildBoolean(n, "teamColorEffect", false);
        r.buffSkill = Utility.GetChildInt(n, "buffSkill", -1);
        r.buffCancelSkill = Utility.GetChildInt(n, "buffCancelSkill", -1);
        r.extraEffectSkill = Utility.GetChildInt(n, "extraEffectSkill", -1);

        r.buffDuration = Utility.GetChildFloat(n, "buffDuration", -1);
        r.buffMovability = Utility.GetChildBoolean(n, "buffMovability", false);

        r.pushSpeed = Utility.GetChildFloat(n, "pushSpeed", 0);
        r.pushLength = Utility.GetChildInt(n, "pushLength", 1);

        // Read from the useDamagedEffect element and defaults to true, unlike most flags here.
        r.useAttackedEffect = Utility.GetChildBoolean(n, "useDamagedEffect", true);

        r.senderAnimatorTrigger = Utility.GetChildText(n, "senderAnimatorTrigger");

        // Charge data is read only for CHARGE skills. For other types chargeSkillMap and
        // _chargeTimeList stay unset.
        if (r.effectType == EffectType.CHARGE)
        {
            // Unlike most flags, this one defaults to true when absent.
            r.canMoveDuringCharge = Utility.GetChildBoolean(n, "canMoveDuringCharge", true);
            r.chargeStartSkill = Utility.GetChildInt(n, "chargeStartSkill", -1);

            r.chargeSkillMap = new Dictionary<float, int>();
            var prevTime = -1f;
            var chargeSkillNodes = n.SelectNodes("chargeSkill");
            for (var i=0; i<chargeSkillNodes.Count; ++i)
            {
                var chargeSkillNode = chargeSkillNodes[i];
                var time = Utility.GetAttributeFloat(chargeSkillNode, "time", -1);
                var skillId = Utility.GetAttributeInt(chargeSkillNode, "skillId", -1);

                // Entries with a missing or negative time, or a skill id of 0 or below, are
                // dropped silently.
                if (time < 0)
                    continue;

                if (skillId <= 0)
                    continue;

                // Dictionary.Add throws if two entries share the same time.
                r.chargeSkillMap.Add(time, skillId);
                if (time > prevTime)
                    prevTime = time;
            }

            // maxChargeTime is the largest accepted threshold, and it is set only when that
            // threshold is positive. With thresholds 0.5 and 2.0 it becomes 2.0.
            if (prevTime > 0)
            {
                r.maxChargeTime = prevTime;
            }
            // Built for every charge skill, even when it has no valid entries.
            r._chargeTimeList = r.chargeSkillMap.Keys.ToList();
            // Dictionary key order is not guaranteed, so sorting is what gives GetChargeSkill its
            // ascending scan.
            r._chargeTimeList.Sort();
        }
        return r;
    }
}
