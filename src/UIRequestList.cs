/// <summary>
/// List of Facebook requests drawn from SZ3Facebook.facebookRequests. It refreshes whenever
/// requests or friends are refreshed and unsubscribes in OnDestroy. AcceptAll hands off to
/// SZ3Facebook.AcceptAllRequests.
/// </summary>
public class UIRequestList : UIList<SZ3FacebookRequest>
{
    void Start()
    {
        Initialize(SZ3Facebook.facebookRequests);

        SZ3Facebook.onRequestsRefreshed += Refresh;
        SZ3Facebook.onFriendsRefreshed += Refresh;
    }

    void OnDestroy()
    {
        SZ3Facebook.onRequestsRefreshed -= Refresh;
        SZ3Facebook.onFriendsRefreshed -= Refresh;
    }

    public void AcceptAll()
    {
        SZ3Facebook.AcceptAllRequests();
    }
}
