using System.Collections.Generic;
using System;

/// <summary>
/// Leaderboard for one level that lists friends with a positive score on the set level, highest
/// first. Start creates the backing list and hands it to Initialize. Each Refresh then refills that
/// same list in place before the base refresh redraws rows.
/// </summary>
public class UIScoreList : UIList<SZ3UserInfo>
{
    public LevelInfo level { get; protected set; }

    protected List<SZ3UserInfo> _friends;

    void Start()
    {
        _friends = new List<SZ3UserInfo>(10);

        Initialize(_friends);

        SZ3Friends.onFriendsRefreshed += Refresh;
    }

    void OnDestroy()
    {
        SZ3Friends.onFriendsRefreshed -= Refresh;
    }

    public override void Refresh()
    {
        // A friends refresh can arrive before Start creates the list, and it is skipped then.
        if (_friends == null)
        {
            return;
        }

        _friends.Clear();

        // With no level set, the list ends up empty.
        if (level != null)
        {
            for (int i = 0; i < SZ3Friends.friends.Count; i++)
            {
                if (SZ3Friends.friends[i][level] > 0)
                {
                    _friends.Add(SZ3Friends.friends[i]);
                }
            }
        }

        _friends.Sort(CompareUsers);

        base.Refresh();
    }

    public void SetLevel(LevelInfo l)
    {
        level = l;

        Refresh();
    }

    public void ClearLevel()
    {
        // ClearLevel does not refresh. The rows stay until the next Refresh, which empties them.
        level = null;
    }

    protected int CompareUsers(SZ3UserInfo user0, SZ3UserInfo user1)
    {
        if (user0 == null || user1 == null)
        {
            return 0;
        }

        if (user0[level] == user1[level])
        {
            return 0;
        }

        // Higher scores sort first. List.Sort is not stable, so the order of equal scores may
        // change.
        return user0[level] > user1[level] ? -1 : 1;
    }
}
