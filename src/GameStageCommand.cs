/// <summary>
/// Stage commands for quit, restart, pause and resume, numbered 0 to 3.
/// </summary>
public enum GameStageCommand
{
    QUIT = 0,
    RESTART,
    PAUSE,
    RESUME,
}
