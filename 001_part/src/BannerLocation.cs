public enum BannerLocation
{
    Bottom
}
