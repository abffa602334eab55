namespace DormSystem.DormGame.Map
{
    /// <summary>
    /// 一天工作的结算评级
    /// </summary>
    public enum SettlementRatingEnum
    {
        S,
        A,
        B,
        C,
    }

    /// <summary>
    /// 宿舍等级
    /// </summary>
    public enum DormTierEnum
    {
        Tier1,
        Tier2,
        Tier3,
    }
}
