/// <summary>
/// The screen edge where a swipe opens the side menu.
/// </summary>
public enum FlickPosition
{
    Left,
    Right,
}
