using System.Collections.Generic;
using System.IO;

/// <summary>
/// Fetches the messages waiting for the player. Each is filed under its sender in
/// KartOptions.DicChatInfos (friends) or StrangerChatInfos (others); senders whose profile is not
/// cached go to tempIds, whose profiles are then requested one by one.
/// </summary>
public class GetMessagesPacket : RushPacket
{
    public static List<int> tempIds = new List<int>();

    public override void WriteTo(BinaryWriter writer)
    {
        base.WriteTo(writer);
    }

    public override void ReadFrom(BinaryReader reader)
    {
        base.ReadFrom(reader);
        short count = reader.ReadInt16();
        for (int i = 0; i < count; i++)
        {
            MessageInfo info = new MessageInfo();
            info.Message_idx = reader.ReadInt64();
            info.UserId = reader.ReadInt32();
            info.UserName = ReadString(reader);
            info.Type = reader.ReadInt32();
            info.Message = ReadString(reader);
            info.Par = ReadString(reader);
            info.Data = ReadString(reader);
            info.isRead = false;
            File(info);
        }
        RushNetworkController.RushGetStrangerInfoRequest();
    }

    static void File(MessageInfo info)
    {
        bool isFriend = false;
        if (KartOptions.Instance.FriendsInfo != null)
        {
            foreach (GLoginPacket.SFriendsInfo f in KartOptions.Instance.FriendsInfo)
            {
                isFriend |= f.UserID == info.UserId;
            }
        }

        var infos = isFriend ? KartOptions.Instance.DicChatInfos : KartOptions.Instance.StrangerChatInfos;
        if (!infos.ContainsKey(info.UserId))
        {
            infos.Add(info.UserId, new List<MessageInfo>());
        }
        infos[info.UserId].Add(info);

        if (!isFriend && !KartOptions.Instance.StrangersInfos.ContainsKey(info.UserId) && !tempIds.Contains(info.UserId))
        {
            tempIds.Add(info.UserId);
        }
    }
}
