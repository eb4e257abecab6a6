/*
 * Maps packet types to message codes and back, so RushPacket.ToBytes can stamp a code on an
 * outgoing packet and RushNetworkManager.ProcessPacket can turn incoming bytes into a packet
 * object. The constructor fills both maps once through Add. RushNetworkManager.SendPacket then
 * calls SetSent for each packet it queues, and CreatePacket looks first in that sent map, then at
 * the registered constructors. The sent map is state shared between sending and receiving. It
 * holds one packet per code, the latest sent, and nothing in this class removes an entry, so every
 * later reply with that code is read into the same object.
 */
using System;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// Packet objects by message code. The get...Packet objects are the ones screens fill before a
/// request and read after its reply. A received packet is read into the packet last sent with its
/// code (so a reply lands where the request came from, even where two packets share a code), and
/// otherwise into a new packet of the type its code names.
/// </summary>
public class RushPacketFactory
{
    // Codes of the packets RushNetworkStateMID has no code for.
    public const int GET_STRANGER_INFO = 101;
    public const int ADD_FRIEND_INFO = 102;
    public const int NOTICE = 103;
    public const int HEARTBEAT = 104;
    public const int RELAY_HEARTBEAT = 105;
    public const int CHARGE = 106;
    public const int CHANGE_CURRENT_POWER = 107;
    public const int RELAY_ROOM_CREATE = 108;
    public const int GET_MESSAGES = 109;
    public const int RECEIVE_MESSAGE = 110;
    public const int USER_DISCONNECT = 111;
    /// <summary>
    /// Each of these is registered in the constructor like the RushNetworkStateMID codes; if one of
    /// them equalled a RushNetworkStateMID value, the later Add would win in makers_.
    /// </summary>
    public const int PLAYER = 112;

    static RushPacketFactory inst_;
    /// <summary>
    /// Created on first use and kept from then on, so sent_ outlives any one screen or connection.
    /// </summary>
    public static RushPacketFactory Inst
    {
        get
        {
            if (inst_ == null)
            {
                inst_ = new RushPacketFactory();
            }
            return inst_;
        }
    }

    /// <summary>
    /// These instances receive replies only after they are passed to SetSent through
    /// RushNetworkManager.SendPacket. A reply lands in whichever instance was last sent with its
    /// code, which need not be the one held here.
    /// </summary>
    public AcceptChallengePacket getAcceptChallengePacket = new AcceptChallengePacket();
    public AcceptChallengeResultPacket getAcceptChallengeResultPacket = new AcceptChallengeResultPacket();
    public ChallengeListPacket getChallengeListPacket = new ChallengeListPacket();
    public ChallengeListDetailPacket getChallengeListDetailPacket = new ChallengeListDetailPacket();
    public ChallengeRecommendFriendPacket getChallengeRecommendFriendPacket = new ChallengeRecommendFriendPacket();
    public ChallengeResultPacket getChallengeResultPacket = new ChallengeResultPacket();
    public VerifyChallengePacket getVerifyChallengePacket = new VerifyChallengePacket();
    public SpeedChampionRankingPacket getSpeedChampionRankingPacket = new SpeedChampionRankingPacket();
    public SpeedChampionFriendRnakingPacket getSpeedChampionFriendRnakingPacket = new SpeedChampionFriendRnakingPacket();
    public SpeedChampionGameResultPacket getSpeedChampionGameResultPacket = new SpeedChampionGameResultPacket();

    /// <summary>
    /// codes_ and makers_ are filled only by the constructor; sent_ gains an entry for each new
    /// code SetSent sees and keeps one packet per code.
    /// </summary>
    Dictionary<Type, int> codes_ = new Dictionary<Type, int>();
    Dictionary<int, Func<RushPacket>> makers_ = new Dictionary<int, Func<RushPacket>>();
    Dictionary<int, RushPacket> sent_ = new Dictionary<int, RushPacket>();

    RushPacketFactory()
    {
        Add<LLoginPacket>(RushNetworkStateMID.LOGIN);
        Add<GLoginPacket>(RushNetworkStateMID.GAME_LOGIN);
        Add<RLoginPacket>(RushNetworkStateMID.RELAY_LOGIN);
        Add<RoomListPacket>(RushNetworkStateMID.ROOMLIST);
        Add<RoomCreatePacket>(RushNetworkStateMID.ROOMCREATE);
        Add<RoomInPacket>(RushNetworkStateMID.ROOMIN);
        Add<RoomInResponse2Packet>(RushNetworkStateMID.ROOMIN2);
        Add<RoomOutPacket>(RushNetworkStateMID.ROOMOUT);
        Add<RoomOutResponse2Packet>(RushNetworkStateMID.ROOMOUT2);
        Add<TrackChangePacket>(RushNetworkStateMID.MULTI_CHANGE_TRACK);
        Add<GameModeChangePacket>(RushNetworkStateMID.MULTI_CHANGE_GAMEMODE);
        Add<ReadyChangePacket>(RushNetworkStateMID.MULTI_CHANGE_READY);
        Add<GameStartPacket>(RushNetworkStateMID.GAMESTART);
        Add<GameEndPacket>(RushNetworkStateMID.GAMEEND);
        Add<GetRecordPacket>(RushNetworkStateMID.GETRECORD);
        Add<RecordUpdatePacket>(RushNetworkStateMID.UPDATERECORD);
        Add<TrackRankingPacket>(RushNetworkStateMID.TRACKRANKING);
        Add<PurchaseItemPacket>(RushNetworkStateMID.PURCHASEITEM);
        Add<SingleCompensationPacket>(RushNetworkStateMID.SINGLECOMPENSATION);
        Add<MissionDataSave2Packet>(RushNetworkStateMID.MISSIONDATASAVE2);
        Add<UseItemPacket>(RushNetworkStateMID.USEITEM);
        Add<LucciItemBuyPacket>(RushNetworkStateMID.LUCCIITEMBUY);
        Add<RushHostWarningPacket>(RushNetworkStateMID.HOSTWARNING);
        Add<RushVsCampPacket>(RushNetworkStateMID.VSCCAMP);
        Add<RushAttendPacket>(RushNetworkStateMID.ATTENDEVENT);
        Add<PresentPacket>(RushNetworkStateMID.PRESENT);
        Add<GarageItemPacket>(RushNetworkStateMID.GARAGE_ITEM);
        Add<AIGameEndPacket>(RushNetworkStateMID.AIGAMEEND);
        Add<GSingleStartPacket>(RushNetworkStateMID.SINGLE_START);
        Add<GSingleEndPacket>(RushNetworkStateMID.SINGLE_END);
        Add<GCheckInPacket>(RushNetworkStateMID.ROOM_IN_READY);
        Add<GReLoginPacket>(RushNetworkStateMID.GAME_RELOGIN);
        Add<GFriendAddPacket>(RushNetworkStateMID.FRIEND_ADD);
        Add<GFriendDeletePacket>(RushNetworkStateMID.FRIEND_DELETE);
        Add<GFriendListPacket>(RushNetworkStateMID.FRIEND_LIST);
        Add<RiderNameSavePacket>(RushNetworkStateMID.RIDERNAME);
        Add<TreasureSavePacket>(RushNetworkStateMID.TREASURE);
        Add<PhotoSavePacket>(RushNetworkStateMID.PHOTO);
        Add<RecommendFriendPacket>(RushNetworkStateMID.RECOMMENDFRIEND);
        Add<FindFriendPacket>(RushNetworkStateMID.FINDFRIEND);
        Add<ReComFriendPacket>(RushNetworkStateMID.RECOMFRIEND);
        Add<AddFriendPacket>(RushNetworkStateMID.ADDFRIEND);
        Add<AddFriendLimitPacket>(RushNetworkStateMID.ADDFRIENDLIMIT);
        Add<DeleteFriendPacket>(RushNetworkStateMID.DELETEFRIEND);
        Add<RushChallengeRanking>(RushNetworkStateMID.GETRANKINGINFO);
        Add<RushChangeKartCharacter>(RushNetworkStateMID.CHANGEKARTCHARATER);
        Add<CallarixItemBuyPacket>(RushNetworkStateMID.TENCENTBUYITEM);
        Add<ChatMessagePacket>(RushNetworkStateMID.SENDCHATMESSAGE);
        Add<VerifyChallengePacket>(RushNetworkStateMID.VERIFYCHALLENGE);
        Add<ChallengeResultPacket>(RushNetworkStateMID.CHALLENGERESULT);
        Add<ChallengeRecommendFriendPacket>(RushNetworkStateMID.CHALLENGERECOMMENDFRIEND);
        Add<ChallengeListPacket>(RushNetworkStateMID.CHALLENGELIST);
        Add<ChallengeListDetailPacket>(RushNetworkStateMID.CHALLENGELISTDETAIL);
        Add<GiftFriendPowerPacket>(RushNetworkStateMID.GIFTFRIENDPOWER);
        Add<ReceivePowerPacket>(RushNetworkStateMID.RECEIVEPOWER);
        Add<AcceptChallengePacket>(RushNetworkStateMID.ACCEPTCHALLENGE);
        Add<BuyPowerPacket>(RushNetworkStateMID.BUYPOWER);
        Add<AcceptChallengeResultPacket>(RushNetworkStateMID.ACCEPTCHALLENGERESULT);
        Add<AwardPacket>(RushNetworkStateMID.AWARDLIST);
        Add<SpeedChampionRankingPacket>(RushNetworkStateMID.SPEEDCHAMPIONRANK);
        Add<SpeedChampionGameResultPacket>(RushNetworkStateMID.SPEEDCHAMPIONRESULT);
        Add<SpeedChampionFriendRnakingPacket>(RushNetworkStateMID.SPEEDCHAMPIONFRIENDRANK);
        Add<LucciStartItemBuyPacket>(RushNetworkStateMID.BUYSTARTITEM);
        Add<GetStrangerInfoPacket>(GET_STRANGER_INFO);
        Add<AddFriendInfoPacket>(ADD_FRIEND_INFO);
        Add<NoticeSavePacket>(NOTICE);
        Add<RushHeartBeatPacket>(HEARTBEAT);
        Add<RushRHeartBeatPacket>(RELAY_HEARTBEAT);
        Add<ChargePacket>(CHARGE);
        Add<GChangeCurrentPower>(CHANGE_CURRENT_POWER);
        Add<RRoomCreatePacket>(RELAY_ROOM_CREATE);
        Add<GetMessagesPacket>(GET_MESSAGES);
        Add<ReceiveMessagePacket>(RECEIVE_MESSAGE);
        Add<UserDisconnectPacket>(USER_DISCONNECT);
        Add<RushPlayerPacket>(PLAYER);
    }

    /// <summary>
    /// A second Add with the same type replaces its code, and one with the same code replaces its
    /// maker, the later call winning in each case.
    /// </summary>
    void Add<T>(int code) where T : RushPacket, new()
    {
        codes_[typeof(T)] = code;
        makers_[code] = () => new T();
    }

    public int GetCode(RushPacket packet)
    {
        int code;
        // An unregistered type gets code 0, so ToBytes writes 0 as its MessageID and SetSent files
        // it under key 0.
        return codes_.TryGetValue(packet.GetType(), out code) ? code : 0;
    }

    /// <summary>
    /// Remembers a packet being sent, so that the reply with its code is read into it.
    /// </summary>
    public void SetSent(RushPacket packet)
    {
        // If a second packet with the same code is sent before the first is answered, it replaces
        // the first here, so the first one's reply is read into the second.
        sent_[GetCode(packet)] = packet;
    }

    /// <summary>
    /// Reads one whole packet (header included); null for a code no packet has.
    /// </summary>
    public RushPacket CreatePacket(byte[] bytes)
    {
        // Fewer than eight bytes cannot hold the length and the code, so nothing is read.
        if (bytes.Length < RushPacket.HEADER_SIZE)
        {
            return null;
        }

        // The code follows the 4-byte length and is read by BitConverter in the machine's byte
        // order. On a little-endian machine, a header of 10 00 00 00 70 00 00 00 gives length 16
        // and code 112, the PLAYER code. A RushPlayerPacket sent earlier is then reused, or else
        // makers_ builds a new one.
        int code = BitConverter.ToInt32(bytes, 4);
        RushPacket packet;
        Func<RushPacket> make;
        // A sent packet takes precedence over makers_, so the request object is overwritten with
        // its reply's fields.
        if (!sent_.TryGetValue(code, out packet))
        {
            if (!makers_.TryGetValue(code, out make))
            {
                return null;
            }
            packet = make();
        }

        // The reader starts at byte 0, so base.ReadFrom reads the header again into Length and
        // MessageID before the subclass reads its body. A fixed-size read past the end throws
        // EndOfStreamException out of this method, which RushNetworkManager.ProcessPacket catches.
        packet.ReadFrom(new BinaryReader(new MemoryStream(bytes)));
        return packet;
    }
}
