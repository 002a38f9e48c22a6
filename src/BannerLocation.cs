/// <summary>
/// Where a banner ad is placed on screen.
/// </summary>
public enum BannerLocation
{
    Bottom
}
