/// <summary>
/// Keys for EventDispatcher's listeners; it has one value.
/// </summary>
public enum EventID
{
    OnDestroyObj
}
