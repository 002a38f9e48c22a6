/// <summary>
/// A chain of hits landed by one throw; passed along with the damage it does.
/// </summary>
public class Combo
{
}
