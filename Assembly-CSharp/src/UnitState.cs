// Bits of TUnit.state, as the server sends them.
public enum UnitState
{
    /// <summary>
    /// Each member is a distinct power of two, so states combine with bitwise OR and are tested
    /// with AND. The highest member, SNOWMAN, is 16384 (bit 14).
    /// </summary>
    UNIT_STATE_MOVING = 1,
    UNIT_STATE_SHADOW = 2,
    UNIT_STATE_DEAD = 4,
    UNIT_STATE_STUN = 8,
    UNIT_STATE_BOX = 16,
    UNIT_STATE_SLOW = 32,
    UNIT_STATE_INVINCIBLE = 64,
    UNIT_STATE_ICE = 128,
    UNIT_STATE_CLOAKING = 256,
    UNIT_STATE_DISABLED = 512,
    UNIT_STATE_CLEARED = 1024,
    UNIT_STATE_CA_STUN = 2048,
    UNIT_STATE_SKILL_SEALED = 4096,
    UNIT_STATE_SNOW_SLOW = 8192,
    UNIT_STATE_SNOWMAN = 16384,
}

public enum MonsterState
{
    /// <summary>
    /// Has the same value as UNIT_STATE_STUN (8), so a monster's stun is the same bit.
    /// </summary>
    Stun = UnitState.UNIT_STATE_STUN,
}

public enum EUnitState_Pet
{
    STFD_IDLE = 0,
}

public static class E_PetState
{
    /// <summary>
    /// Idle is mapped to PetUnit's Tracking state.
    /// </summary>
    public const PetUnit.PetState Idle = PetUnit.PetState.Tracking;
}

// Bits of TUnit.unitFlag.
public enum UnitFlag
{
    CAN_RESPAWN = 1,
}

// TUnit.type
public enum UnitType
{
    PLAYER = 1,
    NPC = 2,
    MONSTER = 3,
    /// <summary>
    /// Aliases: UT_MY_CHARACTER has the same value as PLAYER (1), and UT_NPC has the same value as
    /// NPC (2).
    /// </summary>
    UT_MY_CHARACTER = PLAYER,
    UT_NPC = NPC,
}

public enum BuffSpecialEffectType
{
    CLOSET_IDENTIFIED = 19,
}

public enum RENDER_QUEUE
{
    DIE = 2900,
}
