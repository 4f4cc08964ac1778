/// <summary>
/// State types Claw compares against: ATTACK is what its attack state reports, DIED no state
/// reports.
/// </summary>
public class StateType
{
    public const int ATTACK = BaseState.STATE_SHOT_PLAYER;
    public const int DIED = -1;
}
