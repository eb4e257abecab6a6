/// <summary>
/// Holds a remote player's id, name, ready flag and latest player packet.
/// </summary>
public class Peer
{
    public string id_;
    public string name_;

    public bool ready_ = false;

    public PlayerPacket packet_;

    public Peer(string id, string name)
    {
        id_ = id;
	    name_ = name;
    }
}
