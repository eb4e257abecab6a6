/// <summary>
/// Scene names by StageType (NONE, MAIN, GAME, GAME_WIFI, LOADING_GAME, LOADING_DEFAULT).
/// </summary>
public static class KartDefine
{
	public static readonly string[] STAGE_SCNE_NAME = { "track_init", "track_mainmenu", "track_game", "track_multiplay", "track_loading", "track_loading_default" };
}
