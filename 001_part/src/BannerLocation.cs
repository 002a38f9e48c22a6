public enum BannerLocation
{
    Top,
    Bottom
}
