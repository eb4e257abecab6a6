using System;
using System.Collections.Generic;
using System.Net.Sockets;
using UnityEngine;

/// <summary>
/// Connects the network controller (the stage) with RushServer. Packets sent to a link that is not
/// open wait until ProcessSession has opened it (for a game link with no address, the game login
/// first logs in to the login server, whose reply gives it); RushServer hands complete packets to
/// this handler, which reads them through the factory and queues them for ProcessPacketQueue to
/// pass to the stage.
/// </summary>
public class RushNetworkManager : RushPacketHandler
{
    public enum NetProcType
    {
        NET_PROC_NOT_AVAILABLE = 0,
        NET_PROC_AVAILABLE,
        NET_PROC_CONNECTING,
    }

    class Pending
    {
        public RushServerType type;
        public RushPacket packet;
        public RushSendDataMode mode;
    }

    static RushNetworkManager inst_;
    public static RushNetworkManager Inst
    {
        get
        {
            if (inst_ == null)
            {
                inst_ = new RushNetworkManager();
            }
            return inst_;
        }
    }

    public RushNetStage stage_;
    public RushNetStage Stage { get { return stage_; } set { stage_ = value; } }

    RushServer server_;
    public RushServer RushServer
    {
        get { return server_; }
        set
        {
            server_ = value;
            if (server_ != null)
            {
                server_.PacketHandler = this;
            }
        }
    }

    public NetProcType NetworkProcess = NetProcType.NET_PROC_NOT_AVAILABLE;

    List<Pending> pending_ = new List<Pending>();
    Queue<KeyValuePair<string, RushPacket>> received_ = new Queue<KeyValuePair<string, RushPacket>>();
    bool loginPackage_;
    bool connecting_;

    public void SendPacket(RushServerType type, RushPacket packet, RushSendDataMode mode, RushSendDataType dataType)
    {
        if (server_ == null || packet == null)
        {
            return;
        }

        RushPacketFactory.Inst.SetSent(packet);
        Pending p = new Pending();
        p.type = type;
        p.packet = packet;
        p.mode = mode;
        pending_.Add(p);
        if (IsConnected(type))
        {
            Flush(type);
        }
    }

    bool IsConnected(RushServerType type)
    {
        switch (type)
        {
            case RushServerType.TYPE_LOGIN: return server_.IsLoginConn();
            case RushServerType.TYPE_GAME: return server_.IsGameConn();
            case RushServerType.TYPE_RELAY: return server_.IsRelayConn();
        }
        return false;
    }

    void Flush(RushServerType type)
    {
        List<Pending> send = pending_.FindAll(p => p.type == type);
        pending_.RemoveAll(p => p.type == type);
        foreach (Pending p in send)
        {
            try
            {
                server_.SendPacket(type, p.packet.ToBytes(), p.mode);
            }
            catch (SocketException e)
            {
                // The server has gone away: the link is closed and the loss reported as a
                // connection that cannot be opened is.
                Debug.LogError("[RushNetworkManager] send failed : " + e.Message);
                Close(type);
                NotAvailable();
                return;
            }
        }
    }

    void Close(RushServerType type)
    {
        switch (type)
        {
            case RushServerType.TYPE_LOGIN: server_.LoginClose(); break;
            case RushServerType.TYPE_GAME: server_.GameClose(); break;
            case RushServerType.TYPE_RELAY: server_.RelayClose(false); break;
        }
    }

    /// <summary>
    /// Opens the link the oldest waiting packet needs and sends what waits for it once it is open.
    /// A link that cannot be opened drops the waiting packets and reports the server not available.
    /// </summary>
    public void ProcessSession()
    {
        if (server_ == null || pending_.Count == 0)
        {
            return;
        }

        RushServerType type = pending_[0].type;
        if (type == RushServerType.TYPE_GAME && !server_.IsGameConn() && !RushServerInfo.serverInfo.IsReGetSession(RushServerType.TYPE_GAME))
        {
            // Only the game login logs in to the login server; a request made before it waits
            // for it and goes out after it.
            Pending login = pending_.Find(p => p.packet is GLoginPacket);
            if (login == null)
            {
                return;
            }
            pending_.Remove(login);
            pending_.Insert(0, login);
            type = RushServerType.TYPE_LOGIN;
            if (!loginPackage_)
            {
                loginPackage_ = true;
                RushNetworkController.Instance.RushLoginInLoginRequest(((GLoginPacket)login.packet).isCyletixIDLogin);
            }
        }

        if (IsConnected(type))
        {
            connecting_ = false;
            Flush(type);
            return;
        }

        if (NetworkProcess == NetProcType.NET_PROC_CONNECTING && server_.State != RushServerState.NOT_AVAILABLE)
        {
            return;
        }

        if (connecting_)
        {
            connecting_ = false;
            NotAvailable();
            return;
        }

        connecting_ = true;
        server_.Connect(type);
    }

    /// <summary>
    /// Drops the waiting packets and reports the server not available.
    /// </summary>
    void NotAvailable()
    {
        NetworkProcess = NetProcType.NET_PROC_NOT_AVAILABLE;
        RestPacketQueue();
        RushNetworkController.Instance.RushServerNotAvailable();
    }

    public void ProcessPacketQueue()
    {
        while (received_.Count > 0)
        {
            KeyValuePair<string, RushPacket> item = received_.Dequeue();
            if (stage_ != null)
            {
                stage_.ProcessPacket(item.Value, item.Key);
            }
        }
    }

    /// <summary>
    /// The login request the session made has been answered.
    /// </summary>
    public void RestLoginPackage()
    {
        loginPackage_ = false;
    }

    public void RestPacketQueue()
    {
        pending_.Clear();
        received_.Clear();
        loginPackage_ = false;
    }

    public void WaitRoomInit()
    {
        RushServerInfo.serverInfo.m_reqType = RushRelayRequstType.RelayReqType_None;
        pending_.RemoveAll(p => p.type == RushServerType.TYPE_RELAY);
    }

    public bool ProcessPacket(byte[] pbyte, string senderID)
    {
        RushPacket packet;
        try
        {
            packet = RushPacketFactory.Inst.CreatePacket(pbyte);
        }
        catch (Exception e)
        {
            Debug.LogError("[RushNetworkManager] unreadable packet : " + e.Message);
            return false;
        }

        if (packet == null)
        {
            return false;
        }
        return ProcessPacket(packet, senderID);
    }

    public bool ProcessPacket(RushPacket packet, string senderID)
    {
        received_.Enqueue(new KeyValuePair<string, RushPacket>(senderID, packet));
        return true;
    }

    public void TerminationEvent()
    {
        RestPacketQueue();
    }
}
