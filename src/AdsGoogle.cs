/// <summary>
/// Fills inherited lists: NSEPSDK for video, the Chartboost singleton for static and more-apps ads.
/// </summary>
public class AdsGoogle : Ads
{
  public AdsGoogle()
  {
    _VideoAdProviders.Add(NSEPSDK.Instance);
    _StaticAdProviders.Add(NORVEVOChartboost.Instance);
    _MoreAppsProviders.Add(NORVEVOChartboost.Instance);
  }
}
