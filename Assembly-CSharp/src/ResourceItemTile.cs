/*
 * Builds a tile-item definition from an XML node and, for a given room time, reports which
 * animation shot is current and whether it applies its effect. LoadFrom parses the effect children
 * into typed effects with their param attributes, reads many optional settings with defaults, and
 * expands each AnimationForm into one or more shots according to its loop count. IsEffectNow and
 * GetEffectPosList both turn room time into a shot index from shotDelay and the shot list, so they
 * rely on shots having been filled by LoadFrom. The sprites property loads one sprite per shot the
 * first time it is read and then caches them.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

public class ResourceItemTile : ResourceBase
{
    public ResourceItemTile(int id) : base(id) {}

    public bool isBonusMineral
    {
        get
        {
            // IDs 6000 through 6003, both ends included, count as bonus minerals.
            return id >= 6000 && id <= 6003;
        }
    }

    public enum EffectType
    {
        Null,
        Attack,
        KnockBack,
        Slow,
        SwitchByTouch,
        SwitchImmediate
    }

    public enum CanWalkMission
    {
        Null,
        Mode37HaveKey,
    }

    public class Effect
    {
        public EffectType type;
        /// <summary>
        /// Holds the text of each attribute whose name starts with "param", in attribute order, and
        /// stays empty for Null effects.
        /// </summary>
        public List<string> paramList = new List<string>();
    }

    public struct AnimationShot
    {
        public string spriteName;
        public bool effect;
        /// <summary>
        /// Stays null unless the shot has at least one effectArea attribute in "x,y" form.
        /// </summary>
        public List<Vector2> effectArea;
    }

    UnityEngine.Sprite[] _sprites;
    public Sprite[] sprites
    {
        get
        {
            // The array is sized from shots on first access and then kept, so shots added
            // afterwards get no sprite.
            if (_sprites == null)
            {
                _sprites = new Sprite[shots.Count];
                for (int i = 0; i < shots.Count; i++)
                {
                    _sprites[i] = Utility.LoadResource(shots[i].spriteName, typeof(Sprite), true) as Sprite;
                }
            }

            return _sprites;
        }
    }

    public string desc;
    public int layer;
    public float layerOffset;
    public float shotDelay;
    public List<Effect> effects;
    public bool onlyOne;
    public bool activatable;
    public Sprite icon;
    public bool isRandomAnimation;
    public bool isAdditiveFX;
    public bool isLayer3;
    public float scaleX;
    public float scaleY;
    public bool reverse;
    public float rotationAngle;
    public bool playIndependence;
    public string animPrefab;
    public bool isMovableTile;
    public CanWalkMission canWalkMission;
    public string activeSound;
    public int colliderSizeX;
    public int colliderSizeY;
    public bool playOnce;
    public string passiveEffectSound;
    public float passiveEffectSoundOffset;
    public string spawnEffectSound;
    public bool playSoundSingle;
    public List<AnimationShot> shots = new List<AnimationShot>();
    /// <summary>
    /// LoadFrom overwrites this from CanWalk and forces 1 for movable tiles.
    /// </summary>
    public int canWalk = 1;
    public bool visible = true;

    public new static ResourceItemTile LoadFrom(XmlNode n)
    {
        ResourceItemTile res = new ResourceItemTile(int.Parse(n.Attributes["ID"].InnerText));
        XmlNodeList effects = n.SelectNodes("effect");
        res.effects = new List<Effect>();
        XmlNode effect;
        Effect e;
        // The null check lets a missing node list end the loop, leaving an empty effect list.
        for (int i = 0; effects != null && i < effects.Count; i++)
        {
            effect = effects[i];
            e = new Effect();
            string typeText = effect.InnerText;
            // Matching ignores case, and unrecognized text still adds an effect, typed Null.
            if (typeText.ToLower().Equals("attack"))
            {
                e.type = EffectType.Attack;
            }
            else if (typeText.ToLower().Equals("knockback"))
            {
                e.type = EffectType.KnockBack;
            }
            else if (typeText.ToLower().Equals("slow"))
            {
                e.type = EffectType.Slow;
            }
            else if (typeText.ToLower().Equals("switchbytouch"))
            {
                e.type = EffectType.SwitchByTouch;
            }
            else if (typeText.ToLower().Equals("switchimmediate"))
            {
                e.type = EffectType.SwitchImmediate;
            }
            else
            {
                e.type = EffectType.Null;
            }

            // Param attributes are collected only for recognized effect types.
            if (e.type != EffectType.Null && effect.Attributes != null)
            {
                for (int k = 0; k < effect.Attributes.Count; k++)
                {
                    XmlAttribute q = effect.Attributes[k];
                    // Any attribute beginning with "param" counts, such as param1 and param2, in
                    // the order the attributes appear.
                    if (q.Name.StartsWith("param"))
                    {
                        e.paramList.Add(q.InnerText);
                    }
                }
            }

            res.effects.Add(e);
        }

        // Name is required: if the child is missing, SelectSingleNode returns null and reading
        // InnerText throws.
        res.name = LocalizerUtility.Localized(n.SelectSingleNode("Name").InnerText);
        res.desc = Utility.GetChildText(n, "Desc");
        if (res.desc != null)
        {
            res.desc = LocalizerUtility.Localized(res.desc);
        }
        res.layer = Utility.GetChildInt(n, "Layer", 1);
        res.layerOffset = Utility.GetChildFloat(n, "LayerOffset", -0.5f);
        res.onlyOne = Utility.GetChildBoolean(n, "OnlyOne");
        res.canWalk = Utility.GetChildInt(n, "CanWalk", 1);
        res.activatable = Utility.GetChildBoolean(n, "Activatable");
        // ForceActivatable can only switch activatable on and never switches it off.
        if (Utility.GetChildBoolean(n, "ForceActivatable"))
        {
            res.activatable = true;
        }
        res.icon = Utility.LoadResource("Atlas/ItemTile/ItemTileIcon/" + Utility.GetChildText(n, "Icon"), typeof(Sprite), true) as Sprite;
        res.isRandomAnimation = Utility.GetChildBoolean(n, "IsRandomAnimation");
        res.isAdditiveFX = Utility.GetChildBoolean(n, "IsAdditiveFX");
        res.isLayer3 = Utility.GetChildBoolean(n, "IsLayer3");
        res.scaleX = Utility.GetChildFloat(n, "ScaleX", 1);
        res.scaleY = Utility.GetChildFloat(n, "ScaleY", 1);
        res.reverse = Utility.GetChildBoolean(n, "Reverse");
        res.rotationAngle = Utility.GetChildFloat(n, "RotationAngle");
        res.playIndependence = Utility.GetChildBoolean(n, "PlayIndependence");
        res.animPrefab = Utility.GetChildText(n, "AnimationPrefab");
        res.shotDelay = Utility.GetChildFloat(n, "ShotDelay", 0.1f);
        res.isMovableTile = Utility.GetChildBoolean(n, "IsMovableTile");
        // A movable tile is always walkable, whatever CanWalk says.
        if (res.isMovableTile)
        {
            res.canWalk = 1;
        }
        string mission = Utility.GetChildText(n, "CanWalkMission");
        // Text other than mode37havekey, in any letter case, leaves canWalkMission at its default
        // value, Null.
        if (mission == null)
        {
            res.canWalkMission = CanWalkMission.Null;
        }
        else if (mission.ToLower().Equals("mode37havekey"))
        {
            res.canWalkMission = CanWalkMission.Mode37HaveKey;
        }
        res.activeSound = Utility.GetChildText(n, "ActiveSound");
        res.colliderSizeX = Utility.GetChildInt(n, "ColliderSizeX", 1);
        res.colliderSizeY = Utility.GetChildInt(n, "ColliderSizeY", 1);
        res.playOnce = Utility.GetChildBoolean(n, "PlayOnce");
        res.passiveEffectSound = Utility.GetChildText(n, "PassiveEffectSound");
        res.visible = Utility.GetChildBoolean(n, "Visible", true);
        res.passiveEffectSoundOffset = Utility.GetChildFloat(n, "PassiveEffectSoundOffset", 0);
        res.spawnEffectSound = Utility.GetChildText(n, "SpawnEffectSound");

        XmlNode playSound = n.SelectSingleNode("PlaySound");
        if (playSound != null)
        {
            // playSoundSingle keeps its default of false when there is no PlaySound child.
            res.playSoundSingle = Utility.GetAttributeBool(playSound, "SingleSound", false);
        }

        XmlNodeList animationShots = n.SelectNodes("AnimationForm");
        XmlNode animationShot;
        XmlAttributeCollection att;
        AnimationShot shot;
        string value;
        for (int i = 0; i < animationShots.Count; i++)
        {
            animationShot = animationShots[i];
            shot = new AnimationShot();
            shot.spriteName = "Atlas/ItemTile/AnimationTextures/" + Utility.GetAttributeText(animationShot, "path");
            // A shot applies its effect unless it has a non-empty effect attribute, which
            // bool.Parse then reads and which must be true or false.
            shot.effect = true;
            if (!string.IsNullOrEmpty((value = Utility.GetAttributeText(animationShot, "effect"))))
            {
                shot.effect = bool.Parse(value);
            }

            att = animationShot.Attributes;
            int loop = Utility.GetAttributeInt(animationShot, "loop", 1);
            for (int k = 0; att != null && k < att.Count; k++)
            {
                XmlAttribute q = att[k];
                if (q.Name.StartsWith("effectArea"))
                {
                    // Only values with exactly one comma are used, and the y part is negated, so
                    // "2,3" becomes (2, -3).
                    string[] valArr = q.Value.Split(',');
                    if (!(valArr.Length == 2))
                    {
                        continue;
                    }
                    if (shot.effectArea == null)
                    {
                        shot.effectArea = new List<Vector2>();
                    }
                    shot.effectArea.Add(new Vector2(int.Parse(valArr[0]), -int.Parse(valArr[1])));
                }
            }

            // The same shot is added loop times, so it stays current for that many frames, and a
            // loop of 0 adds nothing. Because AnimationShot is a struct, each copy is separate,
            // but all copies share the same effectArea list.
            for (int j = 0; j < loop; j++)
            {
                res.shots.Add(shot);
            }
        }

        return res;
    }

    public bool IsEffectNow(float roomTime)
    {
        // A delay of zero or less means there is no frame timing, so the effect always applies.
        if (shotDelay < float.Epsilon)
        {
            return true;
        }

        if (shots.Count == 0)
        {
            return true;
        }

        // The frame count wraps over the shot list; with shotDelay 0.1, 5 shots and roomTime 0.73,
        // this gives 7.3 % 5 = 2.3, so the index is 2.
        int index = (int)(roomTime / shotDelay % shots.Count);
        AnimationShot shot = shots[index];
        return shot.effect;
    }

    public List<Vector2> GetEffectPosList(float roomTime)
    {
        // Returns null when there is no timing or there are no shots, and otherwise returns the
        // current shot's area, which can itself be null.
        if (shotDelay < float.Epsilon)
        {
            return null;
        }

        if (shots.Count == 0)
        {
            return null;
        }

        int index = (int)(roomTime / shotDelay % shots.Count);
        return shots[index].effectArea;
    }

    /// <summary>
    /// Returns true as soon as an Attack, KnockBack or Slow effect is found, and false for tiles
    /// whose effects are only switches or Null.
    /// </summary>
    public bool UseCollider()
    {
        for (int i = 0; effects != null && i < effects.Count; i++)
        {
            if (effects[i].type == EffectType.Attack || effects[i].type == EffectType.KnockBack || effects[i].type == EffectType.Slow)
            {
                return true;
            }
        }

        return false;
    }
}
