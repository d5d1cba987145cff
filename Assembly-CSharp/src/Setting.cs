// Pools, prefabs and effect names of the skill effects.
public static class Setting
{
    /// <summary>
    /// Root folder for prefab paths. OBJ_WARNING spells out the same prefix.
    /// </summary>
    public const string PREFAB_ROOT = "Prefabs/";
    public const string OBJ_WARNING = "Prefabs/Game/Warning";
    public const string POOL_WITCH = "Witch";
    public const string POOL_EP3_BOSS = "EP3Boss";
    public const string SKILL_EFFECT_DIR = "SkillEffect/";
    /// <summary>
    /// Suffix strings for the up, down and right variants. The two that follow are the team a and b
    /// variants.
    /// </summary>
    public const string SKILL_EFFECT_UP = "_up";
    public const string SKILL_EFFECT_DOWN = "_down";
    public const string SKILL_EFFECT_RIGHT = "_right";
    public const string SKILL_EFFECT_TEAM_A = "_a";
    public const string SKILL_EFFECT_TEAM_B = "_b";
    public const string EP2_BOSS_MODE_BERSERK = "berserk";
    public const string EP2_BOSS_DAIKAI_ATTENTION_EFFECT = "ep2boss_daikai_attention";
}

