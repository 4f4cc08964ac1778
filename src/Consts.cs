/// <summary>
/// Tag strings matched against collider tags, as in Bullet's faction check.
/// </summary>
public class Consts {
    public const string TAG_PLATFORM = "platform";
    public const string TAG_ENEMY = "enemy";
    public const string TAG_PLAYER = "Player";
    public const string TAG_DROP = "drop";
}
