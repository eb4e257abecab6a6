/// <summary>
/// One kart's line in the result: its index, rider name and race time; a kart that did not reach
/// the goal is retired, with time 0.
/// </summary>
public class RaceResultElem
{
	public int kartIndex_;
	public string name_;
	public float raceTime_;

	private bool retire_;

	public RaceResultElem( int kartIndex, string name, float raceTime, bool retire )
	{
		kartIndex_ = kartIndex;
		name_ = name;
		raceTime_ = retire ? 0.0f : raceTime;
		retire_ = retire;
	}

	public bool IsRetire()
	{
		return retire_;
	}
}
