using System.Collections.Generic;

/// <summary>
/// The race being set up or run (KartManager.parameter_): type, mode, track, stage, the karts by
/// index, start positions and laps. newmaxLap_ keeps maxLap_ offset by random.
/// </summary>
public class GameParameter
{
    public GameType gameType_ = GameType.SINGLE;
    public GameMode gameMode_ = GameMode.ITEM_MODE;
    public DriveOption driveOption_ = DriveOption.DEFAULT;
    public StageType Stage = StageType.MAIN;
    public byte track_;
    public KartParameter[] kart_ = new KartParameter[KartManager.PLAYER_MAX_KART];
    public List<int> startPositions_;
    public int maxLap_;
    public int newmaxLap_;
    public int random;
}
