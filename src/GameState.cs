/// <summary>
/// State of a round. Bills, crushes, the HUD clock and the camera shake run only in Play.
/// </summary>
public enum GameState
{
    None,
    Menu,
    Play,
    Pause,
    GameOver
}
