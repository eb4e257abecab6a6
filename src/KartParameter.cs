/// <summary>
/// One kart of the race as chosen before it: body, shadow, character, rider name, who drives it
/// and the worn items (255 for none). index_ is the body's asset index, filled in later.
/// </summary>
public class KartParameter
{
    public byte body_;
    public byte shadow_;
    public byte character_;
    public string name_;
    public PlayerType playerType_;
    public string recordName_;
    public byte itemHand_;
    public byte itemHead_;
    public byte itemFace_;
    public byte itemKart_;
    public byte index_;

    public KartParameter(byte body, byte shadow, byte character, string name, PlayerType playerType, string recordName,
        byte itemHand, byte itemHead, byte itemFace, byte itemKart)
    {
        body_ = body;
        shadow_ = shadow;
        character_ = character;
        name_ = name;
        playerType_ = playerType;
        recordName_ = recordName;
        itemHand_ = itemHand;
        itemHead_ = itemHead;
        itemFace_ = itemFace;
        itemKart_ = itemKart;
    }
}
