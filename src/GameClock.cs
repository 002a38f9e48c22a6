/// <summary>
/// Whether the game itself stands still; menus keep running on the engine's time.
/// </summary>
public class GameClock
{
    private static GameClock _Instance = null;

    public static GameClock Instance
    {
        get
        {
            if (_Instance == null)
            {
                _Instance = new GameClock();
            }
            return _Instance;
        }
    }

    public bool IsPaused { get; set; }
}
