using System.Collections.Generic;

// The player's progress in this run of the game, held in memory.
public class PlayerProgressDemolition
{
    // 20 levels a location, 10 in the last.
    public const int LOCATION_COUNT = 4;
    const int MAX_SKIPPED = 2;
    // Air strikes in each pack of DM3D_ITEM.
    static readonly int[] PACK = { 1, 3, 10 };

    static int _aerobombs;
    static readonly HashSet<int> _skipped = new HashSet<int>();
    static readonly Dictionary<int, int> _best = new Dictionary<int, int>();
    static public bool facebookAchievement, twitterAchievement;

    static public bool IsAerobombAvailable() { return !CONST.IS_DEMO; }
    static public int GetAerobombCount() { return _aerobombs; }
    static public void UseAerobomb() { _aerobombs--; }

    // Buys the pack; when it is paid for, one of it is used at once.
    static public void UseAerobomb(DM3D_ITEM item, System.Action<bool> callback)
    {
        bool paid = StoreBinding.Purchase(item.ToString());
        if (paid) _aerobombs += PACK[(int)item] - 1;
        callback(paid);
    }

    // At most two levels may stand skipped and not completed.
    static public bool CanSkipLevel(int level)
    {
        if (_skipped.Count >= MAX_SKIPPED) return false;
        _skipped.Add(level);
        return true;
    }

    // Records a run (a completed one scores above 0) and returns {its score, the total of all bests, the
    // level's best}.
    static public int[] AddLevelScore(int level, int score)
    {
        int best;
        _best.TryGetValue(level, out best);
        if (score > 0) _skipped.Remove(level);
        if (score > best) _best[level] = best = score;
        int total = 0;
        foreach (int levelBest in _best.Values) total += levelBest;
        return new int[] { score, total, best };
    }

    static public void FacebookAchievement() { facebookAchievement = true; }
    static public void TwitterAchievement() { twitterAchievement = true; }
}
