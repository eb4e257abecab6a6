/// <summary>
/// The garage's treasure receipt request: sent to the network controller as the treasure save,
/// which reads the KartOptions.TreasureId set just before.
/// </summary>
public enum MessageHandler
{
    IAP_GET_ONCE_RECEIPT = (int)RUSH_CODE.TREASURE_SAVE,
    EX_COMMUNICATION = 1024,
}
