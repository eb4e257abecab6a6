using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace Game.Tests
{
	/// <summary>
	/// A second racer made of packets, for multiplayer tests beside the one game the engine runs: it logs in to the
	/// game server stand-in, makes or joins a room on a relay link of its own, and keeps what the relay sends it.
	/// </summary>
	class PacketRacer : IDisposable
	{
		public readonly string SN;
		public long Session, Room;
		Link login_, relay_;

		class Link
		{
			public TcpClient Client;
			public BlockingCollection<Tuple<int, byte[]>> Received = new BlockingCollection<Tuple<int, byte[]>>();

			public Link(int port)
			{
				Client = new TcpClient("127.0.0.1", port);
				BinaryReader r = new BinaryReader(Client.GetStream());
				new Thread(() =>
				{
					try
					{
						while (true)
						{
							int length = r.ReadInt32(), code = r.ReadInt32();
							Received.Add(Tuple.Create(code, r.ReadBytes(length - 8)));
						}
					}
					catch (Exception) { }
				}) { IsBackground = true }.Start();
			}

			public void Send(int code, Action<BinaryWriter> body)
			{
				byte[] bytes = NetworkTests.Reply(code, body);
				Client.GetStream().Write(bytes, 0, bytes.Length);
			}

			/// <summary>The body of the next packet of that code (others are skipped), null after the wait.</summary>
			public BinaryReader Next(int code, int ms)
			{
				Tuple<int, byte[]> p;
				while (Received.TryTake(out p, ms))
					if (p.Item1 == code) return new BinaryReader(new MemoryStream(p.Item2));
				return null;
			}
		}

		public static void Str(BinaryWriter w, string s)
		{
			byte[] b = Encoding.UTF8.GetBytes(s);
			w.Write((short)b.Length);
			w.Write(b);
		}

		public static string Str(BinaryReader r) { return Encoding.UTF8.GetString(r.ReadBytes(r.ReadInt16())); }

		/// <summary>Logs in; with room 0 makes a room (track 0, speed mode) and sits in it as host, else joins that room.</summary>
		public PacketRacer(int port, string sn, string name, long room = 0)
		{
			SN = sn;
			login_ = new Link(port);
			login_.Send(RushNetworkStateMID.LOGIN, w => { w.Write(new byte[4]); Str(w, sn); Str(w, name); });
			BinaryReader r = login_.Next(RushNetworkStateMID.LOGIN, 5000);
			r.ReadInt32();
			Session = r.ReadInt64();
			// A new player names itself, as the client's rider-name prompt does.
			login_.Send(RushNetworkStateMID.RIDERNAME, w => { w.Write(0); Str(w, name); });
			login_.Next(RushNetworkStateMID.RIDERNAME, 5000);
			if (room == 0) login_.Send(RushNetworkStateMID.ROOMCREATE, w => { w.Write((short)0); w.Write((byte)0); });
			else login_.Send(RushNetworkStateMID.ROOM_IN_READY, w => w.Write(room));
			r = login_.Next(room == 0 ? RushNetworkStateMID.ROOMCREATE : RushNetworkStateMID.ROOM_IN_READY, 5000);
			r.ReadInt32();
			Room = r.ReadInt64();
			Str(r);
			r.ReadInt32();
			long ticket = r.ReadInt64();
			relay_ = new Link(port);
			relay_.Send(RushNetworkStateMID.RELAY_LOGIN, w => { w.Write(Session); w.Write(Room); w.Write(ticket); });
			relay_.Next(RushNetworkStateMID.RELAY_LOGIN, 5000);
			relay_.Send(room == 0 ? RushPacketFactory.RELAY_ROOM_CREATE : RushNetworkStateMID.ROOMIN, w =>
			{
				w.Write(Room); w.Write(ticket); w.Write((short)0); w.Write((short)0); w.Write((short)0);
			});
			if (relay_.Next(room == 0 ? RushPacketFactory.RELAY_ROOM_CREATE : RushNetworkStateMID.ROOMIN, 5000).ReadInt32() != 0)
				throw new InvalidOperationException(sn + " is not in the room");
		}

		public void Send(int code, Action<BinaryWriter> body) { relay_.Send(code, body); }

		public BinaryReader Next(int code, int ms = 5000) { return relay_.Next(code, ms); }

		/// <summary>A race end report: each racer's user id, rank and time in hundredths of a second.</summary>
		public void Report(params object[] snRankTime)
		{
			Send(RushNetworkStateMID.GAMEEND, w =>
			{
				w.Write(Room);
				w.Write((short)(snRankTime.Length / 3));
				for (int i = 0; i < snRankTime.Length; i += 3)
				{
					Str(w, (string)snRankTime[i]); w.Write((byte)(int)snRankTime[i + 1]); w.Write((short)0); w.Write((short)0); w.Write((int)snRankTime[i + 2]);
				}
			});
		}

		/// <summary>The race's results as the server answered them: user id to rank, time and connected flag; null when none came.</summary>
		public Dictionary<string, int[]> Results(int ms = 5000)
		{
			BinaryReader r = Next(RushNetworkStateMID.GAMEEND, ms);
			if (r == null) return null;
			Dictionary<string, int[]> results = new Dictionary<string, int[]>();
			r.ReadInt32();
			for (int n = r.ReadInt16(); n > 0; n--)
			{
				string sn = Str(r);
				r.ReadInt32(); r.ReadInt32();
				results[sn] = new int[] { r.ReadByte(), r.ReadInt32(), r.ReadByte() };
			}
			return results;
		}

		public void Dispose()
		{
			relay_.Client.Close();
			login_.Client.Close();
		}
	}
}
