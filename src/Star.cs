global using Star = PowerItemInterface.Star;

namespace PowerItemInterface
{
    /// <summary>
    /// Star level of tactics, power items and staff. Zero-based, so One is 0 and the level shown
    /// is the value plus one. Tactics have a seventh tier, stored as (Star)6. The global using
    /// above makes this one type reachable both as Star and as PowerItemInterface.Star.
    /// </summary>
    public enum Star
    {
        One, Two, Three, Four, Five, Six
    }
}
