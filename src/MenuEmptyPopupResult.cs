/// <summary>
/// The host warning count (KartManager.WarningCount) at which the waiting room stops following
/// track and mode changes.
/// </summary>
public enum MenuEmptyPopupResult
{
	OK = 3,
}
