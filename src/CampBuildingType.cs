/// <summary>
/// The kinds of building a camp can hold.
/// </summary>
public enum CampBuildingType
{
    None,
    Tent,
    Forge,
    Tower
}
