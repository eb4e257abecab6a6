using UnityEngine;

/// <summary>
/// Another player's kart in a multiplayer race: it stands where, and drives as fast as, that
/// player's own client last reported through the relay (its Peer's packet); before the first
/// report it waits at the start, and once that player has left the race (IsDisconnect, or no
/// longer in the room) it stops.
/// </summary>
public class GoNetKart : GoKart
{
	private Peer peer_;
	private PlayerPacket followed_;

	public GoNetKart( int kartIndex, string id, string name ) : base( kartIndex )
	{
		peer_ = new Peer( id, name );
	}

	public override void Drive( float deltaTime )
	{
		MultiUserData user;
		bool left = !userData.Instance.mUserDataDict.TryGetValue( kartIndex_, out user ) || user.IsDisconnect;
		m_KartWLVel = peer_.packet_ == null || left ? 0.0f : peer_.packet_.Speed;
	}

	/// <summary>
	/// The distance of a report not yet followed, else the distance driven since the last one.
	/// </summary>
	public override float Follow( float distance )
	{
		if( peer_.packet_ == null || peer_.packet_ == followed_ )
			return distance;
		followed_ = peer_.packet_;
		return followed_.Distance;
	}

	/// <summary>
	/// A racer's packet from the relay goes to the kart of that racer.
	/// </summary>
	public static bool Receive( PlayerPacket packet )
	{
		foreach( GoKart kart in KartManager.Instance.goKart_ )
		{
			GoNetKart net = kart as GoNetKart;
			if( net != null && net.peer_.id_ == packet.UserID )
				net.peer_.packet_ = packet;
		}
		return true;
	}
}
