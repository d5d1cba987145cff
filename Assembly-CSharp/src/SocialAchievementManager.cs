/*
 * Reports platform achievements by comparing two snapshots of a player. CheckAchievement looks for
 * a level reaching 30 and for newly equipped human, zombie or arrow skins, and maps each hit to a
 * SocialAchievement. Update then routes that value to Google Play Games or Game Center based on
 * the account type, where the enum's integer value indexes the matching ID array.
 */
using UnityEngine;
using SimpleJSON;
using lesiam;

public partial class SocialAchievementManager
{
    /// <summary>
    /// Each entry sits at the index equal to its SocialAchievement value; for example,
    /// SKIN_BASKETBALL = 2 is the third entry. A new enum member needs an entry at its value here
    /// and in GameCenterIDs, or the lookup goes out of range.
    /// </summary>
    readonly string[] GPGSIDs = new string[] 
    {
        GPGSIdAchievement_Level_30,
        GPGSIdAchievement_Skin_FatZombie,
        GPGSIdAchievement_Skin_Basketball,
        GPGSIdAchievement_Skin_Boardrider,
        GPGSIdAchievement_Skin_MedicalTeacher,
        GPGSIdAchievement_Skin_MedicZombie,
        GPGSIdAchievement_Skin_NoEyesZombie,
        GPGSIdAchievement_Skin_SchoolMeal,
        GPGSIdAchievement_Skin_KoreanPlay,
        GPGSIdAchievement_Skin_MeatZombie,
        GPGSIdAchievement_Arrow_Skin_Fire,
        GPGSIdAchievement_Arrow_Skin_Ice
    };
    /// <summary>
    /// Follows the same index order as GPGSIDs and is read by UpdateGameCenter.
    /// </summary>
    readonly string[] GameCenterIDs = new string[] 
    {
        GameCenterAchievement_Level_30,
        GameCenterAchievement_Skin_FatZombie,
        GameCenterAchievement_Skin_Basketball,
        GameCenterAchievement_Skin_Boardrider,
        GameCenterAchievement_Skin_MedicalTeacher,
        GameCenterAchievement_Skin_MedicZombie,
        GameCenterAchievement_Skin_NoEyesZombie,
        GameCenterAchievement_Skin_SchoolMeal,
        GameCenterAchievement_Skin_KoreanPlay,
        GameCenterAchievement_Skin_MeatZombie,
        GameCenterAchievement_Arrow_Skin_Fire,
        GameCenterAchievement_Arrow_Skin_Ice
    };

    public SocialAchievementManager() { }
    /// <summary>
    /// Created when the type is initialized and returned by Get.
    /// </summary>
    static SocialAchievementManager _singleton = new SocialAchievementManager();
    public static SocialAchievementManager Get()
    {
        return _singleton;
    }

    /// <summary>
    /// True only for account types 1 and 3, the two values Update routes to a platform. Any other
    /// type makes CheckAchievement return before comparing anything.
    /// </summary>
    public bool isSupportedAccountType
    {
        get { return GameManager.Get().accountType == 1 || GameManager.Get().accountType == 3; }
    }

    /// <summary>
    /// Expects old as the player state before a change and cur as the state after it. The level
    /// check and each skin check run independently, so one call can report several achievements.
    /// </summary>
    public void CheckAchievement(TPlayer old, TPlayer cur)
    {
        if (!isSupportedAccountType)
        {
            Utility.Log("SocialAchievementManager.CheckAchievement !isSupportedAccountType");
            return;
        }

        if (null == old || null == cur)
        {
            Utility.Log("SocialAchievementManager.CheckAchievement player is null");
            return;
        }

        // Level 30 달성
        if (null != old.@public && null != cur.@public)
        {
            Utility.Log("SocialAchievementManager.CheckAchievement level");
            // Fires only on the exact step from 29 to 30; a jump such as 28 to 31 between
            // snapshots reports nothing.
            if (old.@public.level == 29 && cur.@public.level == 30)
            {
                Update(SocialAchievement.LEVEL_30);
            }
        }

        // Missing private data ends the check here, after any level achievement has already been
        // sent.
        if (null == old.@private || null == cur.@private)
        {
            return;
        }

        Utility.Log("SocialAchievementManager.CheckAchievement skin");

        // 휴먼 스킨
        int oldHumanSkin = old.@private.humanAvatarID;
        int curHumanSkin = cur.@private.humanAvatarID;

        // 좀비 스킨
        int oldZombieSkin = old.@private.oniAvatarID;
        int curZombieSkin = cur.@private.oniAvatarID;

        // 화살 스킨
        int oldArrowSkin = old.@private.arrowAvatarID;
        int curArrowSkin = cur.@private.arrowAvatarID;

        // A skin is reported only when its ID changed, so passing an unchanged snapshot does not
        // repeat it. For example, 207 changing to 232 reports SKIN_BASKETBALL, while an ID with no
        // case is ignored.
        if (oldHumanSkin != curHumanSkin)
        {
            Utility.Log("SocialAchievementManager.CheckAchievement human skin");
            switch (curHumanSkin)
            {
                case 232:
                    Update(SocialAchievement.SKIN_BASKETBALL);
                    break;
                case 207:
                    Update(SocialAchievement.SKIN_BOARDRIDER);
                    break;
                case 215:
                    Update(SocialAchievement.SKIN_MEDICAL_TEACHER);
                    break;
                case 208:
                    Update(SocialAchievement.SKIN_SCHOOL_MEAL);
                    break;
                case 221:
                    Update(SocialAchievement.SKIN_KOREAN_PLAY);
                    break;
            }
        }

        // Follows the same rule as human skins, using the zombie avatar IDs.
        if (oldZombieSkin != curZombieSkin)
        {
            Utility.Log("SocialAchievementManager.CheckAchievement zombie skin");
            switch (curZombieSkin)
            {
                case 117:
                    Update(SocialAchievement.SKIN_FAT_ZOMBIE);
                    break;
                case 110:
                    Update(SocialAchievement.SKIN_MEDIC_ZOMBIE);
                    break;
                case 109:
                    Update(SocialAchievement.SKIN_NO_EYES_ZOMBIE);
                    break;
                case 122:
                    Update(SocialAchievement.SKIN_MEAT_ZOMBIE);
                    break;
            }
        }

        if (oldArrowSkin != curArrowSkin)
        {
            Utility.Log("SocialAchievementManager.CheckAchievement arrow skin");
            switch (curArrowSkin)
            {
                case 501:
                    Update(SocialAchievement.ARROW_SKIN_FIRE);
                    break;
                case 502:
                    Update(SocialAchievement.ARROW_SKIN_ICE);
                    break;
            }
        }
    }

    /// <summary>
    /// Chooses the platform from the account type at call time; types other than 1 and 3 send
    /// nothing.
    /// </summary>
    void Update(SocialAchievement achievement)
    {
        switch (GameManager.Get().accountType)
        {
           case 1:
                UpdateGPGS(achievement);
                break;
            case 3:
                UpdateGameCenter(achievement);
                break;
        }
    }

    void UpdateGameCenter(SocialAchievement achievement)
    {
        Utility.Log("UpdateAchievement GameCenter : " + achievement);
        // Casts the enum straight to an array index and passes true along with the looked-up ID.
        GameCenterManager.Get().SetAchievement(GameCenterIDs[(int)achievement], true);
    }

    void UpdateGPGS(SocialAchievement achievement)
    {
        Utility.Log("UpdateAchievement GPGS : " + achievement);
        // Uses the same lookup as UpdateGameCenter, but reads GPGSIDs.
        GooglePlayManager.Get().SetAchievement(GPGSIDs[(int)achievement], true);
    }


    /// <summary>
    /// The values are indexes into GPGSIDs and GameCenterIDs, not declaration order, so changing a
    /// number changes which ID is sent.
    /// </summary>
    public enum SocialAchievement
    {
        // 일반
        LEVEL_30 = 0,
        
        // 좀비스킨 4
        SKIN_FAT_ZOMBIE = 1,
        SKIN_NO_EYES_ZOMBIE = 6,
        SKIN_MEAT_ZOMBIE = 9,
        SKIN_MEDIC_ZOMBIE = 5,
        
        // 휴먼스킨 5
        SKIN_SCHOOL_MEAL = 7,       // 급식녀
        SKIN_MEDICAL_TEACHER = 4,
        SKIN_BASKETBALL = 2,
        SKIN_BOARDRIDER = 3,
        SKIN_KOREAN_PLAY = 8,
        
        // 화살 스킨 2
        ARROW_SKIN_FIRE = 10,
        ARROW_SKIN_ICE = 11
    }
}
