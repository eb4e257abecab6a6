using System.Collections.Generic;

/// <summary>
/// Base of the alert states: keeps a state per event name, the saved ones from the cache when it
/// holds any, else the initial ones.
/// </summary>
public class AlertState
{
	public enum StateEnum { }
	public enum EventType { }

	protected Dictionary<string, StateEnum> states_;
	protected Dictionary<string, EventType> events_;
	protected AlertStateCache cache_;

	public AlertState(Dictionary<string, StateEnum> inits, Dictionary<string, EventType> events, AlertStateCache cache)
	{
		states_ = cache.Load() ?? inits;
		events_ = events;
		cache_ = cache;
	}
}
