/*
 * Holds the client's TCP links to the login, game and relay servers and turns their byte streams
 * into whole packets. Connect opens a socket asynchronously, and a static callback records the
 * outcome in the shared state. SendPacket writes raw bytes to the chosen link, and the Receive
 * methods poll a link without blocking and pass any bytes to ProcessPacket, which splits them on a
 * 4-byte length prefix and hands each packet to the handler. Sockets, connection state and the
 * partial-packet buffer are all static, and Inst must exist with PacketHandler set before data
 * arrives.
 */
using System;
using System.Net;
using System.Net.Sockets;
using UnityEngine;

public class RushServer
{
    protected string name_;
    protected string id_;

    /// <summary>
    /// Upper bound both for one packet's declared length and for one Receive call; a longer
    /// declared length is treated as corrupt.
    /// </summary>
    private static int BUFFER_SIZE = 102400;

    protected RushPacketHandler rushPacketHandler_;

    protected RushSessionMode mode_ = RushSessionMode.CLIENT;

    static RushServerState state_;

    static Socket loginServerSock_ = null;
    static Socket relayServerSock_ = null;
    static Socket gameServerSock_ = null;

    public RushPlayerPacket packet_;

    public static RushServer inst_;

    /// <summary>
    /// Bytes of an incomplete packet carried over from the previous ProcessPacket call. bufferSize
    /// counts the valid leading bytes of bufferForPacket; each link keeps its own pair in
    /// linkBufferSize_ and linkBuffer_, which ProcessLinkPacket swaps in.
    /// </summary>
    public static int bufferSize = 0;
    public static byte[] bufferForPacket = new byte[BUFFER_SIZE];
    static int[] linkBufferSize_ = new int[3];
    static byte[][] linkBuffer_ = { new byte[BUFFER_SIZE], new byte[BUFFER_SIZE], new byte[BUFFER_SIZE] };

    /// <summary>
    /// Poll timeout in microseconds for the Receive methods: 1 after a send that expects a reply,
    /// otherwise 0, which checks without waiting.
    /// </summary>
    public int ReceiveDataMode = 1;

    static void _ClearGameKartPacket()
    {
    }

    public static RushServer Inst
    {
        get
        {
            // Creates the single instance on first use only. At that point it sets the initial
            // state from internet connectivity and puts the configured server name and port in
            // slot 0, the slot Connect uses for login.
            if (inst_ == null)
            {
                state_ = (Env.IsConnectedToInternet) ? RushServerState.AVAILABLE : RushServerState.NOT_AVAILABLE;

                RushServerInfo.serverInfo.m_ip[0] = iOSUtil.RushServerName;
                RushServerInfo.serverInfo.m_port[0] = iOSUtil.RushServerPort;
                inst_ = new RushServer();
            }
            return inst_;
        }  
    }

    public RushServer()
    {
    }

    public string Name         { get { return name_; } set { name_ = value; } }
    public string Id           { get { return id_; } set { id_ = value; } }
    public RushServerState State { get { return state_; } set { state_ = value; } }
    public RushPacketHandler PacketHandler { get { return rushPacketHandler_; } set { rushPacketHandler_ = value; } }
    public RushSessionMode Mode { get { return mode_; } set { mode_ = value; } }

    /// <summary>
    /// Joins the carried-over bytes with len new bytes and dispatches every complete packet. Each
    /// packet starts with a 32-bit length in machine byte order that counts the header itself.
    /// Example: nothing is carried, 10 bytes arrive and the first length is 6. The loop dispatches
    /// bytes 0-5, and 4 bytes remain whose length reads 4. The loop stops because 4 is not less
    /// than 4, and the exact-fit branch dispatches them. Had that length read 8, the 4 bytes would
    /// be kept for the next call.
    /// </summary>
    public static void ProcessPacket(byte[] packet, string senderID, int len)
    {
        byte[] Buffers = new byte[bufferSize + len];
        Debug.LogError("data len " + len);
        int i = 0;

        if (bufferSize > 0)
        {
            Array.Copy(bufferForPacket, Buffers, bufferSize);
        }

        Array.Copy(packet, 0, Buffers, bufferSize, len);

        Int32 bufferLeftSize = bufferSize + len;
        
        // Fewer than 4 bytes cannot hold a length, so they are kept and parsing waits for more
        // data.
        if (bufferLeftSize < 4)
        {
            bufferSize = bufferLeftSize;
            Array.Copy(Buffers, i, bufferForPacket, 0, bufferSize);
            return;
        }

        Int32 packetLength = BitConverter.ToInt32(Buffers, i);

        // A length below 4 or above BUFFER_SIZE cannot be a packet, so every buffered byte is
        // dropped rather than searched for a new start.
        if (packetLength < 4 || packetLength > BUFFER_SIZE)
        {
            bufferSize = 0;
            return;
        }

        // The test is strictly less than, so a packet that ends exactly at the end of the data is
        // dispatched after the loop.
        while (packetLength < bufferLeftSize)
        {
            byte[] completePacket = new byte[packetLength];
            Array.Copy(Buffers, i, completePacket, 0, packetLength);

            // Dispatch goes through the static instance, so Inst must have been created and
            // PacketHandler set first.
            inst_.PacketHandler.ProcessPacket(completePacket, senderID);
            i += packetLength;
            bufferLeftSize -= packetLength;

            if (bufferLeftSize <= 0)
            {
                bufferSize = 0;
                return;
            }

            if (bufferLeftSize < 4)
            {
                break;
            }

            packetLength = BitConverter.ToInt32(Buffers, i);

            if (packetLength < 4 || packetLength > BUFFER_SIZE)
            {
                bufferSize = 0;
                return;
            }
        } // while

        if (bufferLeftSize > 0)
        {
            // 패킷 한개의 크기가 남은 버퍼와 같을 경우
            if (bufferLeftSize == packetLength)
            {
                byte[] completePacket = new byte[bufferLeftSize];
                Array.Copy(Buffers, i, completePacket, 0, packetLength);
                inst_.PacketHandler.ProcessPacket(completePacket, senderID);
                bufferSize = 0;
                return;
            }
            else
            {
                // The last packet is incomplete, so its bytes move to the front of bufferForPacket
                // and are placed ahead of the next call's data.
                bufferSize = bufferLeftSize;
                Array.Copy(Buffers, i, bufferForPacket, 0, bufferSize);
            }
        }
    }

    /// <summary>
    /// A null packet returns before anything changes. Otherwise the waiting state is set for the
    /// chosen link even when that socket is null and nothing is sent.
    /// </summary>
    public virtual void SendPacket(RushServerType _type, byte[] packet, RushSendDataMode mode)
    {
        if (packet == null)
        {
            return;
        }

        ReceiveDataMode = (mode == RushSendDataMode.RELIABLE) ? (1) : (0);

        Socket socket = null;

        switch (_type)
        {
            case RushServerType.TYPE_LOGIN:
                socket = loginServerSock_;
                state_ = RushServerState.LOGIN_WAIT;
                break;
            case RushServerType.TYPE_GAME:
                socket = gameServerSock_;
                state_ = RushServerState.GAME_WAIT;
                break;
            case RushServerType.TYPE_RELAY:
                socket = relayServerSock_;
                state_ = RushServerState.RELAY_WAIT;
                break;
        }

        if (socket != null)
        {
            socket.Send(packet, packet.Length, 0);
        }
    } 

    /// <summary>
    /// Receive buffer shared by the three Receive methods. It is cleared at the start of each call,
    /// and ProcessPacket copies out only the first len bytes.
    /// </summary>
    private byte[] buffer = new Byte[BUFFER_SIZE];

	public virtual void ReceiveLoginPacket()
	{
		Array.Clear(buffer, 0, BUFFER_SIZE);
		
		try
		{
			// Poll with SelectRead returns at once or after ReceiveDataMode microseconds, so this
			// never blocks when no data is waiting. A readable socket that yields 0 bytes, which
			// is how a closed connection reads, closes the login link.
			if (null != loginServerSock_ && loginServerSock_.Connected && loginServerSock_.Poll(ReceiveDataMode, SelectMode.SelectRead))
            {
				int len = loginServerSock_.Receive(buffer);
				if (0 == len)
				{
					LoginClose();
					return;
				}
				
				if(0 < len)
                {
					ProcessLinkPacket(RushServerType.TYPE_LOGIN, len);
				}
			}
		}
		
		catch(SocketException)
		{
			// On a socket error the login socket is closed and dropped, but state_ is left as it
			// was, unlike in LoginClose.
			if( null != loginServerSock_ )
            {
				loginServerSock_.Close();
				loginServerSock_ = null;
			}
		}
	}
	
	public virtual void ReceiveGamePacket()
	{
		Array.Clear(buffer, 0, BUFFER_SIZE);
		
		try
		{
			if (null != gameServerSock_ && gameServerSock_.Connected &&
				gameServerSock_.Poll(ReceiveDataMode, SelectMode.SelectRead))
            {
				int len = gameServerSock_.Receive(buffer);
				
				if(0 < len)
                {
					ProcessLinkPacket(RushServerType.TYPE_GAME, len);
				}
			}
		}
		
		catch(SocketException)
		{
			// The game link is handled the same way: the socket is closed without resetting game
			// info or state_.
			if( null != gameServerSock_ )
            {
				gameServerSock_.Close();
				gameServerSock_ = null;
			}
		}
	}
	
	public virtual void ReceiveRelayPacket()
	{
		Array.Clear(buffer, 0, BUFFER_SIZE);
		
		try
        {
			if (null != relayServerSock_ && relayServerSock_.Connected &&
				relayServerSock_.Poll(ReceiveDataMode, SelectMode.SelectRead))
            {
				int len = relayServerSock_.Receive(buffer);
				
				if(0 < len)
                {
					ProcessLinkPacket(RushServerType.TYPE_RELAY, len);
				}
			}
		}
		
		catch(SocketException)
		{
            // The relay link goes through RelayClose instead, which also resets relay info,
            // updates state_ and may return to the main menu.
            RelayClose();
		}
	}

    /// <summary>
    /// Runs ProcessPacket on the received bytes with the link's own carried-over bytes.
    /// </summary>
    void ProcessLinkPacket(RushServerType link, int len)
    {
        bufferSize = linkBufferSize_[(int)link];
        bufferForPacket = linkBuffer_[(int)link];
        ProcessPacket(buffer, Id, len);
        linkBufferSize_[(int)link] = bufferSize;
    }

    public virtual void ReceivePacket() {}

    public virtual bool Connected
    {
        get
        {
            // True only for the CONNECTED state, which among these methods only ConnectCallback
            // sets; LOGIN_CONNECTED, GAME_CONNECTED and RELAY_CONNECTED all read as not connected
            // here.
            if (state_ == RushServerState.CONNECTED) return true;
            else return false;
        }
    }

    /// <summary>
    /// Starts an asynchronous TCP connect and returns at once, leaving the callback to record the
    /// result. The socket is stored in the static field before the connect completes, so
    /// IsLoginConn and its siblings report false until then. Server slots are 0 for login, 1 for
    /// game and 2 for relay.
    /// </summary>
    public virtual void Connect(RushServerType _type)
    {
        Socket socket;
        socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
        RushNetworkManager.Inst.NetworkProcess = RushNetworkManager.NetProcType.NET_PROC_CONNECTING;

        try
        {
            IPEndPoint ep = null;
            
            switch (_type)
            {
                case RushServerType.TYPE_LOGIN:
                    Debug.Log("_____ # Login Connect ip : " + RushServerInfo.serverInfo.m_ip[0]);
                    Debug.Log("_____ # Login Connect  port : " + RushServerInfo.serverInfo.m_port[0]);
                    state_ = RushServerState.LOGIN_CONNECTING;
                    loginServerSock_ = socket;
                    // The login address is a host name resolved through DNS, and only the first
                    // IPv4 address returned is tried; the game and relay addresses must be literal IPs
                    // for IPAddress.Parse.
                    IPAddress[] ipAddresses = Dns.GetHostAddresses(RushServerInfo.serverInfo.m_ip[0]);
                    ep = new IPEndPoint(Array.Find(ipAddresses, a => a.AddressFamily == AddressFamily.InterNetwork) ?? ipAddresses[0], RushServerInfo.serverInfo.m_port[0]);
                    socket.BeginConnect(ep, new AsyncCallback(LoginConnectCallback), socket);
                    break;

                case RushServerType.TYPE_GAME:
                    Debug.LogError("_____ # Game Connect  ip : " + RushServerInfo.serverInfo.m_ip[1]);
                    Debug.LogError("_____ # Game Connect port : " + RushServerInfo.serverInfo.m_port[1]);
                    state_ = RushServerState.GAME_CONNECTING;
                    gameServerSock_ = socket;
                    IPAddress ip = IPAddress.Parse(RushServerInfo.serverInfo.m_ip[1]);                  
                    ep = new IPEndPoint(ip, RushServerInfo.serverInfo.m_port[1]);
                    socket.BeginConnect(ep, new AsyncCallback(GameConnectCallback), socket);
                    break;

                case RushServerType.TYPE_RELAY:
                    Debug.Log("_____ # Relay Connect : " + RushServerInfo.serverInfo.m_ip[2]);
                    state_ = RushServerState.RELAY_CONNECTING;
                    relayServerSock_ = socket;
                    IPAddress ipaddress = IPAddress.Parse(RushServerInfo.serverInfo.m_ip[2]);
                    ep = new IPEndPoint(ipaddress, RushServerInfo.serverInfo.m_port[2]);
                    socket.BeginConnect(ep, new AsyncCallback(RelayConnectCallback), socket);
                    break;
            }
        }

        catch (Exception e)
        {
            // Reached when resolving or parsing the address, or starting the connect, throws. The
            // half-made link is closed and the network is marked not available.
            Debug.LogError(e.ToString());

            switch (_type)
            {
                case RushServerType.TYPE_LOGIN:
                    LoginClose();
                    break;

                case RushServerType.TYPE_GAME:
                    GameClose();
                    break;

                case RushServerType.TYPE_RELAY:
                    RelayClose();
                    break;
            }

            state_ = RushServerState.NOT_AVAILABLE;
            RushNetworkManager.Inst.NetworkProcess = RushNetworkManager.NetProcType.NET_PROC_NOT_AVAILABLE;
        }
    }

    /// <summary>
    /// Each close checks for a null socket first, so links that were never opened are skipped.
    /// RelayClose may already have returned to the main menu from the tutorial or clan screens.
    /// </summary>
    public virtual void AllClose()
    {
        LoginClose();
        GameClose();
        RelayClose();

        if (KartOptions.Instance.SelectedMenu != ZSMENUTYPE.TYPE_MAIN_MENU)
        {
			MENUScript.GoBackToMainMenu();
		}
    }

    /// <summary>
    /// Runs when the login connect finishes, possibly on a thread other than Unity's main thread.
    /// EndConnect throws if the connect failed, which lands in the catch that marks the server not
    /// available. On success it sets the login-connected state, marks the network available and
    /// switches the menu scene to its normal update.
    /// </summary>
    static void LoginConnectCallback(IAsyncResult ar)
    {
        try
        {
            RushServerInfo.serverInfo.ResetLogin();
            loginServerSock_ = (Socket)ar.AsyncState;
            loginServerSock_.EndConnect(ar);// make an error if Server is not working        
            
            if (loginServerSock_.Connected)
            {
                Debug.Log("_____ # LoginConnectCallback");
                state_ = RushServerState.LOGIN_CONNECTED;
                RushNetworkManager.Inst.NetworkProcess = RushNetworkManager.NetProcType.NET_PROC_AVAILABLE;
                MenuScene.currentStatus = MenuScene.MENUSCENE_STATUS.MENU_NORMAL_UPDATE;
            }
        }

        catch (Exception e)
        {
            Debug.LogError(e.ToString());
            if (loginServerSock_ != null)
            {
                loginServerSock_.Close();
                loginServerSock_ = null;
            }
            state_ = RushServerState.NOT_AVAILABLE;
            RushNetworkManager.Inst.NetworkProcess = RushNetworkManager.NetProcType.NET_PROC_NOT_AVAILABLE;
        }
    }
    /// <summary>
    /// Follows the same pattern for the game link. Game info is reset before EndConnect, so it is
    /// cleared even when the connect fails.
    /// </summary>
    static void GameConnectCallback(IAsyncResult ar)
    {
        try
        {
            RushServerInfo.serverInfo.ResetGame();
            gameServerSock_ = (Socket)ar.AsyncState;    
            gameServerSock_.EndConnect(ar); // Make an error if Server is not working
            
            if (gameServerSock_.Connected)
            {
                Debug.Log("_____ # GameConnectCallback");
                state_ = RushServerState.GAME_CONNECTED;
                RushNetworkManager.Inst.NetworkProcess = RushNetworkManager.NetProcType.NET_PROC_AVAILABLE;

                MenuScene.currentStatus = MenuScene.MENUSCENE_STATUS.MENU_NORMAL_UPDATE;
            }
        }

        catch (Exception)
        {
            state_ = RushServerState.NOT_AVAILABLE;
        }
    }

    /// <summary>
    /// Relay counterpart: relay info is reset whether or not the connect succeeds.
    /// </summary>
    static void RelayConnectCallback(IAsyncResult ar)
    {
        try
        {
            RushServerInfo.serverInfo.ResetRelay();
            relayServerSock_ = (Socket)ar.AsyncState;
            relayServerSock_.EndConnect(ar);// make an error if Server is not working

            if (relayServerSock_.Connected)
            {
                Debug.Log("_____ # RelayConnectCallback");
                state_ = RushServerState.RELAY_CONNECTED;
                RushNetworkManager.Inst.NetworkProcess = RushNetworkManager.NetProcType.NET_PROC_AVAILABLE;
                MenuScene.currentStatus = MenuScene.MENUSCENE_STATUS.MENU_NORMAL_UPDATE;
            }
        }

        catch (Exception)
        {
            state_ = RushServerState.NOT_AVAILABLE;
        }
    }

    /// <summary>
    /// Stores the socket in the game slot and on success sets CONNECTED, the state the Connected
    /// property accepts; it leaves the network process and menu status unchanged.
    /// </summary>
    static void ConnectCallback(IAsyncResult ar)
    {
        try
        {
            gameServerSock_ = (Socket)ar.AsyncState;
            gameServerSock_.EndConnect(ar);// make an error if Server is not working

            if (gameServerSock_.Connected)
            {
                state_ = RushServerState.CONNECTED;
            }
        }

        catch (Exception e)
        {
            Debug.Log("ConnectCallback e.ToString : " + e.ToString());
            state_ = RushServerState.NOT_AVAILABLE;
        }
    }

    public static void TerminationEvent()
    {
        inst_.PacketHandler.TerminationEvent();
    }

    /// <summary>
    /// Checks the socket itself rather than state_, so it reflects the real connection even while
    /// state_ shows a waiting or connecting value.
    /// </summary>
    public bool IsGameConn()
    {
        if (gameServerSock_ != null && gameServerSock_.Connected)
        {
            return true;
        }

        return false;

    }
    public bool IsLoginConn()
    {
        if (loginServerSock_ != null && loginServerSock_.Connected)
        {
            return true;
        }

        return false;
    }

    public bool IsRelayConn()
    {
        if (relayServerSock_ != null && relayServerSock_.Connected)
        {
            return true;
        }

        return false;

    }

    /// <summary>
    /// Closes only the socket and resets state_ from connectivity; login info and the network
    /// process stay as they are.
    /// </summary>
    public virtual void LoginClose()
    {
        Debug.Log("_____ # LoginClose");

        if (loginServerSock_ != null)
        {
            loginServerSock_.Close();
            loginServerSock_ = null;
        }

        if (Env.IsConnectedToInternet)
        {
            state_ = RushServerState.AVAILABLE;
        }
        else
        {
            state_ = RushServerState.NOT_AVAILABLE;
        }
    }

    /// <summary>
    /// Besides closing the socket, it clears game and session info and always marks the network
    /// process not available, even when no game socket was open.
    /// </summary>
    public virtual void GameClose()
    {
        Debug.Log("_____ # GameClose");

        RushServerInfo.serverInfo.ResetGame();
        RushServerInfo.serverInfo.ResetSession();

        if(gameServerSock_ != null)
        {
            gameServerSock_.Close();
            gameServerSock_ = null;
        }

        if (Env.IsConnectedToInternet)
        {
            state_ = RushServerState.AVAILABLE;
        }
        else
        {
            state_ = RushServerState.NOT_AVAILABLE;
        }

        RushNetworkManager.Inst.NetworkProcess = RushNetworkManager.NetProcType.NET_PROC_NOT_AVAILABLE;
    }

    /// <summary>
    /// With true, runs the full RelayClose, including its log line and the possible return to the
    /// main menu; with false, does the same teardown but stays on the current screen.
    /// </summary>
    public virtual void RelayClose(bool bGotoMenu)
    {
        if (bGotoMenu == true)
        {
            this.RelayClose();
        }
        else
        {
            RushServerInfo.serverInfo.ResetRelay();

            if (relayServerSock_ != null)
            {
                relayServerSock_.Close();
                relayServerSock_ = null;
            }

            if (Env.IsConnectedToInternet)
            {
                state_ = RushServerState.AVAILABLE;
            }
            else
            {
                state_ = RushServerState.NOT_AVAILABLE;
            }
        }
    }
    
    public virtual void RelayClose()
    {
        Debug.Log("_____ # RelayClose");

        RushServerInfo.serverInfo.ResetRelay();

        if (relayServerSock_ != null)
        {
            relayServerSock_.Close();
            relayServerSock_ = null;
        }

        if (Env.IsConnectedToInternet)
        {
            state_ = RushServerState.AVAILABLE;
        }
        else
        {
            state_ = RushServerState.NOT_AVAILABLE;
        }
        
        // Only the tutorial and clan screens are left when the relay closes.
        if ((KartOptions.Instance.SelectedMenu == ZSMENUTYPE.TYPE_TUTORIAL) ||
            (KartOptions.Instance.SelectedMenu == ZSMENUTYPE.CLAN_MENU))
        {
            MENUScript.GoBackToMainMenu();
        }
    }
}
