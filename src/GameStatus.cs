/// <summary>
/// The states a level can be in: running, completed or failed.
/// </summary>
public enum GameStatus
{
    Running,
    LevelComplete,
    LevelFailed
}
