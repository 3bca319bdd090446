namespace DpackCollector.Utility.Enums
{
    /// <summary>
    /// Language codes, each pinned to an explicit integer rather than to declaration order.
    /// </summary>
    public enum Languages
    {
        en = 9,
        jp = 17,
        br = 22,
        de = 7,
        es = 10,
        fr = 12,
        it = 16,
        zh = 4,
        ko = 18
    }
}
