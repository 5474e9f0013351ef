/// <summary>
/// Scene names, passed to SceneManager.LoadScene through ToString(), as GameManager does with
/// MainMenu.
/// </summary>
public enum Scenes
{
    SplashScreen,
    MainMenu,
    Gameplay
}
