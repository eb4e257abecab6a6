// Stand-in for the game's login, game and relay server: one 127.0.0.1 listener serves all three
// links. A packet is an int32 length (whole packet, header included), an int32 message code and a
// body, little-endian; each one is answered by the handler of its code (Handlers.cs).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;

public class GameServerHost
{
    TcpListener listener_;
    readonly List<Connection> connections_ = new List<Connection>();
    internal readonly ServerState State = new ServerState();

    public int Port { get; private set; }

    public static GameServerHost Start(int port)
    {
        GameServerHost host = new GameServerHost();
        host.listener_ = new TcpListener(IPAddress.Loopback, port);
        host.listener_.Start();
        host.Port = ((IPEndPoint)host.listener_.LocalEndpoint).Port;
        new Thread(host.AcceptLoop) { IsBackground = true, Name = "GameServer" }.Start();
        return host;
    }

    public void Stop()
    {
        listener_.Stop();
        lock (connections_)
        {
            foreach (Connection c in connections_.ToArray())
            {
                c.Close();
            }
        }
    }

    public static void Main(string[] args)
    {
        GameServerHost host = Start(args.Length > 0 ? int.Parse(args[0]) : 0);
        Console.WriteLine("GameServer listening on 127.0.0.1:" + host.Port);
        Thread.Sleep(Timeout.Infinite);
    }

    void AcceptLoop()
    {
        try
        {
            while (true)
            {
                Connection c = new Connection(this, listener_.AcceptTcpClient());
                lock (connections_) connections_.Add(c);
                new Thread(c.ReadLoop) { IsBackground = true }.Start();
            }
        }
        catch (Exception)
        {
            // The listener was stopped.
        }
    }

    /// <summary>The user's open login and game links (not its relay link).</summary>
    internal List<Connection> Of(User u)
    {
        lock (connections_) return connections_.Where(c => c.User == u && !c.Relay).ToList();
    }

    internal void Closed(Connection c)
    {
        lock (connections_) connections_.Remove(c);
        lock (State) Handlers.Disconnected(this, c);
    }
}

/// <summary>
/// One client link: reads whole packets and writes replies; User is set by a login, Member by a
/// relay room entry.
/// </summary>
class Connection
{
    readonly GameServerHost host_;
    readonly TcpClient client_;
    readonly NetworkStream stream_;
    public User User;
    public Member Member;
    public bool Relay;

    public Connection(GameServerHost host, TcpClient client)
    {
        host_ = host;
        client_ = client;
        client_.NoDelay = true;
        stream_ = client.GetStream();
    }

    public GameServerHost Host { get { return host_; } }

    public void ReadLoop()
    {
        try
        {
            byte[] header = new byte[8];
            while (ReadFully(header))
            {
                int length = BitConverter.ToInt32(header, 0);
                if (length < 8 || length > 102400)
                {
                    break;
                }
                byte[] packet = new byte[length];
                Array.Copy(header, packet, 8);
                byte[] body = new byte[length - 8];
                if (!ReadFully(body))
                {
                    break;
                }
                Array.Copy(body, 0, packet, 8, body.Length);
                lock (host_.State)
                {
                    Handlers.Handle(this, BitConverter.ToInt32(header, 4), packet);
                }
            }
        }
        catch (Exception e)
        {
            if (!(e is IOException || e is ObjectDisposedException))
            {
                Console.WriteLine("GameServer: " + e);
            }
        }
        Close();
        host_.Closed(this);
    }

    bool ReadFully(byte[] buffer)
    {
        int read = 0;
        while (read < buffer.Length)
        {
            int n = stream_.Read(buffer, read, buffer.Length - read);
            if (n <= 0)
            {
                return false;
            }
            read += n;
        }
        return true;
    }

    public void Send(int code, Action<BinaryWriter> body)
    {
        Send(Build(code, body));
    }

    public void Send(byte[] packet)
    {
        try
        {
            lock (stream_) stream_.Write(packet, 0, packet.Length);
        }
        catch (Exception)
        {
            Close();
        }
    }

    public static byte[] Build(int code, Action<BinaryWriter> body)
    {
        MemoryStream ms = new MemoryStream();
        BinaryWriter w = new BinaryWriter(ms);
        w.Write(0);
        w.Write(code);
        if (body != null) body(w);
        w.Flush();
        byte[] bytes = ms.ToArray();
        BitConverter.TryWriteBytes(new Span<byte>(bytes, 0, 4), bytes.Length);
        return bytes;
    }

    public void Close()
    {
        client_.Close();
    }
}
