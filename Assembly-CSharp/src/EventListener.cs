/// <summary>
/// Implemented by whatever EventDispatcher calls; handleEvent receives each GameEvent that is
/// dispatched while the listener is registered.
/// </summary>
public interface EventListener
{
    void handleEvent(GameEvent e);
}
