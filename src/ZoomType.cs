/// <summary>
/// Pinch of a zoom; each names the finger's Zoom_ clip.
/// </summary>
public enum ZoomType
{
        In,
        Out
}
