using UnityEngine;

/// <summary>
/// The component on a kart's object: leads to its GoKart, gives the body transform items follow,
/// and, registered under 24 + the kart index, applies the items sent to the kart.
/// </summary>
public class KartBasicController : MonoBehaviourEx
{
	public const int MESSAGE_ID_BASE = 24;

	private GoKart goKart_;

	public Transform KartBodyTransform
	{
		get { return transform; }
	}

	public GoKart GetGoKart()
	{
		return goKart_;
	}

	public void SetGoKart( GoKart goKart )
	{
		goKart_ = goKart;
		RegistMonoBehaviour( MESSAGE_ID_BASE + goKart.KartIndex );
	}

	public override void ReceiveMessage( int senderId, MonoBehaviourMessage msg )
	{
		if( msg.type_ == MonoBehaviourMessageType.APPLY_ITEM )
		{
			MonoBehaviourMessage2Param<GameItem,ApplyItemParam> m = (MonoBehaviourMessage2Param<GameItem,ApplyItemParam>)msg;
			goKart_.ApplyItem( m.lparam_ , m.rparam_ );
		}
	}
}
