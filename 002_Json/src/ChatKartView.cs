/// <summary>
/// The kart view of a chat window, showing the loadout of the user chatted with.
/// </summary>
public class ChatKartView : GUIKartViewer
{
	static ChatKartView instance_;
	public static new ChatKartView Instance
	{
		get
		{
			if (instance_ == null) instance_ = Create<ChatKartView>("ChatKartView");
			return instance_;
		}
	}
}
