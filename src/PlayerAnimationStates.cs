//все возможные состояния игрока
//совпадают с именами тэгов в аниматоре (важно!) см файл player.controller
public enum PlayerAnimationStates
{
    /// <summary>
    /// Values are stored in the animator, so changing a number means changing the controller too.
    /// </summary>
    STAND = 0,
    SIT = 1,
    KICK_STAND = 2,
    RANGED_ATTACK = 3,
    RANGED_ATTACK_SIT = 4,
    /// <summary>
    /// Numbers 5 and 9 are skipped, so values can't be treated as a dense index.
    /// </summary>
    RUN = 6,
    KICK_STAND_2 = 7,
    FALL = 8,
    DEAD = 10,
    NONE = 11,
    PLAY = 12, // Играться с пропиталом
    FEED = 13, // Кормить со двора
    STROKING = 14, // Погладить
    REMOVE_POOP = 15, // Подбирать в пакет
    NOOO = 16,
}
