/// <summary>
/// Lazily creates a single shared EventDispatch the first time Ins is read.
/// </summary>
public class EventManager
{
    private static EventDispatch _ins;

    public static EventDispatch Ins
    {
        get
        {
            if (_ins==null)
            {
                _ins = new EventDispatch();
            }
            return _ins;
        }
    }
}
