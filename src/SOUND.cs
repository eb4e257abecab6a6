/// <summary>
/// The "SOUND" PlayerPrefs value.
/// </summary>
public enum SOUND
{
	OFF = 0,
	ON = 1,
}
