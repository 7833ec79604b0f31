/// <summary>
/// Gets the events it registered for with EventManager.RegisterListener.
/// </summary>
public interface IEventListener
{
	void EventTriggered(EventManager.EType eventType, System.Object argument);
}
