/*
 * Client-side request and reply messages for a kart-racing game server, each a subclass of
 * RushPacket. Outgoing data goes through WriteTo, which lets the base class write its part first
 * and then appends this message's fields in a fixed order with BinaryWriter. Replies come back
 * through ReadFrom, which also defers to the base before reading the body. Most replies start with
 * an Int32 status and read the rest only when it is 0; strings and images travel as an Int16
 * length followed by that many bytes. Some readers push results straight into the shared
 * KartOptions.Instance, and because nothing on the wire is tagged, every read must match the
 * server's layout byte for byte.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using UnityEngine;
using System.Text;

/// <summary>
/// Looks up one user's profile by id and, on success, parses the whole profile into sinfo.
/// </summary>
public class GetStrangerInfoPacket : RushPacket
{
    /// <summary>
    /// Id of the user being looked up, and the only body field WriteTo sends.
    /// </summary>
    public int strangerId;

    /// <summary>
    /// Filled only when result is 0; on any other status it keeps the default struct, whose FaceImg
    /// is null.
    /// </summary>
    public SStrangerInfo sinfo;
    /// <summary>
    /// Status Int32, read first from the reply; 0 is the only value that leads to a profile parse.
    /// </summary>
    public int result;

     public GetStrangerInfoPacket()
    {
    }

    /// <summary>
    /// Static, so one flag is shared by every instance. WriteTo only ever sets it to true and this
    /// class never clears it, so whatever polls it has to reset it.
    /// </summary>
    public static bool iswaiting = false;
    public GetStrangerInfoPacket(int strangerid)
    {
        strangerId = strangerid;

    }

    public override void WriteTo(BinaryWriter writer)
    {
        // The base part goes first so the 4-byte id follows the common prefix.
        base.WriteTo(writer);
        writer.Write(strangerId);
        // Set after the id is written, marking that a reply is now pending.
        iswaiting = true;
    }

    public override void ReadFrom(BinaryReader reader)
    {
        base.ReadFrom(reader);
        // Read before anything else; any non-zero value skips the profile parse entirely.
        result = reader.ReadInt32();

        if (result == 0)
        {
            sinfo = SStrangerInfo.readSStrangerInfo(reader);
        }
    }

    /// <summary>
    /// Profile record parsed member by member in readSStrangerInfo; the wire order comes from that
    /// method, not from the layout attribute, since each value is read explicitly.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct SStrangerInfo
    {
        public int UserID { get; set; }
        public int character { get; set; }
        public int kart { get; set; }
        public int itemHead { get; set; }
        public int itemFace { get; set; }
        public int itemHand { get; set; }
        public int itemKart { get; set; }
        public int point { get; set; }
        /// <summary>
        /// Raw image bytes whose length arrives as an Int16 prefix; a zero prefix yields an empty
        /// array.
        /// </summary>
        public byte[] FaceImg;
        public int rp { get; set; }

        /// <summary>
        /// Reads eight Int32 values, then the image as an Int16 length plus bytes, then rp. A
        /// 100-byte image makes the record 32 + 2 + 100 + 4 = 138 bytes. Swapping any two reads
        /// shifts every later value.
        /// </summary>
        public static SStrangerInfo readSStrangerInfo(BinaryReader reader)
        {
            SStrangerInfo sinfo = new SStrangerInfo();
            
            sinfo.UserID = reader.ReadInt32();
            sinfo.character = reader.ReadInt32();
            sinfo.kart = reader.ReadInt32();
            sinfo.itemHead = reader.ReadInt32();
            sinfo.itemFace = reader.ReadInt32();
            sinfo.itemHand = reader.ReadInt32();
            sinfo.itemKart = reader.ReadInt32();
            sinfo.point = reader.ReadInt32();
            // The Int16 prefix limits the image to 32767 bytes; a negative value makes ReadBytes
            // throw, and a stream that ends early returns fewer bytes than asked.
            Int16 imgSize = reader.ReadInt16();
            sinfo.FaceImg = reader.ReadBytes(imgSize);
            // rp sits after the variable-length image, so it can only be found once the image
            // length is known.
            sinfo.rp = reader.ReadInt32();

            return sinfo;
        }
    }
}
//유저 사진 정보(친구 추가 했을 때 보내는 패킷: 서버로부터 가져옴/사진 변경 했을 때 보내는 패킷 ChangeFaceImagePacket.cs)
public class AddFriendInfoPacket : RushPacket
{
    /// <summary>
    /// Photo id sent with the request and overwritten by the first value of the reply.
    /// </summary>
    public long photoid;

    public AddFriendInfoPacket()
    {
    }

    public AddFriendInfoPacket(long _photoid)
    {
        photoid = _photoid;
    }

    public byte[] FaceImg { get; set; } //친구 사진(이미지 데이터)

    /// <summary>
    /// The body is just the 8-byte photoid after the base part.
    /// </summary>
    public override void WriteTo(BinaryWriter writer)
    {
        base.WriteTo(writer);
        writer.Write(photoid);
    }

    /// <summary>
    /// Reply layout: Int64 photoid, Int16 image length, then that many image bytes into FaceImg.
    /// </summary>
    public override void ReadFrom(BinaryReader reader)
    {
        base.ReadFrom(reader);

        photoid = reader.ReadInt64();
        Int16 imgSize = reader.ReadInt16();
        FaceImg = reader.ReadBytes(imgSize);

    }

    public override string ToString()
    {
        return string.Format("<AddFriendInfoPacket>");
    }
}

/// <summary>
/// Requests the award table for an id and replaces the shared award list in KartOptions with the
/// entries the server returns.
/// </summary>
public class AwardPacket : RushPacket
{
    /// <summary>
    /// Request key, written as a 4-byte Int32.
    /// </summary>
    public int id;
    
    /// <summary>
    /// Entry count, read from an Int16 on the wire even though the field is an int.
    /// </summary>
    public int awardCount;

    public AwardPacket()
    {
    }

    public AwardPacket(int ID)
    {
        id = ID;
    }

    public override void WriteTo(BinaryWriter writer)
    {
        base.WriteTo(writer);
        writer.Write(id);
    }

    public override void ReadFrom(BinaryReader reader)
    {
        base.ReadFrom(reader);
        awardCount = reader.ReadInt16();

        // Cleared before the loop so the shared list holds exactly this reply's entries instead of
        // growing on every read; a count of 0 leaves it empty.
        KartOptions.Instance.awardInfos.Clear();

        for (int i = 0; i < awardCount; ++i)
        {
            // Each entry is 13 bytes: start Int32, end Int32, type byte, count Int32. A count of 3
            // therefore consumes 39 bytes after the Int16 count.
            award awards = new award();
            awards.start = reader.ReadInt32();
            awards.end = reader.ReadInt32();
            awards.type = reader.ReadByte();
            awards.count = reader.ReadInt32();

            KartOptions.Instance.awardInfos.Add(awards);
        }
    }

    public override string ToString()
    {
        return string.Format("<AwardPacket>");
    }

    /// <summary>
    /// A value type, so Add stores a copy and later changes to the local awards variable do not
    /// reach the list.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct award
    {
        public int start { get; set; }
        public int end { get; set; }
        public byte type { get; set; }
        public int count { get; set; }
    }
}

//회원찾기 검색
public class ChallengRanking : RushPacket
{
    /// <summary>
    /// Search text; must not be null, since WriteTo passes it straight to Encoding.UTF8.GetBytes,
    /// which throws on null.
    /// </summary>
    public string FindName;

    /// <summary>
    /// Created with the object and only appended to by ReadFrom, so reading twice into the same
    /// instance keeps earlier results.
    /// </summary>
    public List<findFriendInfo> FindFriendInfo = new List<findFriendInfo>();

    public ChallengRanking()
    {
    }

    public ChallengRanking(string _findName)
    {
        FindName = _findName;
    }

    public override void WriteTo(BinaryWriter writer)
    {
        base.WriteTo(writer);
        // The prefix is the UTF-8 byte count, not the character count: a two-character Hangul name
        // encodes to 6 bytes, so 6 is written before them. As an Int16 it holds at most 32767.
        byte[] buffer = Encoding.UTF8.GetBytes(FindName);
        writer.Write((Int16)buffer.Length);
        writer.Write(buffer, 0, buffer.Length);
    }

    public override void ReadFrom(BinaryReader reader)
    {
        base.ReadFrom(reader);
        // Result count, followed by that many variable-length entries; 0 or a negative value adds
        // nothing.
        Int16 findListLenght = reader.ReadInt16();

        for (int i = 0; i < findListLenght; ++i)
        {
            findFriendInfo findInfo = new findFriendInfo();
            // Entry layout: Int32 id, Int16 length plus UTF-8 name, Int16 length plus photo bytes.
            // Both parts vary in size, so entries can only be read strictly in sequence.
            findInfo.UserId = reader.ReadInt32();
            Int16 nameSize = reader.ReadInt16();
            findInfo.UserName = Encoding.UTF8.GetString(reader.ReadBytes(nameSize));
            Int16 imgSize = reader.ReadInt16();
            findInfo.UserPhoto = reader.ReadBytes(imgSize);

            FindFriendInfo.Add(findInfo);
        }
    }

    public override string ToString()
    {
        return string.Format("<FindFriendPacket>");
    }
    /// <summary>
    /// One search hit as filled by ReadFrom; UserPhoto stays as raw bytes.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct findFriendInfo
    {
        public int UserId { get; set; }
        public string UserName { get; set; }
        public byte[] UserPhoto { get; set; }
    }
}

//친구 추가
public class AddFriendPacket : RushPacket
{
    /// <summary>
    /// Friend's id; sent in the request and then overwritten by the id in the reply.
    /// </summary>
    public int userId;
    public string userName;
	public long photoid;
    public byte[] photoImg;
    /// <summary>
    /// Read first, but every later field is parsed whatever its value.
    /// </summary>
    public int isSuccess;

     //유저 정보 
    public int point;
    public int character;
    public int kart;
    public int itemHead;
    public int itemFace;
    public int itemHand;
    public int itemKart;
    public int rp;

    public AddFriendPacket()
    {
    }

    public AddFriendPacket(int _userId)
    {
        userId = _userId; // 친구 번호
    }

    public override void WriteTo(BinaryWriter writer)
    {
        base.WriteTo(writer);
        writer.Write(userId); //친구 번호 요청 보냄
    }

    /// <summary>
    /// Reply order: Int32 status, Int32 id, Int16-prefixed UTF-8 name, Int64 photoid,
    /// Int16-prefixed photo, six Int32 values from character to itemKart, then point and rp. point
    /// is read after the equipment ids even though it is declared before them.
    /// </summary>
    public override void ReadFrom(BinaryReader reader)
    {
        base.ReadFrom(reader);
        isSuccess = reader.ReadInt32();

        userId = reader.ReadInt32();
        Int16 nameSize = reader.ReadInt16();
        userName = Encoding.UTF8.GetString(reader.ReadBytes(nameSize));
		// A fixed 8-byte value between the name and the next length prefix, so it must be read
		// exactly here.
		photoid = reader.ReadInt64();
        Int16 imgSize = reader.ReadInt16();
        photoImg = reader.ReadBytes(imgSize);

        character = reader.ReadInt32();
        kart = reader.ReadInt32();
        itemHead = reader.ReadInt32();
        itemFace = reader.ReadInt32();
        itemHand = reader.ReadInt32();
        itemKart = reader.ReadInt32();
        point = reader.ReadInt32();
        rp = reader.ReadInt32();
    }

    public override string ToString()
    {
        return string.Format("<AddFriendPacket>");
    }
}

//친구 삭제
public class DeleteFriendPacket : RushPacket
{
    public int userId;
    public int isSuccess;

    public DeleteFriendPacket()
    {
    }

    public DeleteFriendPacket(int _userId)
    {
        userId = _userId;
    }

    public override void WriteTo(BinaryWriter writer)
    {
        base.WriteTo(writer);
        writer.Write(userId);
    }

    /// <summary>
    /// The reply carries the status first, then the id it applied to, 4 bytes each.
    /// </summary>
    public override void ReadFrom(BinaryReader reader)
    {
        base.ReadFrom(reader);
        isSuccess = reader.ReadInt32();
        userId = reader.ReadInt32();
    }

    public override string ToString()
    {
        return string.Format("<DeleteFriendPacket>");
    }
}

//친구 첫 가입 정보 , 최대 리스트 수, 1일 최대 참여 횟수(현재 무제한이면? -1)
public class AddFriendLimitPacket : RushPacket
{
    public int Result;
    public int Silver;
    public short LimitCount;
    public byte addfriendlimits;

    public AddFriendLimitPacket()
    {
    }

    /// <summary>
    /// The request has no body beyond the base part.
    /// </summary>
    public override void WriteTo(BinaryWriter writer)
    {
        base.WriteTo(writer);
    }

    /// <summary>
    /// The reply is a fixed 11 bytes: Int32 Result, Int32 Silver, Int16 LimitCount, and one byte
    /// for addfriendlimits.
    /// </summary>
    public override void ReadFrom(BinaryReader reader)
    {
        base.ReadFrom(reader);

        Result = reader.ReadInt32();
        Silver = reader.ReadInt32();
        LimitCount = reader.ReadInt16();
        addfriendlimits = reader.ReadByte();
    }

    public override string ToString()
    {
        return string.Format("<AddFriendLimitPacket>");
    }
}

/// <summary>
/// Sends power to another user; type, to_userid and power must be set before writing, as no
/// constructor fills them.
/// </summary>
public class GiftFriendPowerPacket : RushPacket
{
    public int m_result;
    public byte type;
    public int to_userid;
    public byte power;

    public GiftFriendPowerPacket()
    {
    }

    /// <summary>
    /// Body is 6 bytes: type byte, recipient Int32, power byte, in that order.
    /// </summary>
    public override void WriteTo(BinaryWriter writer)
    {
        base.WriteTo(writer);
        writer.Write(type);
        writer.Write(to_userid);
        writer.Write(power);
    }

    /// <summary>
    /// Only the status Int32 comes back.
    /// </summary>
    public override void ReadFrom(BinaryReader reader)
    {
        base.ReadFrom(reader);
        m_result = reader.ReadInt32();
    }

    public override string ToString()
    {
        return string.Format("<AddFriendLimitPacket>");
    }
}

/// <summary>
/// Claims power attached to a message, identified by its index.
/// </summary>
public class ReceivePowerPacket : RushPacket
{
    public int m_result;
    public long messageidx;
    public int from_userid;
    public byte power;

    public ReceivePowerPacket()
    {
    }

    public ReceivePowerPacket(long _messageIdx)
    {
        messageidx = _messageIdx;
    }

    /// <summary>
    /// Sends only the 8-byte message index.
    /// </summary>
    public override void WriteTo(BinaryWriter writer)
    {
        base.WriteTo(writer);
        writer.Write(messageidx);
    }

    /// <summary>
    /// The reply echoes the index after the status, then the sender id, then the power as a single
    /// byte, so 0 to 255.
    /// </summary>
    public override void ReadFrom(BinaryReader reader)
    {
        base.ReadFrom(reader);
        m_result = reader.ReadInt32();
        messageidx = reader.ReadInt64();
        from_userid = reader.ReadInt32();
        power = reader.ReadByte();
    }

    public override string ToString()
    {
        return string.Format("<ReceivePowerPacket>");
    }
}

public class BuyPowerPacket : RushPacket
{
    public int m_result;
    public byte current_power;
    public int buypowers;
    public int silver;

    public BuyPowerPacket()
    {
    }

    public override void WriteTo(BinaryWriter writer)
    {
        base.WriteTo(writer);
    }

    /// <summary>
    /// Reply: status Int32, the power as one byte, then buypowers and silver as Int32; all four are
    /// read whatever the status.
    /// </summary>
    public override void ReadFrom(BinaryReader reader)
    {
        base.ReadFrom(reader);
        m_result = reader.ReadInt32();
        current_power = reader.ReadByte();
        buypowers = reader.ReadInt32();
        silver = reader.ReadInt32();
    }

    public override string ToString()
    {
        return string.Format("<BuyPowerPacket>");
    }
}

/// <summary>
/// Fetches suggested friends; the request has nothing beyond the base part.
/// </summary>
public class ReComFriendPacket : RushPacket
{
    public List<FindFriendPacket.findFriendInfo> RecomFriendInfo = new List<FindFriendPacket.findFriendInfo>();

    public ReComFriendPacket()
    {
    }

    /// <summary>
    /// The given list is stored by reference, so ReadFrom appends into the caller's own list.
    /// </summary>
    public ReComFriendPacket(List<FindFriendPacket.findFriendInfo> friendInfo)
    {
        RecomFriendInfo = friendInfo;
    }

    public override void WriteTo(BinaryWriter writer)
    {
        base.WriteTo(writer);
    }

    public override void ReadFrom(BinaryReader reader)
    {
        base.ReadFrom(reader);
        // Same per-entry layout as the search reply: Int32 id, Int16-prefixed UTF-8 name,
        // Int16-prefixed photo bytes.
        Int16 recomFriendLength = reader.ReadInt16();

        for (int i = 0; i < recomFriendLength; ++i)
        {
            FindFriendPacket.findFriendInfo friendInfo = new FindFriendPacket.findFriendInfo();
            friendInfo.UserId = reader.ReadInt32();
            Int16 nameSize = reader.ReadInt16();
            friendInfo.UserName = Encoding.UTF8.GetString(reader.ReadBytes(nameSize));
            Int16 imgSize = reader.ReadInt16();
            friendInfo.UserPhoto = reader.ReadBytes(imgSize);

            RecomFriendInfo.Add(friendInfo);
        }
    }

    public override string ToString()
    {
        return string.Format("<ReComFriendPacket>");
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct recomFriendInfo
    {
        public int UserId { get; set; }
        public string UserName { get; set; }
        public byte[] UserPhoto { get; set; }
    }
}

/// <summary>
/// Sends a notice text and reads back a type byte together with a text.
/// </summary>
public class NoticeSavePacket : RushPacket
{
    public string Content;
    public byte cType;
    public NoticeSavePacket()
    {
    }

    public NoticeSavePacket(string content)
    {
        Content = content;
    }

    public override void WriteTo(BinaryWriter writer)
    {
        base.WriteTo(writer);
        // Content is written through the base class's WriteString rather than with an inline
        // length prefix.
        WriteString(writer, Content);
    }

    public override void ReadFrom(BinaryReader reader)
    {
        base.ReadFrom(reader);
        // Reply layout: one cType byte, then an Int16 byte length and the UTF-8 text, which
        // replaces Content.
        cType = reader.ReadByte();
        Int16 nameSize = reader.ReadInt16();
        Content = Encoding.UTF8.GetString(reader.ReadBytes(nameSize));
    }

    public override string ToString()
    {
        return string.Format("<NoticeSavePacket>");
    }
}

/// <summary>
/// Requests the red and blue win counts with an empty body.
/// </summary>
public class RushVsCampPacket : RushPacket
{
    public int Response;
    public Int16 nType;
    public int nRedWin;
    public int nBlueWin;
    public string ResTime;

    public RushVsCampPacket()
    {
    }

    public override void WriteTo(BinaryWriter writer)
    {
        base.WriteTo(writer);
    }

    public override void ReadFrom(BinaryReader reader)
    {
        base.ReadFrom(reader);
        this.Response = reader.ReadInt32();
        // Everything after the status is read only on 0; otherwise the remaining fields keep
        // whatever they held before.
        if (this.Response == 0)
        {
            nType = reader.ReadInt16();
            nRedWin = reader.ReadInt32();
            nBlueWin = reader.ReadInt32();

            // ResTime arrives as text, an Int16 byte length then UTF-8, and is kept as a string
            // without parsing.
            Int16 TimeLength = reader.ReadInt16();
            ResTime = Encoding.UTF8.GetString(reader.ReadBytes(TimeLength));
        }
    }

    public override string ToString()
    {
        return string.Format("<RushVsCampPacket>");
    }
}

/// <summary>
/// Rooms are held as parallel lists: index i in every list, Friend and FriendCnt included,
/// describes the same room.
/// </summary>
public class RoomListPacket : RushPacket
{
    public int Response;
    public byte RoomType;
    public Int16 RoomListCount;
    public List<Int64> RoomNumber;
    public List<String> Name;
    public List<int> RushPoint;
    public List<Int16> TrackNumber;
    public List<byte> GameMode;
    public List<byte> UserCount;
    public List<byte> MaxuserCount;
    public List<Int32> UserWin;
    public List<Int32> UserLose;
    /// <summary>
    /// Per-player record inside a room; a struct, so ReadFrom fills each one in place through its
    /// array index.
    /// </summary>
    public struct User{
        public Int32 CID;       // 사용자 아이디
        public String Name;     // 사용자 이름
        public Int32 RP;        // 사용자 RP
	    public Int32 Lucci;     // 사용자 Lucci
        public Int32 Win;       // 사용자 승
        public Int32 Lose;      // 사용자 패
        public byte IsFriend;
    };
    /// <summary>
    /// One array per room, never skipped, so Friend[i] always lines up with room i.
    /// </summary>
    public List<User[]> Friend;
    public List<Int16> FriendCnt;
    public int MyWin;
    public int MyLose;

    public RoomListPacket()
    {
    }

    /// <summary>
    /// Stores the byte as RoomType, the only request body field.
    /// </summary>
    public RoomListPacket(byte Friend)
    {
        RoomType = Friend;
    }

    public override void WriteTo(BinaryWriter writer)
    {
        base.WriteTo(writer);
        writer.Write(RoomType);                     //친구 방 여부
    }

    public override void ReadFrom(BinaryReader reader)
    {
        base.ReadFrom(reader);
        this.Response = reader.ReadInt32();
        if (this.Response == 0)
        {
            // Room count; each successful read rebuilds every list from scratch, so earlier
            // results are dropped.
            RoomListCount = reader.ReadInt16();     //전체 방 수
            RoomNumber = new List<Int64>();         //방 번호
            this.Name = new List<String>();         //방 이름
            this.RushPoint = new List<int>();       //방 RP
            this.TrackNumber = new List<Int16>();   //방 트랙
            this.GameMode = new List<byte>();       //방 모드
            this.UserCount = new List<byte>();      //방 유저수
            this.MaxuserCount = new List<byte>();   //방 최대 유저수
            this.UserWin = new List<Int32>();       //방 대표유저 승리 수
            this.UserLose = new List<Int32>();      //방 대표유저 실패 수
            this.FriendCnt = new List<Int16>();     //방 내 친구수
            this.Friend = new List<User[]>();      //방 내 친구목록
            for (int i = 0; i < RoomListCount; ++i)
            {
                RoomNumber.Add(reader.ReadInt64());
                Int16 nameSize = reader.ReadInt16();
                this.Name.Add(Encoding.UTF8.GetString(reader.ReadBytes(nameSize)).ToString());
                this.RushPoint.Add(reader.ReadInt32());
                this.TrackNumber.Add(reader.ReadInt16());
                this.GameMode.Add(reader.ReadByte());
                this.UserCount.Add(reader.ReadByte());
                this.MaxuserCount.Add(reader.ReadByte());
                this.UserWin.Add(reader.ReadInt32());
                this.UserLose.Add(reader.ReadInt32());
                this.FriendCnt.Add(reader.ReadInt16());
                // A room with friends gets an array of that size filled in place; a room with none
                // still gets an empty array so Friend[i] stays aligned with the other lists.
                if (FriendCnt[i] > 0)
                {
                    Friend.Add(new User[FriendCnt[i]]);
                    for (int j = 0; j < FriendCnt[i]; j++)
                    {
                        // Friend[i][j] is an array element, so assigning its fields changes the
                        // stored struct directly; a local copy would leave the array unchanged.
                        Friend[i][j].CID = reader.ReadInt32();
                        // Each friend: Int32 CID, Int16-prefixed UTF-8 name, then RP, Lucci, Win
                        // and Lose as Int32, and one IsFriend byte.
                        Int16 fNameSize = reader.ReadInt16();
                        Friend[i][j].Name = Encoding.UTF8.GetString(reader.ReadBytes(fNameSize));
                        Friend[i][j].RP = reader.ReadInt32();
                        Friend[i][j].Lucci = reader.ReadInt32();
                        Friend[i][j].Win = reader.ReadInt32();
                        Friend[i][j].Lose = reader.ReadInt32();
                        Friend[i][j].IsFriend = reader.ReadByte();
                    }
				}
                else
                {
                    Friend.Add(new User[0]);
                }
			}
            // The player's own win and loss counts follow the last room, so they are reached only
            // after every room block has been consumed.
            MyWin = reader.ReadInt32();
            MyLose = reader.ReadInt32();
        }
    }

    public override string ToString()
    {
        return string.Format("<RoomListPacket>");
    }
}

/// <summary>
/// Creates a room for a track and mode; on success it gets a room number, a relay server address
/// and a room ticket.
/// </summary>
public class RoomCreatePacket : RushPacket
{
    public int Response;
    public Int16 Track; // Rush Time Track 번호
    public byte GameMode; // Game Mode Number
    public int RelayServerPort;
    public Int64 RoomNumber;
    public Int64 RoomTicket;
    public string RelayServerIP;

    public RoomCreatePacket()
    {
    }

    public RoomCreatePacket(Int16 track, byte gameMode)
    {
        Track = track;
        GameMode = gameMode;
    }

    public override void WriteTo(BinaryWriter writer)
    {
        base.WriteTo(writer);
        // Body is 3 bytes: the Int16 track, then the mode byte.
        writer.Write(Track);
        writer.Write(GameMode);
    }

    public override void ReadFrom(BinaryReader reader)
    {
        base.ReadFrom(reader);
        this.Response = reader.ReadInt32();
        // On success the reply holds the room number, the relay address as Int16-prefixed UTF-8
        // text, the port as Int32 and an Int64 ticket; on failure those fields stay unset.
        if (this.Response == 0)
        {
            RoomNumber = reader.ReadInt64();
            Int16 nameSize = reader.ReadInt16();
            RelayServerIP = Encoding.UTF8.GetString(reader.ReadBytes(nameSize)).ToString();
            RelayServerPort = reader.ReadInt32();
            RoomTicket = reader.ReadInt64();
        }
    }
}

//타이틀 화면에서 설정된 시간(5초)동안 서버로 보내짐. 서버에서 해당 패킷을 보고 앱이 구동중임을 알기에 현재 서버 시간이 리턴됨 (시간 동기화)
public class RushHeartBeatPacket : RushPacket
{
    /// <summary>
    /// Tick value that is both sent and overwritten by the reply.
    /// </summary>
    public Int64 TimeTick;
    public int nHeartTime;

    public RushHeartBeatPacket()
    {

    }
    //Timetick 값 주고받음 (10d)
    public override void WriteTo(BinaryWriter writer)
    {
        base.WriteTo(writer);

        // Sends 12 bytes: nHeartTime as Int32 first, then the Int64 tick.
        writer.Write(nHeartTime);

        writer.Write(TimeTick);
    }

    public override void ReadFrom(BinaryReader reader)
    {
        base.ReadFrom(reader);

        // Only the tick comes back; nHeartTime keeps its value.
        TimeTick = reader.ReadInt64();
    }

    public override string ToString()
    {
        return string.Format("<RushHeartBeatPacket>");
    }
}

//트랙별 기록 조회 Packet
public class GetRecordPacket : RushPacket
{
    public int Response;
    public string UserID;
    public Int16 TrackCount;
    public List<Int16> Track;
    public List<byte> GameMode;
    public List<Int32> Record;

    public GetRecordPacket()
    {

    }

    public override void WriteTo(BinaryWriter writer)
    {
        base.WriteTo(writer);
    }

    /// <summary>
    /// Reply lists are parallel: Track[i], GameMode[i] and Record[i] form one record of 7 bytes
    /// (Int16, byte, Int32), so three records take 21 bytes after the count.
    /// </summary>
    public override void ReadFrom(BinaryReader reader)
    {
        base.ReadFrom(reader);
        this.Response = reader.ReadInt32();
        if (this.Response == 0)
        {
            // New lists are made on every successful read, so earlier results are dropped.
            Track = new List<Int16>();
            this.GameMode = new List<byte>();
            this.Record = new List<Int32>();
            TrackCount = reader.ReadInt16();
            for (int i = 0; i < this.TrackCount; ++i)
            {
                Track.Add(reader.ReadInt16());
                this.GameMode.Add(reader.ReadByte());
                this.Record.Add(reader.ReadInt32());
            }
        }
    }
}

//Single play 보상 요청 packet
public class SingleCompensationPacket: RushPacket
{
    public int Response;
    public Int16 Track; // 보상 Track 번호 
    public byte GameMode; // 보상 Game Mode Number
    public byte Level; //보상 Level
    public byte Ranking; //보상 Ranking
    public Int16 Kart; //자신이 선택한 Kart
    public Int16 Character; //자신이 선택한 Character
    public Int32 Record; //보상의 기록
    public Int16 ItemCount; //아이템 개수
    public List<Int16> ItemType; //타입 
    public List<Int16> ItemID; //아이템 ID
    public Int32 RushPoint; //Rush Point
    public Int32 Lucci; //Lucci

    public SingleCompensationPacket()
    {

    }
    //Compensation item
    public override void WriteTo(BinaryWriter writer)
    {
        // Wire order is Track, GameMode, Level, Ranking, Character, Kart, Record, ItemCount, then
        // ItemCount pairs of ItemType and ItemID. Character goes before Kart, unlike the field
        // order. With 2 items the body is 15 + 2 × 4 = 23 bytes.
        base.WriteTo(writer);
        writer.Write(Track);
        writer.Write(GameMode);
        writer.Write(Level);
        writer.Write(Ranking);
        writer.Write(Character);
        writer.Write(Kart);
        writer.Write(Record);
        writer.Write(ItemCount);
        // ItemCount drives the loop, so ItemType and ItemID must hold at least that many entries
        // or indexing throws; with ItemCount 0 they are never touched.
        for (int i = 0; i < this.ItemCount; ++i)
        {
            writer.Write(ItemType[i]);
            writer.Write(ItemID[i]);
        }

    }

    public override void ReadFrom(BinaryReader reader)
    {
        base.ReadFrom(reader);
       this.Response = reader.ReadInt32();
       if (this.Response == 0)
       {
           this.RushPoint = reader.ReadInt32();
           this.Lucci = reader.ReadInt32();
           // The power byte goes straight into the shared KartOptions.Instance.current_power
           // rather than into a field of this packet.
           KartOptions.Instance.current_power = reader.ReadByte();
       }
    }

    public override string ToString()
    {
        return string.Format("<SingleCompensationPacket>");
    }
}

//유저 아이템 요청
public class GarageItemPacket : RushPacket
{
    public int Response;
    public Int32 myItemCount;
    public List<Int32> PurchasedID;
    public List<Int32> ProductID;
    public List<Int16> ItemType;
    public List<Int16> ItemID;
    public List<byte> ItemUseType;
    public List<int> remainCount;

    public GarageItemPacket()
    {       
    }

    public override void WriteTo(BinaryWriter writer)
    {
        base.WriteTo(writer);
    }

    public override void ReadFrom(BinaryReader reader)
    {
        base.ReadFrom(reader);
        this.Response = reader.ReadInt32();
        if (this.Response == 0)
        {
            // The count is an Int32 here. Each item then takes 17 bytes: PurchasedID Int32,
            // ProductID Int32, ItemType Int16, ItemID Int16, ItemUseType byte, remainCount Int32,
            // so 3 items consume 51 bytes.
            myItemCount = reader.ReadInt32();
            // Six parallel lists are rebuilt on each read; index i in each describes the same
            // owned item.
            this.PurchasedID =  new List<Int32>();
            this.ProductID = new List<Int32>();
            this.ItemType = new List<Int16>();
            this.ItemID = new List<Int16>();
            this.ItemUseType = new List<byte>();
            remainCount = new List<int>();
            for (int i = 0; i < this.myItemCount; ++i)
            {
                this.PurchasedID.Add(reader.ReadInt32());
                this.ProductID.Add(reader.ReadInt32());
                this.ItemType.Add(reader.ReadInt16());
                this.ItemID.Add(reader.ReadInt16());
                this.ItemUseType.Add(reader.ReadByte());
                remainCount.Add(reader.ReadInt32());
            }
        }
    }

    public override string ToString()
    {
        return string.Format("<GarageItem>");
    }
}

/// <summary>
/// Reports a track record; the reply is only a status.
/// </summary>
public class RecordUpdatePacket : RushPacket
{
    public int Response;
    public string UserID;
    public Int16 Track;
    public byte GameMode;
    public Int32 Record;
    public Int16 Level;

    
    public RecordUpdatePacket()
    {
    }
    public RecordUpdatePacket(string userID, Int16 track, byte gamemode, Int32 recode, Int16 level)
    {
        UserID = userID;
        Track = track;
        GameMode = gamemode;
        Record = recode;
        Level = level;
    }

    public override void WriteTo(BinaryWriter writer)
    {
        base.WriteTo(writer);
        
        // UserID is trimmed and encoded with Encoding.Default, and the prefix is the encoded byte
        // count; a null UserID throws at Trim.
        byte[] buffer = Encoding.Default.GetBytes(UserID.Trim());
        writer.Write((Int16)buffer.Length);
        writer.Write(buffer, 0, buffer.Length);
        
       
        // The rest of the body is Int16 track, mode byte, Int32 record and Int16 level, 9 bytes
        // after the name.
        writer.Write(Track);
        
        writer.Write(GameMode);
        
        writer.Write((Int32)Record);
        
        writer.Write(Level);
        
    }

    public override void ReadFrom(BinaryReader reader)
    {
        base.ReadFrom(reader);
        this.Response = reader.ReadInt32();
    }

    public override string ToString()
    {
        return string.Format("<RecodUpdatePacket>");
    }
}

/// <summary>
/// Same body layout as SingleCompensationPacket except that the MissionCleared byte takes Level's
/// place; the reply is only a status.
/// </summary>
public class MissionDataSave2Packet : RushPacket
{
    public int Response;
    public Int16 Track; // 보상 Track 번호 
    public byte GameMode; // 보상 Game Mode Number
    public byte MissionCleared;
    public byte Ranking; //보상 Ranking
    public Int16 Kart; //자신이 선택한 Kart
    public Int16 Character; //자신이 선택한 Character
    public Int32 Record; //보상의 기록
    public Int16 ItemCount; //아이템 개수
    public List<Int16> ItemType; //타입 
    public List<Int16> ItemID; //아이템 ID

    public MissionDataSave2Packet()
    {

    }
    //Compensation item
    public override void WriteTo(BinaryWriter writer)
    {
        base.WriteTo(writer);
        writer.Write(Track);
        writer.Write(GameMode);
        writer.Write(MissionCleared);
        writer.Write(Ranking);
        writer.Write(Character);
        writer.Write(Kart);
        writer.Write(Record);
        writer.Write(ItemCount);
        // ItemCount and each type and id pair are also written to the Unity log, one line per
        // item.
        Debug.Log("Count : " + ItemCount);
        // As in the single-play packet, ItemType and ItemID must hold at least ItemCount entries.
        for (int i = 0; i < this.ItemCount; ++i)
        {
            writer.Write(ItemType[i]);
            writer.Write(ItemID[i]);
            Debug.Log("type - " + ItemType[i] + " id - " + ItemID[i]);
        }

    }

    public override void ReadFrom(BinaryReader reader)
    {
        base.ReadFrom(reader);
        this.Response = reader.ReadInt32();
    }

    public override string ToString()
    {
        return string.Format("<SingleCompensationPacket>");
    }
}

//트랙 기록 랭킹 패킷
public class TrackRankingPacket : RushPacket
{
    public int Response;

    public int myRanking;
    public int myRecord;
    public Int16 myTrack;
    public byte myMode;

    public Int16 TopRankCount;

    /// <summary>
    /// Sized to TopRankCount on each successful read; its struct entries are filled in place by
    /// index.
    /// </summary>
    public TopRankInfo[] toprankinfo;

    public struct TopRankInfo
    {
        public int Rank;
        public Int16 Track;
        public byte GameMode;
        public string UserName;
        public int Record;
    }

    public TrackRankingPacket()
    {

    }

    public override void WriteTo(BinaryWriter writer)
    {
        base.WriteTo(writer);
        // The request is the Int16 track and the mode byte to rank.
        writer.Write(myTrack);
        writer.Write(myMode);
    }

    public override void ReadFrom(BinaryReader reader)
    {
        base.ReadFrom(reader);
        this.Response = reader.ReadInt32();
        if (this.Response == 0)
        {
            myRanking = reader.ReadInt32();
            // Reply order is ranking, track, mode, then record, unlike the declaration order;
            // myTrack and myMode are overwritten with the server's values.
            myTrack = reader.ReadInt16();
            myMode = reader.ReadByte();
            myRecord = reader.ReadInt32();
            TopRankCount = reader.ReadInt16();
            toprankinfo = new TopRankInfo[TopRankCount];

            for (int i = 0; i < TopRankCount; ++i)
            {
                // Entry layout: Int32 rank, Int16 track, mode byte, Int16-prefixed UTF-8 name,
                // Int32 record.
                toprankinfo[i].Rank = reader.ReadInt32();
                toprankinfo[i].Track = reader.ReadInt16();
                toprankinfo[i].GameMode = reader.ReadByte();
                Int16 nameSize = reader.ReadInt16();
                toprankinfo[i].UserName =  Encoding.UTF8.GetString(reader.ReadBytes(nameSize));
                toprankinfo[i].Record = reader.ReadInt32();
            }
        }
    }

    public override string ToString()
    {
        return string.Format("<TrackRankingPacket>");
    }
}

/// <summary>
/// Sends a store purchase receipt with a product id and purchase time, and reads back purchase and
/// asset ids.
/// </summary>
public class PurchaseItemPacket : RushPacket
{
    public int Response;
    public string Receipt;
    public int ProductID;
    public string BuyingTime;
    public int PurchaseID;
    public int product_id;
    public int asset_type;
    public int asset_id;

    public PurchaseItemPacket()
    {
    }

    public override void WriteTo(BinaryWriter writer)
    {
        base.WriteTo(writer);
        byte[] buffer = null;
        // The layout depends on iOSUtil.STORE_TYPE: 0 sends the literal "ios" and then the
        // receipt; 1 or 13 send two strings decoded from the receipt; any other value sends the
        // receipt twice. Each branch writes two Int16-prefixed strings.
        if (iOSUtil.STORE_TYPE == 0)
        {
            string store = "ios";
            writer.Write((Int16)store.Length);
            buffer = Encoding.Default.GetBytes(store.Trim());
            writer.Write(buffer, 0, store.Length);
            writer.Write((Int16)Receipt.Length);
            buffer = Encoding.Default.GetBytes(Receipt.Trim());
            writer.Write(buffer, 0, Receipt.Length);
        }
        else if (iOSUtil.STORE_TYPE == 1 ||iOSUtil.STORE_TYPE == 13)
        {
            // The receipt is split on '/' into two Base64 parts; part [1] is decoded and written
            // first, then part [0]. A receipt without '/' yields one part, and indexing [1]
            // throws.
            string[] splitString = Receipt.Split('/');
            string signature = Encoding.UTF8.GetString(Convert.FromBase64String(splitString[1]));
            string original_json = Encoding.UTF8.GetString(Convert.FromBase64String(splitString[0]));

            writer.Write((Int16)signature.Length);
            buffer = Encoding.Default.GetBytes(signature.Trim());
            writer.Write(buffer, 0, signature.Length);

            writer.Write((Int16)original_json.Length);
            buffer = Encoding.Default.GetBytes(original_json.Trim());
            writer.Write(buffer, 0, original_json.Length);
        }
        else
        {
            writer.Write((Int16)Receipt.Length);
            buffer = Encoding.Default.GetBytes(Receipt.Trim());
            writer.Write(buffer, 0, Receipt.Length);

            writer.Write((Int16)Receipt.Length);
            buffer = Encoding.Default.GetBytes(Receipt.Trim());
            writer.Write(buffer, 0, Receipt.Length);
        }

        // ProductID follows as Int32, then the BuyingTime bytes, which have no length prefix of
        // their own.
        writer.Write(ProductID);
        buffer = Encoding.Default.GetBytes(BuyingTime.Trim());
        writer.Write(buffer, 0, BuyingTime.Length);
    }

    public override void ReadFrom(BinaryReader reader)
    {
        base.ReadFrom(reader);
        this.Response = reader.ReadInt32();
        // On success four Int32 values follow: purchase id, product id, asset type and asset id.
        if (this.Response == 0)
        {
            PurchaseID = reader.ReadInt32();
            product_id= reader.ReadInt32();
            asset_type= reader.ReadInt32();
            asset_id = reader.ReadInt32();
        }
    }

    public override string ToString()
    {
        return string.Format("<PurchaseItemPacket>");
    }
}

/// <summary>
/// Empty request whose successful reply carries a silver amount as Int32.
/// </summary>
public class ChargePacket : RushPacket
{
    public int Response;
    public int Silver;

    public ChargePacket()
    {
    }

    public override void WriteTo(BinaryWriter writer)
    {
        base.WriteTo(writer);
    }

    public override void ReadFrom(BinaryReader reader)
    {
        base.ReadFrom(reader);
        this.Response = reader.ReadInt32();
        if (this.Response == 0)
        {
            Silver = reader.ReadInt32();
        }
    }

    public override string ToString()
    {
        return string.Format("<PurchaseItemPacket>");
    }
}

public class LucciStartItemBuyPacket : RushPacket
{
    public int response;
    public int lucci;
    public int silver;
    public Int16 count;
    
    /// <summary>
    /// Product ids to buy; a list passed to the constructor is kept by reference.
    /// </summary>
    public List<int> itemIdLst = new List<int>();
    public LucciStartItemBuyPacket()
    {

    }
    public LucciStartItemBuyPacket(List<int> ProductIDLst)
    {
        itemIdLst = ProductIDLst;
    }

    public override void WriteTo(BinaryWriter writer)
    {
        base.WriteTo(writer);
        // Taken from the list at write time, so it always matches the number of ids sent; 3 ids
        // give a body of 2 + 3 × 4 = 14 bytes.
        count = (Int16)itemIdLst.Count;
        writer.Write(count);
        for (int i = 0; i < itemIdLst.Count; ++i)
        {
            writer.Write(itemIdLst[i]);
        }
    }

    public override void ReadFrom(BinaryReader reader)
    {
        base.ReadFrom(reader);
        // Status, lucci and silver are all read unconditionally, 12 bytes in total.
        this.response = reader.ReadInt32();
        lucci = reader.ReadInt32();
        silver = reader.ReadInt32();
    }

    public override string ToString()
    {
        return string.Format("<LucciStartItemBuyPacket>");
    }
}



public class LucciItemBuyPacket : RushPacket
{
    public int Response;
    public int productID;
    public int purchasedID;
    public int Lucci;

    public LucciItemBuyPacket()
    {
    }

    public LucciItemBuyPacket(int ProductID)
    {
        productID = ProductID;
    }

    public override void WriteTo(BinaryWriter writer)
    {
        base.WriteTo(writer);
        // Body is the 4-byte product id.
        writer.Write(productID);
    }

    public override void ReadFrom(BinaryReader reader)
    {
        base.ReadFrom(reader);
        this.Response = reader.ReadInt32();
        if (this.Response == 0)
        {
            // Lucci comes before purchasedID in the reply, the reverse of their declaration order.
            Lucci = reader.ReadInt32();
            purchasedID = reader.ReadInt32();
        }
    }

    public override string ToString()
    {
        return string.Format("<LucciItemBuyPacket>");
    }
}
