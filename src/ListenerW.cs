/// <summary>
/// EventDispatch 的事件回调，参数是派发的事件
/// </summary>
public delegate void ListenerW(EventW ev);
