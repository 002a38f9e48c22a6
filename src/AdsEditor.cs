/// <summary>
/// Adds a cheat video ad provider to the lists inherited from Ads.
/// </summary>
public class AdsEditor : Ads
{
  public AdsEditor()
  {
    _VideoAdProviders.Add(new CheatVideoAdProvider());
  }
}
