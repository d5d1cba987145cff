/*
 * Builds a named set of sprite animations from a JSON description and one texture, for the actions
 * a character can play. Each JSON frame becomes an Action keyed by its trimmed name. Each shot in
 * that frame becomes a Shot holding a Sprite cut from the texture, plus its delay, flip flags and
 * offset. One constructor finds the JSON and texture itself by name, with a fallback text asset
 * chosen by name prefix. The other takes JSON text and a texture already loaded. For some names it
 * also attaches a RideSprite that loads rider sprites by numeric id only when first asked for.
 */
using System.Collections.Generic;
using SimpleJSON;
using System.IO;
using System;
using System.Globalization;
using UnityEngine;

public class ResourceSprite
{
    /// <summary>
    /// Path templates for the rider sprites; the {0} slot takes the RideSprite id, so id 3 gives
    /// ".../human_3_Ride_Down.png".
    /// </summary>
    private const string HUMAN_SPRITE_DOWN_PATH = "Data/Sprites/Ride/Ride_Human/human_{0}_Ride_Down.png";
    private const string HUMAN_SPRITE_UP_PATH = "Data/Sprites/Ride/Ride_Human/human_{0}_Ride_Up.png";
    private const string HUMAN_SPRITE_LEFT_PATH = "Data/Sprites/Ride/Ride_Human/human_{0}_Ride_Left.png";

    public string sourceName = null;
    public Texture2D texture = null;
    // 액션의 이름, 샷, 샷의 사각 정보, 딜레이 시간
    public class Shadow
    {
        /// <summary>
        /// Shadow scale and offset for an action; the values come straight from the JSON with no
        /// range checks.
        /// </summary>
        public float scaleX;
        public float scaleY;

        public float offsetX;
        public float offsetY;

        public Shadow(float scaleX, float scaleY, float offsetX = 0f, float offsetY = 0f)
        {
            this.scaleX = scaleX;
            this.scaleY = scaleY;
            this.offsetX = offsetX;
            this.offsetY = offsetY;
        }
    }

    /// <summary>
    /// One animation cell. rect keeps the JSON coordinates, measured from the top of the texture,
    /// while sprite was cut using Unity's bottom-up coordinates.
    /// </summary>
    public class Shot
    {
        public Rect rect;
        public Sprite sprite;
        /// <summary>
        /// Filled from the frame's delay field, not from the shot, so every shot in one action gets
        /// the same delay.
        /// </summary>
        public float delayTime;

        public bool xFlip;
        public bool yFlip;

        public float xOffset;
        public float yOffset;

        public Shot( Rect rect, Sprite sprite, float delayTime,
                    bool xFlip = false, bool yFlip = false,
                    float xOffset = 0f, float yOffset = 0f)
        {
            this.rect = rect;
            this.sprite = sprite;
            this.delayTime = delayTime;

            this.xFlip = xFlip;
            this.yFlip = yFlip;
            this.xOffset = xOffset;
            this.yOffset = yOffset;
        }
    }

    public class Action
    {
        public string name = null;
        public List<Shot> shots = new List<Shot>();
        public float delayTime = 0f;
        /// <summary>
        /// Default shadow, kept when a frame has no shadow entry in the JSON.
        /// </summary>
        public Shadow shadow = new Shadow(0.35f, 0.15f, 0f, -3f);
    }

    // 액션 셋
    public Dictionary<string, Action> actions = new Dictionary<string, Action>();

    /// <summary>
    /// Stays null unless the name-based constructor matches the ride prefix and reads a numeric id
    /// from the file name.
    /// </summary>
    public RideSprite rideSprite = null;
    public class RideSprite
    {
        /// <summary>
        /// The id goes only into the path templates; no file is touched until one of the sprite
        /// properties is read.
        /// </summary>
        public RideSprite( int id )
        {
            _id = id;
        }
        private int _id = 0;

        private Sprite _humanDownSprite = null;
        private Sprite _humanUpSprite = null;
        private Sprite _humanLeftSprite = null;

        public Sprite humanDownSprite { 
            get
            {
                // Loads lazily and caches the result. If loading fails, the field stays null and
                // the load is tried again on the next read.
                if(_humanDownSprite == null)
                {
                    _humanDownSprite = Utility.LoadResource(string.Format(HUMAN_SPRITE_DOWN_PATH, _id), typeof(Sprite), true) as Sprite;
                }
                return _humanDownSprite;
            }
        }
        
        public Sprite humanUpSprite { 
            get
            {
                if(_humanUpSprite == null)
                {
                    _humanUpSprite = Utility.LoadResource(string.Format(HUMAN_SPRITE_UP_PATH, _id), typeof(Sprite), true) as Sprite;
                }
                return _humanUpSprite;
            }
        }
        
        public Sprite humanLeftSprite { 
            get
            {
                if(_humanLeftSprite == null)
                {
                    _humanLeftSprite = Utility.LoadResource(string.Format(HUMAN_SPRITE_LEFT_PATH, _id), typeof(Sprite), true) as Sprite;
                }
                return _humanLeftSprite;
            }
        }
    }


    /// <summary>
    /// Fills sourceName, texture and actions from resources found through name. On any failure it
    /// logs a warning where shown and returns early, leaving the object with whatever it had filled
    /// so far.
    /// </summary>
    public ResourceSprite(string name)
    {
        // 텍스트 로딩
        string rawJSON = null;
        string textAssetName = null;
        TextAsset textAsset;

        // A null name leaves every field at its default, so actions is empty and hasAction is
        // false for every name.
        if (name == null) return;

        // Only the file name without its extension is used, so any folders and extension in name
        // are ignored.
        rawJSON = Utility.LoadResource(string.Format(Module1.po<string>(4196419010u), Path.GetFileNameWithoutExtension(name)), typeof(string), true) as string;

        if (Utility.IsNullOrEmpty(rawJSON))
        {
            // The JSON was not found under its own name, so the name prefix picks one of three
            // shared text assets instead. Any other prefix returns silently with no actions.
            if (name.StartsWith(Module1.po<string>(955862248u)) || name.StartsWith(Module1.po<string>(1444404935u)))
            {
                textAssetName = Module1.po<string>(2242248262u);
            }
            else if (name.StartsWith(Module1.ps<string>(648180438u)) || name.StartsWith(Module1.pr<string>(144817960u)))
            {
                textAssetName = Module1.pq<string>(1732237563u);
            }
            else if (name.StartsWith(Module1.ps<string>(2882878808u)))
            {
                textAssetName = Module1.pr<string>(3174786706u);
            }
            else
            {
                return;
            }

            textAsset = Resources.Load(string.Format(Module1.po<string>(4069910396u), textAssetName), typeof(TextAsset)) as TextAsset;
            if (textAsset == null || Utility.IsNullOrEmpty(textAsset.text))
            {
                Utility.LogWarning(string.Format(Module1.ps<string>(1304197267u), name));
                return;
            }
            rawJSON = textAsset.text;
        }

        // From here on, both sources of JSON go through the same parsing.
        JSONNode spriteInfo = JSON.Parse(rawJSON);
        if (spriteInfo == null)
        {
            Utility.LogWarning(name + Module1.ps<string>(3248179897u));
            return;
        }

        // The texture is loaded from sourceName, again by file name without extension, not from
        // name.
        sourceName = spriteInfo[Module1.pp<string>(4159297049u)].Value;

        // 텍스처 로딩
        texture = Utility.LoadResource(string.Format(Module1.ps<string>(1946403750u), Path.GetFileNameWithoutExtension(sourceName)), typeof(Texture2D), true) as Texture2D;

        // Without a texture no Sprite can be cut, so the constructor stops before reading any
        // frames.
        if (texture == null)
        {
            Utility.LogWarning(string.Format(Module1.pp<string>(2740666757u), name, sourceName));
            return;
        }

        // texture가 로딩되면 textureSetting을 유니티 임포트에서 클릭하여 설정하듯
        texture.filterMode = FilterMode.Point;

        // Pixel-art style filtering is set before the sprites are cut from this texture.
        JSONArray frames = spriteInfo[Module1.ps<string>(3696882880u)] as JSONArray;
        if (frames == null)
        {
            Utility.LogWarning(Module1.ps<string>(664622639u));
            return;
        }

        JSONNode frame;
        Action currentAction;
        Shot currentShot;

        float delayTime, xOffset, yOffset;
        bool xFlip, yFlip;
        Rect rect;

        for (int i = 0; i < frames.Count; i++)
        {
            frame = frames[i];
            // The name is trimmed before it becomes the key, so lookups through hasAction must use
            // the trimmed form.
            string actionValue = frame[Module1.po<string>(1347070531u)].Value.Trim();
            currentAction = new Action();
            currentAction.name = actionValue;
            // A whole-number millisecond value becomes a float, for example "150" gives 0.15f. A
            // non-integer value makes int.Parse throw.
            currentAction.delayTime = int.Parse(frame[Module1.pq<string>(668668447u)].Value) / 1000f;
            // The four shadow values are parsed with the invariant culture, so "0.35" reads the
            // same in every locale.
            if (frame[Module1.pq<string>(2190217875u)] != null)
            {
                currentAction.shadow = new Shadow(float.Parse(frame[Module1.po<string>(105285488u)].Value, CultureInfo.InvariantCulture),
                                                    float.Parse(frame[Module1.pr<string>(1710141559u)].Value, CultureInfo.InvariantCulture),
                                                    float.Parse(frame[Module1.ps<string>(1204353172u)].Value, CultureInfo.InvariantCulture),
                                                    float.Parse(frame[Module1.pr<string>(2198356608u)].Value, CultureInfo.InvariantCulture)
                                                    );
            }

            JSONArray shotInfos = frame[Module1.pp<string>(548167103u)] as JSONArray;
            for (int j = 0; j < shotInfos.Count; j++)
            {
                JSONNode shotInfo = shotInfos[j];
                rect = new Rect();
                rect.x = shotInfo[Module1.pr<string>(4009706536u)].AsFloat;
                rect.y = shotInfo[Module1.po<string>(1174154064u)].AsFloat;
                rect.width = shotInfo[Module1.pr<string>(1831760690u)].AsFloat;
                rect.height = shotInfo[Module1.po<string>(1898222210u)].AsFloat;

                xOffset = 0f;
                yOffset = 0f;

                delayTime = int.Parse(frame[Module1.pp<string>(2662513917u)].Value) / 1000f;
                xFlip = shotInfo[Module1.pp<string>(1947259185u)].AsBool;
                yFlip = shotInfo[Module1.ps<string>(2001915043u)].AsBool;
                // The offset is read only when the checked key is present; otherwise both offsets
                // stay at 0.
                if (shotInfo[Module1.ps<string>(4236613413u)] != null)
                {
                    xOffset = shotInfo[Module1.pp<string>(3346351267u)].AsFloat;
                    yOffset = shotInfo[Module1.pq<string>(3634174348u)].AsFloat;
                }

                // Flips the rect vertically, because Unity textures count y from the bottom. With
                // a texture 256 high, y 10 and height 32, the sprite starts at y 214. The pivot is
                // the centre and one pixel is one world unit.
                Sprite sprite = Sprite.Create(texture, new Rect(rect.x, texture.height - (rect.y + rect.height), rect.width, rect.height), new Vector2(0.5f, 0.5f), 1f, 0, SpriteMeshType.FullRect);

                currentShot = new Shot(rect, sprite, delayTime, xFlip, yFlip, xOffset, yOffset);

                currentAction.shots.Add(currentShot);
            }

            // Dictionary.Add throws if two frames have the same trimmed name, which stops the rest
            // of the loading.
            actions.Add(currentAction.name, currentAction);
        }

        // For ride sprites, the digits after the first six characters of the file name become the
        // id. If they do not parse, id stays -1 and no RideSprite is made.
        if (name.StartsWith(Module1.pq<string>(820065648u)))
        {
            int id = -1;
            if (!int.TryParse(Path.GetFileNameWithoutExtension(name).Substring(6), out id)) id = -1;
            if (id != -1) rideSprite = new RideSprite(id);
        }
    }

    /// <summary>
    /// Parses the given JSON text against a texture the caller already holds. It does not set the
    /// texture field, filter mode, sourceName or rideSprite.
    /// </summary>
    public ResourceSprite( string text, Texture2D texture)
    {
        string rawJSON = text;

        JSONNode spriteInfo = JSON.Parse(rawJSON);

        // Unlike the other constructor, this one does not check the parsed result for null before
        // indexing it.
        JSONArray frames = spriteInfo[Module1.pp<string>(4120220629u)] as JSONArray;

        float x, y, w, h;

        float delayTime;
        float xOffset, yOffset;
        bool xFlip, yFlip;
        Sprite sprite;
        Rect rect;
        Action currentAction;
        Shot currentShot;

        if (frames == null)
        {
            Utility.LogWarning(Module1.pp<string>(1214576310u));
            return;
        }

        JSONNode frame;
        JSONArray shotInfos;
        JSONNode shotInfo;
        for (int i = 0; i < frames.Count; i++)
        {
            frame = frames[i];

            currentAction = new Action();
            // This reads the same milliseconds-to-float rule as the first constructor, for example
            // "100" gives 0.1f.
            currentAction.delayTime = int.Parse(frame[Module1.po<string>(3837934916u)].Value) / 1000f;
            string actionValue = frame[Module1.pr<string>(3818611474u)].Value.Trim();
            currentAction.name = actionValue;
            if (frame[Module1.ps<string>(1088066876u)] != null)
            {
                currentAction.shadow = new Shadow(float.Parse(frame[Module1.pr<string>(1421573107u)].Value, CultureInfo.InvariantCulture),
                                                    float.Parse(frame[Module1.po<string>(2214106556u)].Value, CultureInfo.InvariantCulture),
                                                    float.Parse(frame[Module1.pp<string>(567705313u)].Value, CultureInfo.InvariantCulture),
                                                    float.Parse(frame[Module1.po<string>(3989035257u)].Value, CultureInfo.InvariantCulture)
                                                    );
            }

            shotInfos = frame[Module1.pr<string>(411583525u)] as JSONArray;
            for (int j = 0; j < shotInfos.Count; j++)
            {
                shotInfo = shotInfos[j];

                x = shotInfo[Module1.po<string>(2929073521u)].AsFloat;
                y = shotInfo[Module1.pr<string>(78547091u)].AsFloat;
                w = shotInfo[Module1.pp<string>(1673490622u)].AsFloat;
                h = shotInfo[Module1.pp<string>(1683259727u)].AsFloat;

                xOffset = 0f;
                yOffset = 0f;
                if (shotInfo[Module1.po<string>(3911710097u)] != null)
                {
                    xOffset = shotInfo[Module1.pp<string>(3346351267u)].AsFloat;
                    yOffset = shotInfo[Module1.pr<string>(1654779188u)].AsFloat;
                }

                // The shot delay is read from the frame again, with the same key the first
                // constructor uses for the action delay.
                delayTime = int.Parse(frame[Module1.pq<string>(668668447u)].Value) / 1000f;
                xFlip = shotInfo[Module1.pp<string>(1947259185u)].AsBool;
                yFlip = shotInfo[Module1.pp<string>(1957028290u)].AsBool;

                rect = new Rect(x, y, w, h);
                // Cuts the sprite from the texture argument with the same bottom-up y flip as the
                // first constructor.
                sprite = Sprite.Create(texture, new Rect(rect.x, texture.height - (rect.y + rect.height), rect.width, rect.height), new Vector2(0.5f, 0.5f), 1f, 0, SpriteMeshType.FullRect);
                currentShot = new Shot(rect, sprite, delayTime, xFlip, yFlip, xOffset, yOffset);

                currentAction.shots.Add(currentShot);
            }

            actions.Add(currentAction.name, currentAction);
        }
    }

    /// <summary>
    /// Null or empty names give false before the lookup. Other names are matched exactly and
    /// case-sensitively against the trimmed action names.
    /// </summary>
    public bool hasAction(string name)
    {
        if (Utility.IsNullOrEmpty(name)) return false;
        return actions.ContainsKey(name);
        
    }
}
