/// <summary>
/// 单指滑动的方向
/// </summary>
public enum SlideDir
{
    left,
    right,
    nullpoint
}
