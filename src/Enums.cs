/// <summary>
/// Shared enumerations for dog state, dropped items, bullet side, damage kind, and dog animation
/// and icon types.
/// </summary>
public enum DogState
{
    NONE,
    FOLLOW,
    SIT,
    DEAD
}

public enum DropType
{
    NONE,
    POOP,
    BANANA,
    COOKIE,
    SUSHI
}

public enum BulletFaction
{
    Player,
    Enemy
}

public enum DamageType
{
    RANGED,
    MELEE
}

public enum DogAnimType
{
    RUN,
    SIT,
    DEAD,
    POOP,
    PLAY,
    EAT,
    STROKING,
    RAY,
    FALL
}
