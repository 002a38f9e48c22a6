/// <summary>
/// Fills inherited provider lists; AdsGoogle's constructor runs first, so its providers come before
/// these.
/// </summary>
public class AdsAmazon : AdsGoogle
{
  public AdsAmazon()
  {
    _VideoAdProviders.Add(new NORVEVOAdColony());
    _StaticAdProviders.Add(NORVEVOChartboost.Instance);
    _MoreAppsProviders.Add(NORVEVOChartboost.Instance);
  }
}
