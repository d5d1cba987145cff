/// <summary>
/// GameEvent carries a type and always exactly two argument slots, which are null when not given;
/// HandlerInfo has no members.
/// </summary>
public class HandlerInfo
{
}

public class GameEvent
{
    public GameEventType type;
    public object[] args;

    public GameEvent(GameEventType type, object arg0 = null, object arg1 = null)
    {
        this.type = type;
        this.args = new object[] { arg0, arg1 };
    }
}
