/*
 * Maps story-mode map IDs to episodes, difficulties and stages, and checks them against the
 * playable story IDs in the login result. Each episode owns one easy ID in 901–905 plus a block of
 * consecutive normal IDs followed by hard IDs, so most predicates are equality or range tests on
 * enum values. Each Episode value is the stage-0 map ID of one episode and difficulty, so
 * IsAvailable can cast it straight to an ID in the login list. The availability helpers read that
 * list through GameManager on every access and keep no copy.
 */
using System.Linq;
using System.Collections.Generic;
using lesiam;
using System;

public class StoryModeConstants {

    /// <summary>
    /// Joins the localized episode label and the episode number with nothing between them.
    /// </summary>
    protected const string EPISODE_NAME_FORMAT = "{0}{1}";
    /// <summary>
    /// Localization keys passed to LocalizerUtility.Localized for the label of DF2 maps and of
    /// Heroes maps.
    /// </summary>
    protected const string DF2_EPISODE = "Episode";
    protected const string HEROES_EPISODE = "HeroesEpisode";

    /// <summary>
    /// IDs: easy is 901, normal stages 0–4 are 909–913 and hard stages 0–4 are 914–918; normal and
    /// hard each count up from their own explicit start.
    /// </summary>
    public enum DF2_EP1_Map {
        STAGE0_EASY = 901,
        STAGE0_NORMAL = 909,
        STAGE1_NORMAL,
        STAGE2_NORMAL,
        STAGE3_NORMAL,
        STAGE4_NORMAL,
        STAGE0_HARD = 914,
        STAGE1_HARD,
        STAGE2_HARD,
        STAGE3_HARD,
        STAGE4_HARD,
    }

    /// <summary>
    /// Easy is 902 and normal stages 0–5 are 919–924; hard has no explicit start and follows on at
    /// 925–930, so adding a normal stage would shift every hard ID.
    /// </summary>
    public enum DF2_EP2_Map {
        STAGE0_EASY = 902,
        STAGE0_NORMAL = 919,
        STAGE1_NORMAL,
        STAGE2_NORMAL,
        STAGE3_NORMAL,
        STAGE4_NORMAL,
        STAGE5_NORMAL,
        STAGE0_HARD,
        STAGE1_HARD,
        STAGE2_HARD,
        STAGE3_HARD,
        STAGE4_HARD,
        STAGE5_HARD
    }

    /// <summary>
    /// Easy is 903, normal runs 931–935 and hard follows on at 936–940.
    /// </summary>
    public enum DF2_EP3_Map {
        STAGE0_EASY = 903,
        STAGE0_NORMAL = 931,
        STAGE1_NORMAL,
        STAGE2_NORMAL,
        STAGE3_NORMAL,
        STAGE4_NORMAL,
        STAGE0_HARD,
        STAGE1_HARD,
        STAGE2_HARD,
        STAGE3_HARD,
        STAGE4_HARD,
    }

    /// <summary>
    /// Easy is 904 and normal runs 941–944; hard starts explicitly at 945 and ends at 948.
    /// </summary>
    public enum Heroes_EP1_Map {
        STAGE0_EASY = 904,
        STAGE0_NORMAL = 941,
        STAGE1_NORMAL,
        STAGE2_NORMAL,
        STAGE3_NORMAL,
        STAGE0_HARD = 945,
        STAGE1_HARD,
        STAGE2_HARD,
        STAGE3_HARD,
    }

    /// <summary>
    /// Easy is 905, normal runs 949–954 and hard follows on at 955–960.
    /// </summary>
    public enum Heroes_EP2_Map {
        STAGE0_EASY = 905,
        STAGE0_NORMAL = 949,
        STAGE1_NORMAL,
        STAGE2_NORMAL,
        STAGE3_NORMAL,
        STAGE4_NORMAL,
        STAGE5_NORMAL,
        STAGE0_HARD,
        STAGE1_HARD,
        STAGE2_HARD,
        STAGE3_HARD,
        STAGE4_HARD,
        STAGE5_HARD
    }

    /// <summary>
    /// Each member equals the stage-0 map ID for its episode and difficulty, so DF2_EP2_HARD is 925
    /// and a cast to int gives a map ID.
    /// </summary>
    public enum Episode {
        DF2_EP1_EASY = DF2_EP1_Map.STAGE0_EASY,
        DF2_EP1_NORMAL = DF2_EP1_Map.STAGE0_NORMAL,
        DF2_EP1_HARD = DF2_EP1_Map.STAGE0_HARD,
        DF2_EP2_EASY = DF2_EP2_Map.STAGE0_EASY,
        DF2_EP2_NORMAL = DF2_EP2_Map.STAGE0_NORMAL,
        DF2_EP2_HARD = DF2_EP2_Map.STAGE0_HARD,
        DF2_EP3_EASY = DF2_EP3_Map.STAGE0_EASY,
        DF2_EP3_NORMAL = DF2_EP3_Map.STAGE0_NORMAL,
        DF2_EP3_HARD = DF2_EP3_Map.STAGE0_HARD,

        HEROES_EP1_EASY = Heroes_EP1_Map.STAGE0_EASY,
        HEROES_EP1_NORMAL = Heroes_EP1_Map.STAGE0_NORMAL,
        HEROES_EP1_HARD = Heroes_EP1_Map.STAGE0_HARD,
        HEROES_EP2_EASY = Heroes_EP2_Map.STAGE0_EASY,
        HEROES_EP2_NORMAL = Heroes_EP2_Map.STAGE0_NORMAL,
        HEROES_EP2_HARD = Heroes_EP2_Map.STAGE0_HARD,
    }

    public enum Mode {
        DEFENSE2,
        HEROES
    }

    /// <summary>
    /// Normal and hard episodes return their stage-0 map ID. Easy episodes fall to the default and
    /// give 0, so DF2_EP1_EASY returns 0, not 901.
    /// </summary>
    static public int GetMapID(Episode episode) {
        switch (episode) {
        case Episode.DF2_EP1_NORMAL:
            return (int)DF2_EP1_Map.STAGE0_NORMAL;
        case Episode.DF2_EP1_HARD:
            return (int)DF2_EP1_Map.STAGE0_HARD;
        case Episode.DF2_EP2_NORMAL:
            return (int)DF2_EP2_Map.STAGE0_NORMAL;
        case Episode.DF2_EP2_HARD:
            return (int)DF2_EP2_Map.STAGE0_HARD;
        case Episode.DF2_EP3_NORMAL:
            return (int)DF2_EP3_Map.STAGE0_NORMAL;
        case Episode.DF2_EP3_HARD:
            return (int)DF2_EP3_Map.STAGE0_HARD;
        case Episode.HEROES_EP1_NORMAL:
            return (int)Heroes_EP1_Map.STAGE0_NORMAL;
        case Episode.HEROES_EP1_HARD:
            return (int)Heroes_EP1_Map.STAGE0_HARD;
        case Episode.HEROES_EP2_NORMAL:
            return (int)Heroes_EP2_Map.STAGE0_NORMAL;
        case Episode.HEROES_EP2_HARD:
            return (int)Heroes_EP2_Map.STAGE0_HARD;
        default:
            return 0;
        }
    }

    /// <summary>
    /// Tests the episode's stage-0 ID; for example, HEROES_EP1_HARD checks for 945.
    /// </summary>
    static public bool IsAvailable(Episode ep) {
        return availableStoryModes.Contains((int)ep);
    }

    /// <summary>
    /// Map IDs from the login result. Each filtered property below builds a new list from it on
    /// every read.
    /// </summary>
    static public List<int> availableStoryModes {
        get {
            return GameManager.Get().loginResult.availableStoryModes;
        }
    }

    /// <summary>
    /// Only stage-0 normal IDs pass, because IsNormalMode matches no later stage.
    /// </summary>
    static public List<int> availableDF2Normal {
        get {
            return availableStoryModes.Where(mapID => IsDF2(mapID) && IsNormalMode(mapID)).ToList();
        }
    }

    /// <summary>
    /// Same as the DF2 filter: only stage-0 normal IDs of the two Heroes episodes, 941 and 949, can
    /// pass.
    /// </summary>
    static public List<int> availableHeroesNormal {
        get {
            return availableStoryModes.Where(mapID => IsHeroes(mapID) && IsNormalMode(mapID)).ToList();
        }
    }

    /// <summary>
    /// Keeps every DF2 ID except the easy ones, so normal and hard IDs of any stage are included.
    /// </summary>
    static public List<int> availableDF2WithRanking {
        get {
            return availableStoryModes.Where(mapID => IsDF2(mapID) && !IsEasyMode(mapID)).ToList();
        }
    }

    /// <summary>
    /// Keeps every Heroes ID except 904 and 905.
    /// </summary>
    static public List<int> availableHeroesWithRanking {
        get {
            return availableStoryModes.Where(mapID => IsHeroes(mapID) && !IsEasyMode(mapID)).ToList();
        }
    }

    /// <summary>
    /// The easy ID is tested on its own because 901 lies outside the normal-to-hard range 909–918.
    /// </summary>
    static public bool IsDF2EP1(int mapID) {
        return (mapID == (int)DF2_EP1_Map.STAGE0_EASY) ||
            ((int)DF2_EP1_Map.STAGE0_NORMAL <= mapID) && (mapID <= (int)DF2_EP1_Map.STAGE4_HARD);
    }
    
    /// <summary>
    /// The easy ID 902 is outside the range 919–930, so it is tested on its own.
    /// </summary>
    static public bool IsDF2EP2(int mapID) {
        return (mapID == (int)DF2_EP2_Map.STAGE0_EASY) ||
            ((int)DF2_EP2_Map.STAGE0_NORMAL <= mapID) && (mapID <= (int)DF2_EP2_Map.STAGE5_HARD);
    }
    
    static public bool IsDF2EP3(int mapID) {
        return (mapID == (int)DF2_EP3_Map.STAGE0_EASY) ||
            ((int)DF2_EP3_Map.STAGE0_NORMAL <= mapID) && (mapID <= (int)DF2_EP3_Map.STAGE4_HARD);
    }
    
    /// <summary>
    /// The episode ranges do not overlap, so at most one of these tests is true for a given ID.
    /// </summary>
    static public bool IsDF2(int mapID) {
        return IsDF2EP1(mapID) || IsDF2EP2(mapID) || IsDF2EP3(mapID);
    }
    
    /// <summary>
    /// The upper bound STAGE0_HARD + 3 is 948, which is the same value as STAGE3_HARD.
    /// </summary>
    static public bool IsHeroesEp1(int mapID) {
        return (mapID == (int)Heroes_EP1_Map.STAGE0_EASY) ||
            ((int)Heroes_EP1_Map.STAGE0_NORMAL <= mapID) && (mapID <= (int)Heroes_EP1_Map.STAGE0_HARD + 3);
    }
    
    static public bool IsHeroesEp2(int mapID) {
        return (mapID == (int)Heroes_EP2_Map.STAGE0_EASY) ||
            ((int)Heroes_EP2_Map.STAGE0_NORMAL <= mapID) && (mapID <= (int)Heroes_EP2_Map.STAGE5_HARD);
    }
    
    static public bool IsHeroes(int mapID) {
        return IsHeroesEp1(mapID) || IsHeroesEp2(mapID);
    }

    /// <summary>
    /// True for 949–951 and 955–957, which are stages 0 to 2 of Heroes episode 2 in both normal and
    /// hard.
    /// </summary>
    static public bool CannotUseMoveSkill(int mapID) {
        return IsHeroesEP2Stage0(mapID) || IsHeroesEP2Stage1(mapID) || IsHeroesEP2Stage2(mapID);
    }
    
    /// <summary>
    /// This and the next two tests match only the stage-0 ID of each difficulty. For example,
    /// IsHardMode(915), stage 1 hard of DF2 episode 1, is false.
    /// </summary>
    static public bool IsEasyMode(int mapID) {
        return (mapID == (int)DF2_EP1_Map.STAGE0_EASY) ||
            (mapID == (int)DF2_EP2_Map.STAGE0_EASY) ||
                (mapID == (int)DF2_EP3_Map.STAGE0_EASY) ||
            (mapID == (int)Heroes_EP1_Map.STAGE0_EASY) ||
                (mapID == (int)Heroes_EP2_Map.STAGE0_EASY);
    }
    
    static public bool IsNormalMode(int mapID) {
        return (mapID == (int)DF2_EP1_Map.STAGE0_NORMAL) ||
            (mapID == (int)DF2_EP2_Map.STAGE0_NORMAL) ||
                (mapID == (int)DF2_EP3_Map.STAGE0_NORMAL) ||
            (mapID == (int)Heroes_EP1_Map.STAGE0_NORMAL) ||
                (mapID == (int)Heroes_EP2_Map.STAGE0_NORMAL);
    }
    
    static public bool IsHardMode(int mapID) {
        return (mapID == (int)DF2_EP1_Map.STAGE0_HARD) ||
            (mapID == (int)DF2_EP2_Map.STAGE0_HARD) ||
                (mapID == (int)DF2_EP3_Map.STAGE0_HARD) ||
            (mapID == (int)Heroes_EP1_Map.STAGE0_HARD) ||
                (mapID == (int)Heroes_EP2_Map.STAGE0_HARD);
    }

    /// <summary>
    /// Maps a stage-0 easy or normal ID to the stage-0 hard ID of the same episode, so 902 and 919
    /// both give 925. Any other ID comes back unchanged, including hard IDs and later stages such
    /// as 910.
    /// </summary>
    static public int EasyNormalToHard(int mapID) {
        switch (mapID) {
        case (int)DF2_EP1_Map.STAGE0_EASY:
            return (int)DF2_EP1_Map.STAGE0_HARD;
        case (int)DF2_EP2_Map.STAGE0_EASY:
            return (int)DF2_EP2_Map.STAGE0_HARD;
        case (int)DF2_EP3_Map.STAGE0_EASY:
            return (int)DF2_EP3_Map.STAGE0_HARD;
        case (int)Heroes_EP1_Map.STAGE0_EASY:
            return (int)Heroes_EP1_Map.STAGE0_HARD;
        case (int)Heroes_EP2_Map.STAGE0_EASY:
            return (int)Heroes_EP2_Map.STAGE0_HARD;
        case (int)DF2_EP1_Map.STAGE0_NORMAL:
            return (int)DF2_EP1_Map.STAGE0_HARD;
        case (int)DF2_EP2_Map.STAGE0_NORMAL:
            return (int)DF2_EP2_Map.STAGE0_HARD;
        case (int)DF2_EP3_Map.STAGE0_NORMAL:
            return (int)DF2_EP3_Map.STAGE0_HARD;
        case (int)Heroes_EP1_Map.STAGE0_NORMAL:
            return (int)Heroes_EP1_Map.STAGE0_HARD;
        case (int)Heroes_EP2_Map.STAGE0_NORMAL:
            return (int)Heroes_EP2_Map.STAGE0_HARD;
        }
        return mapID;
    }

    /// <summary>
    /// A stage-0 easy or normal ID is first turned into its hard counterpart, so 941 checks for
    /// 945. An ID that EasyNormalToHard leaves alone, such as 910, is looked up as it is.
    /// </summary>
    static public bool IsHardModeAvailable(int mapID) {
        if (!IsHardMode(mapID)) {
            mapID = EasyNormalToHard(mapID);
        }
        return availableStoryModes.Contains(mapID);
    }
    
    /// <summary>
    /// Each stage predicate matches the normal and hard maps of one stage; easy IDs never match any
    /// of them.
    /// </summary>
    static public bool IsDF2EP1Stage0(int mapID) {
        return mapID == (int)DF2_EP1_Map.STAGE0_NORMAL ||
            mapID == (int)DF2_EP1_Map.STAGE0_HARD;
    }
    
    static public bool IsDF2EP1Stage1(int mapID) {
        return mapID == (int)DF2_EP1_Map.STAGE1_NORMAL ||
            mapID == (int)DF2_EP1_Map.STAGE1_HARD;
    }
    
    static public bool IsDF2EP1Stage2(int mapID) {
        return mapID == (int)DF2_EP1_Map.STAGE2_NORMAL ||
            mapID == (int)DF2_EP1_Map.STAGE2_HARD;
    }
    
    static public bool IsDF2EP1Stage3(int mapID) {
        return mapID == (int)DF2_EP1_Map.STAGE3_NORMAL ||
            mapID == (int)DF2_EP1_Map.STAGE3_HARD;
    }
    
    static public bool IsDF2EP1Stage4(int mapID) {
        return mapID == (int)DF2_EP1_Map.STAGE4_NORMAL ||
            mapID == (int)DF2_EP1_Map.STAGE4_HARD;
    }
    
    static public bool IsDF2EP2Stage0(int mapID) {
        return mapID == (int)DF2_EP2_Map.STAGE0_NORMAL ||
            mapID == (int)DF2_EP2_Map.STAGE0_HARD;
    }
    
    static public bool IsDF2EP2Stage1(int mapID) {
        return mapID == (int)DF2_EP2_Map.STAGE1_NORMAL ||
            mapID == (int)DF2_EP2_Map.STAGE1_HARD;
    }
    
    static public bool IsDF2EP2Stage2(int mapID) {
        return mapID == (int)DF2_EP2_Map.STAGE2_NORMAL ||
            mapID == (int)DF2_EP2_Map.STAGE2_HARD;
    }
    
    static public bool IsDF2EP2Stage3(int mapID) {
        return mapID == (int)DF2_EP2_Map.STAGE3_NORMAL ||
            mapID == (int)DF2_EP2_Map.STAGE3_HARD;
    }
    
    static public bool IsDF2EP2Stage4(int mapID) {
        return mapID == (int)DF2_EP2_Map.STAGE4_NORMAL ||
            mapID == (int)DF2_EP2_Map.STAGE4_HARD;
    }
    
    static public bool IsDF2EP2Stage5(int mapID) {
        return mapID == (int)DF2_EP2_Map.STAGE5_NORMAL ||
            mapID == (int)DF2_EP2_Map.STAGE5_HARD;
    }
    
    static public bool IsDF2EP3Stage0(int mapID) {
        return mapID == (int)DF2_EP3_Map.STAGE0_NORMAL ||
            mapID == (int)DF2_EP3_Map.STAGE0_HARD;
    }
    
    static public bool IsDF2EP3Stage1(int mapID) {
        return mapID == (int)DF2_EP3_Map.STAGE1_NORMAL ||
            mapID == (int)DF2_EP3_Map.STAGE1_HARD;
    }
    
    static public bool IsDF2EP3Stage2(int mapID) {
        return mapID == (int)DF2_EP3_Map.STAGE2_NORMAL ||
            mapID == (int)DF2_EP3_Map.STAGE2_HARD;
    }
    
    static public bool IsDF2EP3Stage3(int mapID) {
        return mapID == (int)DF2_EP3_Map.STAGE3_NORMAL ||
            mapID == (int)DF2_EP3_Map.STAGE3_HARD;
    }
    
    static public bool IsDF2EP3Stage4(int mapID) {
        return mapID == (int)DF2_EP3_Map.STAGE4_NORMAL ||
            mapID == (int)DF2_EP3_Map.STAGE4_HARD;
    }
    
    // Episode 3 ends at stage 4, so no map is its sixth stage.
    static public bool IsDF2EP3Stage6(int mapID) {
        return false;
    }
    
    /// <summary>
    /// Heroes episode 1 has stages 0–3, so stage 0 here means 941 or 945.
    /// </summary>
    static public bool IsHeroesEP1Stage0(int mapID) {
        return mapID == (int)Heroes_EP1_Map.STAGE0_NORMAL ||
            mapID == (int)Heroes_EP1_Map.STAGE0_HARD;
    }
    
    static public bool IsHeroesEP1Stage1(int mapID) {
        return mapID == (int)Heroes_EP1_Map.STAGE1_NORMAL ||
            mapID == (int)Heroes_EP1_Map.STAGE1_HARD;
    }
    
    static public bool IsHeroesEP1Stage2(int mapID) {
        return mapID == (int)Heroes_EP1_Map.STAGE2_NORMAL ||
            mapID == (int)Heroes_EP1_Map.STAGE2_HARD;
    }
    
    static public bool IsHeroesEP1Stage3(int mapID) {
        return mapID == (int)Heroes_EP1_Map.STAGE3_NORMAL ||
            mapID == (int)Heroes_EP1_Map.STAGE3_HARD;
    }
    
    static public bool IsHeroesEP2Stage0(int mapID) {
        return mapID == (int)Heroes_EP2_Map.STAGE0_NORMAL ||
            mapID == (int)Heroes_EP2_Map.STAGE0_HARD;
    }
    
    static public bool IsHeroesEP2Stage1(int mapID) {
        return mapID == (int)Heroes_EP2_Map.STAGE1_NORMAL ||
            mapID == (int)Heroes_EP2_Map.STAGE1_HARD;
    }
    
    static public bool IsHeroesEP2Stage2(int mapID) {
        return mapID == (int)Heroes_EP2_Map.STAGE2_NORMAL ||
            mapID == (int)Heroes_EP2_Map.STAGE2_HARD;
    }
    
    static public bool IsHeroesEP2Stage3(int mapID) {
        return mapID == (int)Heroes_EP2_Map.STAGE3_NORMAL ||
            mapID == (int)Heroes_EP2_Map.STAGE3_HARD;
    }
    
    static public bool IsHeroesEP2Stage4(int mapID) {
        return mapID == (int)Heroes_EP2_Map.STAGE4_NORMAL ||
            mapID == (int)Heroes_EP2_Map.STAGE4_HARD;
    }

    static public bool IsHeroesEP2Stage5(int mapID) {
        return mapID == (int)Heroes_EP2_Map.STAGE5_NORMAL ||
            mapID == (int)Heroes_EP2_Map.STAGE5_HARD;
    }
    
    /// <summary>
    /// True for the stage-0 normal or hard map of any episode, and false for easy IDs.
    /// </summary>
    static public bool IsStage0(int mapID) {
        return IsDF2EP1Stage0(mapID) || IsDF2EP2Stage0(mapID) || IsDF2EP3Stage0(mapID) ||
            IsHeroesEP1Stage0(mapID) || IsHeroesEP2Stage0(mapID);
    }

    /// <summary>
    /// False only for 913, 918, 944 and 948, the last stage of DF2 episode 1 and of Heroes episode
    /// 1 in normal and hard. Any other int gives true, even one that is not a story map.
    /// </summary>
    static public bool ShowPoint(int mapID) {
        return mapID != (int)DF2_EP1_Map.STAGE4_NORMAL && mapID != (int)DF2_EP1_Map.STAGE4_HARD &&
            mapID != (int)Heroes_EP1_Map.STAGE3_NORMAL && mapID != (int)Heroes_EP1_Map.STAGE3_HARD;
    }

    /// <summary>
    /// Returns null when the ID is neither DF2 nor Heroes. Otherwise it returns the localized label
    /// directly followed by the number from GetEpisode.
    /// </summary>
    static public string GetEpisodeName(int mapID, int episode) {
        if (IsDF2(mapID)) {
            return string.Format(EPISODE_NAME_FORMAT, LocalizerUtility.Localized(DF2_EPISODE), GetEpisode(mapID, episode));
        }
        else if (IsHeroes(mapID)) {
            return string.Format(EPISODE_NAME_FORMAT, LocalizerUtility.Localized(HEROES_EPISODE), GetEpisode(mapID, episode));
        }
        else return null;
    }

    /// <summary>
    /// For DF2 the passed number is returned unchanged; for Heroes, 3 is subtracted, so a passed 5
    /// becomes 2. IDs of neither kind give -1, a case GetEpisodeName never reaches because it
    /// checks the kind first.
    /// </summary>
    static public int GetEpisode(int mapID, int episode) {
        if (IsDF2(mapID)) {
            return episode;
        }
        else if (IsHeroes(mapID)) {
            return episode - 3;
        }
        else {
            return -1;
        }
    }

    /// <summary>
    /// Only 949, stage-0 normal of Heroes episode 2, gets an array, made new on each call. Its hard
    /// counterpart 955 and every other ID return null.
    /// </summary>
    static public int[] GetEpisodeRide(int mapID) {
        switch (mapID) {
        case (int)Heroes_EP2_Map.STAGE0_NORMAL:
            return new int[]{ 1705, 1706, 1707 };
        default:
            return null;
        }
    }

    /// <summary>
    /// Matches exactly the three listed IDs and no others.
    /// </summary>
    static public bool IsRatUnit(int id) {
        return id == 2598 || id == 2599 || id == 2600;
    }
}
