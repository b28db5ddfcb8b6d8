/// <summary>
/// Contract for adding and removing callbacks under an event name, and for dispatching an event
/// object by that name.
/// </summary>
public interface IEventDispatcher
{
    void AddListener(string evtName, EventDispatcherDelegate callback);
    void RemoveListener(string evtName, EventDispatcherDelegate callback);
    void Dispatch(string evtName, object evt);
}
