/// <summary>
/// Names four app stores, one value for each store.
/// </summary>
public enum PlatformAppStore
{
    AppleAppStore,
    GooglePlayStore,
    AmazonAppStore,
    ChinaStore
}
