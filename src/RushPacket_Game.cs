using UnityEngine;
using System;
using System.IO;
using System.Text;
using System.Collections.Generic;

public class CallarixItemBuyPacket : RushPacket
{
	public int Response;
	public string	token;		//token 값
	public string	usrid;		//userName 값
	public int productID;
	public int purchasedID;
	public int Silver;
	public int Lucci;
	
	public CallarixItemBuyPacket()
	{
	}

	public CallarixItemBuyPacket(int ProductID)
	{
		productID = ProductID;
	}
	public override	void	WriteTo(BinaryWriter writer)
	{
		byte[]	bytes = null;
		base.WriteTo(writer);
		
		writer.Write(productID);
		
		//token 값 
		writer.Write((short)token.Length);
		bytes = Encoding.Default.GetBytes(token.Trim());
		writer.Write(bytes, 0, token.Length);
		
		//userName 값
		writer.Write((short)usrid.Length);
		bytes = Encoding.Default.GetBytes(usrid.Trim());
		writer.Write(bytes, 0, usrid.Length);
		
	}
	public override void ReadFrom(BinaryReader reader)
	{
		base.ReadFrom(reader);
		Response = reader.ReadInt32();
		if(Response == 0)
		{
			Silver		= reader.ReadInt32();
			purchasedID	= reader.ReadInt32();
			Lucci = reader.ReadInt32();
		}
	}	
	public override string ToString()
	{
		return string.Format("<LucciItemBuyPacket>");
	}
}
	
public class UseItemPacket : RushPacket 
{
	public	int		Response;
	public	byte	isCyletixIDLogin;
	public string	UserID;
	public int		PurchaseHistoryID;
	public int		CurItemCount;
	
	public UseItemPacket()
	{
	}
	public override	void	WriteTo(BinaryWriter writer)
	{
		base.WriteTo(writer);
		
		writer.Write(isCyletixIDLogin);
		var bytes = Encoding.Default.GetBytes(UserID.Trim());
		writer.Write((short)bytes.Length);

		writer.Write(bytes, 0, bytes.Length);
		writer.Write(PurchaseHistoryID);
		
	}
	public override void ReadFrom(BinaryReader reader)
	{
		base.ReadFrom(reader);
		Response = reader.ReadInt32();
		if(Response == 0)
		{
			PurchaseHistoryID	= reader.ReadInt32();
			CurItemCount 		= reader.ReadInt32();
		}		
	}	
	public override string ToString()
	{
		return string.Format("<UseItemPacket>");
	}		
}

public class GCheckInPacket : RushPacket
{
	public int	Response;
	
	public string	IP;
	public int	Port;
	public long	Ticket;
	
	public GCheckInPacket()
	{
	}

	public override	void	WriteTo(BinaryWriter writer)
	{
		base.WriteTo(writer);
		writer.Write(userData.Instance.mWaitRoomData.RoomNumber);
	}
	public override void ReadFrom(BinaryReader reader)
	{
		base.ReadFrom(reader);
		this.Response = reader.ReadInt32();
		if(Response == 0)
		{
			userData.Instance.mWaitRoomData.RoomNumber = reader.ReadInt64();

			Int16	ipLength = reader.ReadInt16();
			IP = System.Text.Encoding.UTF8.GetString( reader.ReadBytes(ipLength) );
			Port = reader.ReadInt32();
			Ticket = reader.ReadInt64();
		}
	}	
}

public class GSingleStartPacket : RushPacket
{
	public short Map;
	public byte Mode;
	public byte Level;
	
	public GSingleStartPacket()
	{		
	}
	public override void WriteTo(BinaryWriter writer)
	{
		base.WriteTo(writer);
		writer.Write(Map);
		writer.Write(Mode);
		writer.Write(Level);
	}
	public override void ReadFrom (BinaryReader reader)
	{
		base.ReadFrom(reader);
	}
}

public class AIGameEndPacket : RushPacket
{
	public int Response;
	public long RoomNumber;
	public Int16 UserCount;
	public List<string> UserID;
	public List<byte> Rank;
	public List<Int16> Character;
	public List<Int16> Kart;
	public List<int> Record;
	public Int16 ItemCount;
	public List<Int16> UserItemType;
	public List<Int16> UserItemIndex;
	
	public Int16 PlayerCount;
	public List<string> PlayerID;
	public List<int> RushPoint;
	public List<int> Lucci;
	public List<byte> Connected;
	
	public AIGameEndPacket()
	{
	}
	public override void WriteTo(BinaryWriter writer)
	{
		base.WriteTo(writer);
		writer.Write(RoomNumber);		
		writer.Write((Int16)1);
		
		var bytes = Encoding.Default.GetBytes(UserID[0].Trim());
		writer.Write((Int16)bytes.Length);
		writer.Write(bytes, 0, bytes.Length);
		
		writer.Write(Rank[0]);
		writer.Write(Character[0]);
		writer.Write(Kart[0]);
		writer.Write(Record[0]);

		writer.Write(ItemCount);
		
		for(int i=0; i<ItemCount; i++)
		{
			writer.Write(UserItemType[i]);
			writer.Write(UserItemIndex[i]);
		}
	}
	public override void ReadFrom(BinaryReader reader)
	{
		base.ReadFrom(reader);
		Response = reader.ReadInt32();
		if(Response == 0)
		{
			PlayerID = new List<string>();
			RushPoint = new List<int>();
			Lucci = new List<int>();
			Rank = new List<byte>();
			Record = new List<int>();
			Connected = new List<byte>();
			
			PlayerCount = reader.ReadInt16();
			RushPoint.Add(reader.ReadInt32());
			Lucci.Add(reader.ReadInt32());
			
			KartOptions.Instance.current_power = reader.ReadByte();
		}
	}
	public override string ToString()
	{
		return string.Format("<AIGameEndPacket>");
	}
}
	
public class GSingleEndPacket : RushPacket
{
	public short Map;
	public byte Mode;
	public byte Level;
	
	public GSingleEndPacket()
	{		
	}
	
	public override void WriteTo(BinaryWriter writer)
	{
		base.WriteTo(writer);
		writer.Write(Map);
		writer.Write(Mode);
		writer.Write(Level);
	}
	public override void ReadFrom (BinaryReader reader)
	{
		base.ReadFrom(reader);
	}
}

public class GChangeCurrentPower : RushPacket
{
	public	Byte	curent_power;
	
	public GChangeCurrentPower()
	{		
	}
	
	public override void WriteTo(BinaryWriter writer)
	{
		base.WriteTo(writer);
	}
	public override void ReadFrom (BinaryReader reader)
	{
		base.ReadFrom(reader);
		curent_power = reader.ReadByte();
		KartOptions.Instance.current_power = curent_power;
		KartOptions.Instance.current_weekly_challengepoint = reader.ReadInt32();
	}
}

public class GReLoginPacket : RushPacket
{
	public string UserID;
	public int RushPoint;
	public int Lucci;
	public int Win;
	public int Lose;
	public int TotalClearedMission;
	public string name;
	public int myItemCount; // 갖고있는 아이템 수(일반,기간제,소모성 등등)
	public List<int>	PurchasedID;
	public List<int>	ProductID;
	public List<Int16>	ItemType;
	public List<Int16>	ItemID;
	public List<byte>	ItemUseType;
	public List<int>	remainCount;	// 남은 시간(정액제), 남은 수량(소모성)
	
	public int Response;
	public int MpCharId;// 마지막 캐릭터
	public int Silver;// 실버량

	public string CharegeNotifyIP;
	public int ChargeNotifyPort;
	
	public GReLoginPacket()
	{
	}	
	
	public override void WriteTo(BinaryWriter writer)
	{
		base.WriteTo(writer);
		
		writer.Write(RushServerInfo.serverInfo.GetLServerKey());
		writer.Write(RushServerInfo.serverInfo.m_ticket);
	}
	public override void ReadFrom(BinaryReader reader)
	{
		base.ReadFrom(reader);
        Response = reader.ReadInt32();
        if(Response == 0)
        {
			RushPoint = reader.ReadInt32();
			Lucci = reader.ReadInt32();
			Win = reader.ReadInt32();
			Lose = reader.ReadInt32();
			TotalClearedMission = reader.ReadInt32();
			var NameLen = reader.ReadInt16();
			name = System.Text.Encoding.UTF8.GetString(reader.ReadBytes(NameLen));
			myItemCount = reader.ReadInt32();
			PurchasedID = new List<int>();
			ProductID = new List<int>();
			ItemType = new List<Int16>();
			ItemID = new List<Int16>();
			ItemUseType = new List<byte>();
			remainCount = new List<int>();
			for(int i=0; i<myItemCount; i++)
			{
				PurchasedID.Add(reader.ReadInt32());
				ProductID.Add(reader.ReadInt32());
				ItemType.Add(reader.ReadInt16());
				ItemID.Add(reader.ReadInt16());
				ItemUseType.Add(reader.ReadByte());
				remainCount.Add(reader.ReadInt32());
			}
			MpCharId = reader.ReadInt32();
			Silver = reader.ReadInt32();
			
			Int16 ipLength = reader.ReadInt16();
			CharegeNotifyIP = System.Text.Encoding.UTF8.GetString( reader.ReadBytes(ipLength) );
			ChargeNotifyPort = reader.ReadInt32();
		}
	}
}

public class GFriendAddPacket : RushPacket
{
	public string	strUserAccessToken;
	public int		accessToken;
	public string	strAddCharacterName;
	public int		addcharName;			//m_strCharName
	
	public JSONObject kpJSONData;
	public int nResponse;
	
	public GFriendAddPacket()
	{
	}	
	
	public override void WriteTo(BinaryWriter writer)
	{
		base.WriteTo(writer);
		byte[]	bytes = null;
		string kpToken = PlayerPrefs.GetString(NXMPLoginRegs.LOGRES_KEY_ACCESS_TOKEN, "-9");
		Debug.Log("_____@ [RushPacket_Game.cs] (GFriendAddPacket) Access Token written");
		writer.Write((short)kpToken.Length);
		bytes = Encoding.UTF8.GetBytes(kpToken.Trim());
		writer.Write(bytes, 0, kpToken.Length);
		
		string kpCharName = PlayerPrefs.GetString("Add_CharName", string.Empty);
		bytes = Encoding.UTF8.GetBytes(kpCharName.Trim());
		writer.Write((short)bytes.Length);
		writer.Write(bytes, 0, (short)bytes.Length);
		
		Debug.Log("_____@ [RushPacket_Game.cs] (GFriendAddPacket) Add Character Name : "+kpCharName +"( "+(short)bytes.Length +" )");
	}
	
	public override void ReadFrom(BinaryReader reader)
	{
		base.ReadFrom(reader);
		
		nResponse = reader.ReadInt32();
		if(nResponse == 0)
		{
			byte	u8Data	= 0;
			Int16	u16Data	= 0;
			int		u32Data	= 0;
			string	kpData	= string.Empty;
			
			kpJSONData	= new JSONObject();
			kpJSONData.type		= JSONObject.Type.OBJECT;
			kpJSONData.keys	= new System.Collections.ArrayList();
			kpJSONData.list		= new System.Collections.ArrayList();
			
			u32Data = reader.ReadInt32();
			
			u32Data = reader.ReadInt32();
			kpJSONData.keys.Add("FriendID");
			kpJSONData.list.Add(JSONObject.StringType( u32Data.ToString() ));
			
			u8Data = reader.ReadByte();
			kpJSONData.keys.Add("IsBlock");
			kpJSONData.list.Add(JSONObject.StringType( u8Data.ToString() ));
			
			u16Data = reader.ReadInt16();
			kpData 	= System.Text.Encoding.UTF8.GetString( reader.ReadBytes(u16Data) );
			kpJSONData.keys.Add("NickName");
			kpJSONData.list.Add(JSONObject.StringType( kpData ));
			
			u8Data = reader.ReadByte();
			kpJSONData.keys.Add("IsOnline");
			kpJSONData.list.Add(JSONObject.StringType( u8Data.ToString() ));
			
			u32Data = reader.ReadInt32();
			kpJSONData.keys.Add("Level");
			kpJSONData.list.Add(JSONObject.StringType( u32Data.ToString() ));
			
			u32Data = reader.ReadInt32();
			kpJSONData.keys.Add("RP");
			kpJSONData.list.Add(JSONObject.StringType( u32Data.ToString() ));
			
			Debug.Log("_____@ [RushPacket_Game.cs] GFriendAddPacket___ReadFrom(BinaryReader) success end : " +kpJSONData.print());
		}
	}	
}

public class GFriendDeletePacket : RushPacket
{
	public int	n32DeleteCharID;
	public int	n32CharacterID;
	public int	nResponse;
	
	public GFriendDeletePacket()
	{
	}	

	public override void WriteTo(BinaryWriter writer)
	{
		base.WriteTo(writer);
		
		string kpDeleteCharID = PlayerPrefs.GetString("Delete_CharID", "0");
		n32DeleteCharID = int.Parse(kpDeleteCharID);
		
		writer.Write(n32DeleteCharID);
	}
	public override void ReadFrom(BinaryReader reader)
	{
		base.ReadFrom(reader);
		
		nResponse = reader.ReadInt32();
		if(nResponse == 0)
		{
			n32CharacterID	= reader.ReadInt32();
		}
	}
}

public class GFriendListPacket : RushPacket
{
	public Int16	n16FriendNum;
	public JSONObject kpJSONFriendList;
	
	public int nResponse;
	
	public GFriendListPacket()
	{
	}
	
	public override void WriteTo(BinaryWriter writer)
	{
		base.WriteTo(writer);
	}
	public override void ReadFrom(BinaryReader reader)
	{
		base.ReadFrom(reader);
		
		nResponse = reader.ReadInt32();
		if(nResponse == 0)
		{
			byte	u8Data	= 0;
			Int16	u16Data	= 0;
			int		u32Data	= 0;
			string	kpData	= string.Empty;
			
			kpJSONFriendList		= new JSONObject();
			kpJSONFriendList.type	= JSONObject.Type.ARRAY;
			kpJSONFriendList.list	= new System.Collections.ArrayList();
			
			n16FriendNum = reader.ReadInt16();
			Debug.Log("_____@ [RushPacket_Game.cs] Friend Num : " +n16FriendNum);
			
			if(0 < n16FriendNum)
			{
				for(int i=0; i<n16FriendNum; i++)
				{
					JSONObject kpJSONData	= new JSONObject();
					kpJSONData.type 		= JSONObject.Type.OBJECT;
					kpJSONData.keys	= new System.Collections.ArrayList();
					kpJSONData.list 		= new System.Collections.ArrayList();
					
					u32Data = reader.ReadInt32();
					u32Data = reader.ReadInt32();
					kpJSONData.keys.Add("FriendID");
					kpJSONData.list.Add(JSONObject.StringType( u32Data.ToString() ));
					
					u8Data = reader.ReadByte();
					kpJSONData.keys.Add("IsBlock");
					kpJSONData.list.Add( JSONObject.StringType( u8Data.ToString() ));
					
					u16Data = reader.ReadInt16();
					kpData = System.Text.Encoding.UTF8.GetString( reader.ReadBytes(u16Data) );
					kpJSONData.keys.Add("NickName");
					kpJSONData.list.Add(JSONObject.StringType( kpData ));
					
					u8Data = reader.ReadByte();
					kpJSONData.keys.Add("IsOnline");
					kpJSONData.list.Add(JSONObject.StringType( u8Data.ToString() ));
					
					u32Data = reader.ReadInt32();
					kpJSONData.keys.Add("Level");
					kpJSONData.list.Add(JSONObject.StringType( u32Data.ToString() ));
					
					u32Data = reader.ReadInt32();
					kpJSONData.keys.Add("RP");
					kpJSONData.list.Add(JSONObject.StringType( u32Data.ToString() ));
					
					kpJSONFriendList.list.Add(kpJSONData);
				}
			}
			
			Debug.Log("_____@ [RushPacket_Game.cs] GFriendListPacket___ReadFrom(BinaryReader) success end : " +kpJSONFriendList.print());
		}
	}	
}

public class LLoginPacket : RushPacket
{
	
	public byte isUserAgree;
	public byte isCyletixIDLogin;
	public string UserID;
	public int RushPoint;
	public int Lucci;
	public int Win;
	public int Lose;
	public int TotalClearedMission;
	public string name;
	
	public int Response;
	public long _SessionKey;
	public Int16 _IpLenght;
	public string _IP;
	public int _Port;
	public long _Ticket;
	public List<string>	Names;
	public List<Int32>	RFIds;//offline friend	

	public LLoginPacket()
	{
	}
	public LLoginPacket(byte CyletixIDLogin, string ID, string Name)
	{
		isCyletixIDLogin = CyletixIDLogin;
		UserID = ID.Trim();
		name = Name.Trim();
	}
	public override	void	WriteTo(BinaryWriter writer)
	{
		base.WriteTo(writer);
		writer.Write(isCyletixIDLogin);

		//is first run
		if(KartOptions.Instance.IsFirstRun() == true)
		{
			writer.Write((byte)1);
		}
		else
		{
			writer.Write((byte)0);
		}
		
		//eula
		writer.Write((byte)KartOptions.Instance.EulaAgreed);
		
		//is lte service
#if UNITY_IPHONE && !UNITY_EDITOR
		writer.Write((byte)iOSUtil.IsLteService());
#else
		writer.Write((byte)0);
#endif
		
		var bytes = Encoding.Default.GetBytes(UserID);
		writer.Write((Int16)bytes.Length);
		writer.Write(bytes, 0, bytes.Length);
		bytes = System.Text.Encoding.UTF8.GetBytes(name);
		writer.Write((Int16)bytes.Length);
		writer.Write(bytes, 0, bytes.Length);
		
		// length & bytes of UUID
		string uuid = UnityEngine.SystemInfo.deviceUniqueIdentifier;
		writer.Write((Int16)uuid.Length);
		bytes = Encoding.Default.GetBytes(uuid.Trim());
		writer.Write(bytes, 0, uuid.Length);
		
		// length & bytes of Locale  
#if UNITY_IPHONE && !UNITY_EDITOR
		string locale = iOSUtil.Locale();
#else
		string locale = "0";
#endif
		writer.Write((Int16)locale.Length);
		bytes = Encoding.Default.GetBytes(locale.Trim());
		writer.Write(bytes, 0, locale.Length);
		
		string default_lang = KartOptions.Instance.DefaultLanguage;
		writer.Write((Int16)default_lang.Length);
		bytes = Encoding.Default.GetBytes(default_lang.Trim());
		writer.Write(bytes, 0, default_lang.Length);
		
		string model_type = UnityEngine.SystemInfo.deviceModel;
		bytes = Encoding.Default.GetBytes(model_type.Trim());
		writer.Write((Int16)bytes.Length);
		writer.Write(bytes, 0, bytes.Length);
		
		string os_ver = UnityEngine.SystemInfo.operatingSystem;
		Int16 os_ver_len = (Int16)os_ver.Length;
		if(os_ver_len > 50)
			os_ver_len = 50;
		os_ver = os_ver.Substring(0, os_ver_len);
		writer.Write(os_ver_len);
		bytes = Encoding.Default.GetBytes(os_ver);
		writer.Write(bytes, 0, os_ver_len);
		
		string licence_id = KartOptions.Instance.ApplicationID;
		writer.Write((Int16)licence_id.Length);
		bytes = Encoding.Default.GetBytes(licence_id.Trim());
		writer.Write(bytes, 0, licence_id.Length);
		
		string program_ver = KartOptions.Instance.ProgramVersion;
		writer.Write((Int16)program_ver.Length);
		bytes = Encoding.Default.GetBytes(program_ver.Trim());
		writer.Write(bytes, 0, program_ver.Length);
	}
	public override	void	ReadFrom(BinaryReader reader)
	{
		base.ReadFrom(reader);
		Response = reader.ReadInt32();
		if(Response == 0)
		{
			_SessionKey = reader.ReadInt64();
			_IpLenght = reader.ReadInt16();
			_IP = Encoding.Default.GetString(reader.ReadBytes(_IpLenght));
			_Port = reader.ReadInt32();
			_Ticket = reader.ReadInt64();
		}
	}
}

public class RLoginPacket : RushPacket
{
	public int Response;
	
	public RLoginPacket()
	{
	}	
	public override	void	WriteTo(BinaryWriter writer)
	{
		base.WriteTo(writer);
		writer.Write(RushServerInfo.serverInfo.GetLServerKey());
		writer.Write(userData.instance_.mWaitRoomData.RoomNumber);
		writer.Write(userData.instance_.mWaitRoomData.RoomTicket);
	}
	public override void ReadFrom(BinaryReader reader)
	{
		base.ReadFrom(reader);
		Response = reader.ReadInt32();
	}
}

public class RRoomCreatePacket : RushPacket
{
	public int Response;
	public short CharacterNo;
	public short KartNo;
	public short ListCount; // ListCount of Equiped items
	
	// equiped items
	public List<Int16>  WearType = new List<Int16>();
	public List<Int16>  Id = new List<Int16>();
	
	public byte Slot; // recv only
	
	public  RRoomCreatePacket()
	{
	}
	public override	void	WriteTo(BinaryWriter writer)
	{
		base.WriteTo(writer);
		writer.Write( userData.Instance.mWaitRoomData.RoomNumber );
		writer.Write( userData.Instance.mWaitRoomData.RoomTicket );
		writer.Write( CharacterNo );
		writer.Write( KartNo );
		writer.Write(ListCount);
		for(int i=0; i<ListCount; i++)
		{
			writer.Write(WearType[i]);
			writer.Write(Id[i]);
		}
	}
	public override	void	ReadFrom(BinaryReader reader)
	{
		base.ReadFrom(reader);
		Response = reader.ReadInt32();
		if(Response == 0)
		{
			Slot = reader.ReadByte();
		}
	}
}
public class TrackChangePacket : RushPacket
{
	public int Response;
	public Int16 Track;
	
	public TrackChangePacket()
	{
	}
	public TrackChangePacket(Int16 track)
	{
		Track = track;
	}
	public override	void	WriteTo(BinaryWriter writer)
	{
		base.WriteTo(writer);
		writer.Write(Track);
	}
	public override	void	ReadFrom(BinaryReader reader)
	{
		base.ReadFrom(reader);
		Response = reader.ReadInt32();
		if(Response == 0)
		{			
			Track = reader.ReadInt16();
		}
	}	
	public override string ToString()
	{
		return string.Format("<TrackChangePacket>");
	}
}
public class GameModeChangePacket : RushPacket
{
	public int Response;
	public byte GameMode;
	
	public GameModeChangePacket()
	{
	}
	public GameModeChangePacket(byte gamemode)
	{
		this.GameMode = gamemode;
	}
	public override	void	WriteTo(BinaryWriter writer)
	{
		base.WriteTo(writer);
		writer.Write(this.GameMode);
	}
	public override	void	ReadFrom(BinaryReader reader)
	{
		base.ReadFrom(reader);
		Response = reader.ReadInt32();
		if(Response == 0)
		{
			this.GameMode = reader.ReadByte();
		}
	}	
	public override string ToString()
	{
		return string.Format("<GameModeChangePacket>");
	}
}
public class RoomOutPacket : RushPacket
{
	public int Response;
	public Int64 RoomNumber;
	public RoomOutPacket()
	{
	}
	public RoomOutPacket(Int64 roomNumber)
	{
		RoomNumber = roomNumber;
	}
	public override	void	WriteTo(BinaryWriter writer)
	{
		base.WriteTo(writer);
		writer.Write(RoomNumber);
	}
	public override	void	ReadFrom(BinaryReader reader)
	{
		base.ReadFrom(reader);
		Response = reader.ReadInt32();
	}	
	public override string ToString()
	{
		return string.Format("<RoomOutPacket>");        
	}
}
public class GameStartPacket : RushPacket
{
	public int Response;
	public Int64 RoomNumber;
	public Int16 Track;
	public byte Mode;
	
	public GameStartPacket()
	{
	}
	public override	void	WriteTo(BinaryWriter writer)
	{
		base.WriteTo(writer);
	}
	public override	void	ReadFrom(BinaryReader reader)
	{
		base.ReadFrom(reader);
		Response = reader.ReadInt32();
		if(Response == 0)
		{
			RoomNumber = reader.ReadInt64();
			Track = reader.ReadInt16();
			Mode = reader.ReadByte();
		}
	}	
	public override string ToString()
	{
		return string.Format("<GameStartPacket>");
	}
}
public class RoomInPacket : RushPacket
{
	public int Response;
	Int16 IDLen;
	public byte GameMode;
	public Int16 Track;
	public Int16 UserCount;
	
	public Int64 RoomNumber;
	public Int64 RoomTicket;
	
	public Int16 myCharacter;
	public Int16 myKart;
	
	public Int16 ItemCount;
	public List<Int16>	ItemType;
	public List<Int16>	ItemID;
	
	public string ModeratorsID;
	public List<string> userID;
	public List<string> Name;
	public List<Int16> Character;
	public List<byte> Ready;
	public List<int> RushPoint;
	public List<int> Lucci;
	public List<Int16> Kart;
	public List<byte> Slot;
	public List<byte> MaxuserCount; // replaced by char info packet, but, remained for server compatibility.
	
	//유저의 아이템 보유정보 서버->클라 : 2013.02.05
	public List<Int16> UserItemCnt;		//유저들이 장착한 아이템 수
	public List<Int16>[] UserItemType;	//유저들이 장착한 아이템 종류
	public List<Int16>[] UserItemIndex;	//유저들이 장착한 아이템 정보
	
	public RoomInPacket()
	{
	}	
	
	public RoomInPacket(Int64 roomNumber, Int64 roomTicket, Int16 chracter, Int16 kart)
	{
		RoomNumber = roomNumber;
		RoomTicket = roomTicket;
		
		myCharacter = chracter;
		myKart = kart;
	}
	public override	void	WriteTo(BinaryWriter writer)
	{
		base.WriteTo(writer);
		writer.Write(RoomNumber);		
		writer.Write(RoomTicket);
		writer.Write(myCharacter);
		writer.Write(myKart);
		writer.Write(ItemCount);
		for(int i=0; i<ItemCount; i++)
		{
			writer.Write(ItemType[i]);
			writer.Write(ItemID[i]);
		}
	}
	
	public override	void	ReadFrom(BinaryReader reader)
	{
		base.ReadFrom(reader);
		Response = reader.ReadInt32();
		if(Response == 0)
		{
			Track = reader.ReadInt16();
			GameMode = reader.ReadByte();
			IDLen = reader.ReadInt16();
			ModeratorsID = System.Text.Encoding.Default.GetString(reader.ReadBytes(IDLen));
			this.UserCount = reader.ReadInt16();
			userID = new List<string>();
			Name = new List<string>();
			Character = new List<Int16>();
			Ready = new List<byte>();
			RushPoint = new List<int>();
			Lucci = new List<int>();
			Kart = new List<Int16>();
			Slot = new List<byte>();
			MaxuserCount = new List<byte>();
			UserItemCnt = new List<Int16>(); //유저들이 장착한 아이템 수
			UserItemType = new List<Int16>[KartManager.MAX_MULTIKART]; //유저들이 장착한 아이템 종류
			UserItemIndex = new List<Int16>[KartManager.MAX_MULTIKART]; //유저들이 장착한 아이템 정보
			for(int i=0; i<this.UserCount; i++)
			{
				Int16 NameLen = reader.ReadInt16();
				userID.Add(System.Text.Encoding.Default.GetString(reader.ReadBytes(NameLen)));
				Int16 NickLen = reader.ReadInt16();
				Name.Add(System.Text.Encoding.UTF8.GetString(reader.ReadBytes(NickLen)));
				Character.Add(reader.ReadInt16());
				Ready.Add(reader.ReadByte());
				RushPoint.Add(reader.ReadInt32());
				Kart.Add(reader.ReadInt16());
				Slot.Add(reader.ReadByte());    // replaced by RoomInResponse2Packet
				UserItemCnt.Add(reader.ReadInt16());
				bool keepItems = i < UserItemType.Length && i < UserItemIndex.Length;
				if(keepItems && this.UserItemCnt[i] > 0)
				{
					UserItemType[i] = new List<Int16>();
					UserItemIndex[i] = new List<Int16>();
				}
				for(int j=0; j<this.UserItemCnt[i]; j++)
				{
					Int16 itemType = reader.ReadInt16();
					Int16 itemIndex = reader.ReadInt16();
					if(keepItems)
					{
						UserItemType[i].Add(itemType);
						UserItemIndex[i].Add(itemIndex);
					}
				}
				Lucci.Add(reader.ReadInt32());
				MaxuserCount.Add(0);   // replaced by RoomInResponse2Packet
			}
		}
	}	
	public override string ToString()
	{
		return string.Format("<RoomInPacket>");
	}
}
public class RoomInResponse2Packet : RushPacket // added to get char info packet
{
	public string userID;
	public string Name;
	public Int16 Character;
	public byte Ready;
	public int RushPoint;
	public int Lucci;
	public Int16 Kart;
	public byte Slot;
	public byte MaxuserCount;
	public Int16 UserItemCnt;
	public Int16[] UserItemType = {-1, -1, -1, -1};
	public Int16[] UserItemIndex = {-1, -1, -1, -1};
	
	public RoomInResponse2Packet()
	{
	}
	public override	void	WriteTo(BinaryWriter writer)
	{
		base.WriteTo(writer);
	}	
	public override	void	ReadFrom(BinaryReader reader)
	{
		base.ReadFrom(reader);
		Int16 NameLen = reader.ReadInt16();
		userID = System.Text.Encoding.Default.GetString(reader.ReadBytes(NameLen));
		Int16 NickLen = reader.ReadInt16();
		Name = System.Text.Encoding.UTF8.GetString(reader.ReadBytes(NickLen));
		Character = reader.ReadInt16();
		Ready = reader.ReadByte();
		RushPoint = reader.ReadInt32();
		Kart = reader.ReadInt16();
		Slot = reader.ReadByte();
		UserItemCnt = reader.ReadInt16();
		for(int j=0; j<this.UserItemCnt; j++)
		{
			Int16 itemType = reader.ReadInt16();
			Int16 itemIndex = reader.ReadInt16();
			if(j < UserItemType.Length && j < UserItemIndex.Length)
			{
				UserItemType[j] = itemType;
				UserItemIndex[j] = itemIndex;
			}
		}
		Lucci = reader.ReadInt32();
		MaxuserCount = 0;
	}	
	public override string ToString()
	{
		return string.Format("<RoomInResponse2Packet>");
	}
}
public class ReadyChangePacket : RushPacket
{
	public int Response;
	public byte Ready;
	public Int16 IdLength;
	public string userID;
	
	public ReadyChangePacket()
	{
	}
	public override	void	WriteTo(BinaryWriter writer)
	{
		base.WriteTo(writer);
		Ready = (byte)1;
		writer.Write(Ready);
	}
	public override	void	ReadFrom(BinaryReader reader)
	{
		base.ReadFrom(reader);
		Response = reader.ReadInt32();
		if(Response == 0)
		{
			Ready = reader.ReadByte();
			IdLength = reader.ReadInt16();
			userID = System.Text.Encoding.Default.GetString(reader.ReadBytes(IdLength));
		}
	}	
	public override string ToString()
	{
		return string.Format("<ReadyChangePacket>");
	}
}

public class RushHostWarningPacket : RushPacket
{
	private Int64 RoomNo;
	private short EmoNo;
	
	public int Response;
	public short IdLength;
	public string UserId;
	public short EmoType;
	public byte WarnCnt;
	
	public RushHostWarningPacket()
	{
	}
	public RushHostWarningPacket(Int64 roomno, short emono)
	{
		RoomNo = roomno;
		EmoNo = emono;
	}
	public override	void	WriteTo(BinaryWriter writer)
	{
		base.WriteTo(writer);
		writer.Write(RoomNo);
		writer.Write(EmoNo);
	}
	public override	void	ReadFrom(BinaryReader reader)
	{
		base.ReadFrom(reader);
		Response = reader.ReadInt32();
		if(Response == 0)
		{
			IdLength = reader.ReadInt16();
			UserId = System.Text.Encoding.Default.GetString(reader.ReadBytes(IdLength));
			EmoType = reader.ReadInt16();
			WarnCnt = reader.ReadByte();
		}
	}	
	public override string ToString()
	{
		return string.Format("<RushHostWarningPacket>");        
	}
}
