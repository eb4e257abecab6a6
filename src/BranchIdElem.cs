/// <summary>
/// Pairs a node byte and a branch byte, each ranging from 0 to 255.
/// </summary>
public struct BranchIdElem
{
    public byte node_;
    public byte branch_;
}
