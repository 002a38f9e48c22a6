public enum CrateType
{
    /// <summary>
    /// Wood is 0, the default for an unset field of this type.
    /// </summary>
    Wood,
    Metal,
    Shroom
}
