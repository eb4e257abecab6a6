/// <summary>
/// The result of a finished race (KartManager.result_): elems_ in rank order, first place at 0.
/// A best record is a finished player time with no stored best for the track and mode, or under it.
/// </summary>
public class RaceResult
{
	public RaceResultElem[] elems_;

	public bool IsBestRecord;
	public bool IsMonthlyBestRecord;

	public RaceResult( RaceResultElem[] elems )
	{
		elems_ = elems;
		float time = GetRaceTime( KartManager.PLAYER_KART_IDX );
		GameParameter p = KartManager.Instance.parameter_;
		float best = KartOptions.Instance.GetBestTime( p.track_, (int)p.gameMode_ );
		IsBestRecord = time > 0.0f && ( best == 0.0f || time < best );
	}

	/// <summary>
	/// The kart's race time, 0 when it did not finish or is not in the result.
	/// </summary>
	public float GetRaceTime( int kartIndex )
	{
		foreach( RaceResultElem elem in elems_ )
		{
			if( elem != null && elem.kartIndex_ == kartIndex )
				return elem.raceTime_;
		}
		return 0.0f;
	}

	public bool IsUserWinner()
	{
		return elems_.Length > 0 && elems_[0] != null && elems_[0].kartIndex_ == KartManager.PLAYER_KART_IDX
			&& elems_[0].raceTime_ > 0.0f;
	}
}
