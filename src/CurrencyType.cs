public enum CurrencyType
{
    /// <summary>
    /// Hard is 0, the default for an unset field of this type.
    /// </summary>
    Hard,
    Rez
}
