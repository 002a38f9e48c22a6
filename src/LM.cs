/// <summary>
/// Short name for the localized text of a key.
/// </summary>
public static class LM
{
    public static string Localize(string inKey)
    {
        return LocalizationManager.Instance.Localize(inKey);
    }
}
