public partial class GameManager
{
    /// <summary>
    /// The special-offer packages. Values run 0 to 5 without gaps, because they index the
    /// dealPanel children and the Deal arrays; Purchaser resets slot 0 for the starter pack.
    /// </summary>
    public enum PackageDeal
    {
        StarterPack, Atp250, Atp500, Atp1000, GrandSlam, Olympic
    }
}
