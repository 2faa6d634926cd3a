/*
 * Persistent overlay for login and cloud sync. It shows a dim plus a login or sync panel while
 * those run, and the conflict window when sync reports a conflict. One instance is kept across
 * scenes. It subscribes to the login and sync events in Start, deactivates itself a few frames
 * later, and reactivates when an event arrives. After a sync it deactivates only when both the
 * sync panel and the conflict window are closed.
 */
using UnityEngine;
using System.Collections;
using Delegates;

public class UISyncDisplay : MonoBehaviour
{
    public UIConflictWindow conflictWindow;

    public TweenVisible loginDisplay;
    public TweenVisible syncDisplay;

    public TweenVisible backgroundDim;

    public static UISyncDisplay instance { get; protected set; }

    void Awake()
    {
        if (instance != null)
        {
            // A duplicate destroys itself. Its OnDestroy sees that it is not the instance and
            // leaves the shared events alone.
            Destroy(gameObject);
            return;
        }

        DontDestroyOnLoad(gameObject);
        instance = this;
    }

    IEnumerator Start()
    {
        // Subscriptions are plain C# events, so the handlers still run after the object is
        // deactivated and can reactivate it.
        GRFacebook.onLoginBegin += OnLoginBegin;
        GRFacebook.onLoggedIn += OnLoggedIn;
        GRFacebook.onLoggedInFailed += OnLoggedInFailed;

        _TEMP_Progress.progress.onSyncBegin += OnSyncBegin;
        _TEMP_Progress.progress.onSyncSuccess += OnSyncEnd;
        _TEMP_Progress.progress.onSyncFailure += OnSyncEnd;
        _TEMP_Progress.progress.onSyncConflict += OnSyncConflict;

        // Wait a few frames for various other objects to Awake
        for (int i = 0; i < 5; ++i)
        {
            yield return null;
        }

        gameObject.SetActive(false);
    }

    void OnDestroy()
    {
        if (instance != this)
        {
            return;
        }

        instance = null;

        GRFacebook.onLoginBegin -= OnLoginBegin;
        GRFacebook.onLoggedIn -= OnLoggedIn;
        GRFacebook.onLoggedInFailed -= OnLoggedInFailed;

        _TEMP_Progress.progress.onSyncBegin -= OnSyncBegin;
        _TEMP_Progress.progress.onSyncSuccess -= OnSyncEnd;
        _TEMP_Progress.progress.onSyncFailure -= OnSyncEnd;
        _TEMP_Progress.progress.onSyncConflict -= OnSyncConflict;
    }

    protected void OnLoginBegin()
    {
        gameObject.SetActive(true);

        loginDisplay.Show();
        backgroundDim.Show();
    }

    protected void OnLoggedIn()
    {
        // Login success hides only the login panel. The dim stays up until OnSyncEnd or a login
        // failure hides it.
        loginDisplay.Hide();
    }

    protected void OnLoggedInFailed()
    {
        backgroundDim.Hide();
        loginDisplay.Hide(OnLoginDisplayHidden);
    }

    protected void OnSyncBegin()
    {
        gameObject.SetActive(true);

        syncDisplay.Show();
    }

    protected void OnSyncEnd()
    {
        backgroundDim.Hide();
        syncDisplay.Hide(OnSyncDisplayHidden);
    }

    protected void OnSyncConflict(SZ3ProgressData data)
    {
        gameObject.SetActive(true);

        // The window receives the conflicting data and the local progress, and reports the choice
        // to OnConflictResolved.
        conflictWindow.Show(data, _TEMP_Progress.progress, OnConflictResolved);
    }

    protected void OnSyncDisplayHidden()
    {
        // While the conflict window is open, the overlay stays active. OnConflictResolved
        // deactivates it later.
        if (!conflictWindow.visible)
        {
            gameObject.SetActive(false);
        }
    }

    protected void OnConflictResolved(SZ3ConflictProgressData data, bool keepLocal)
    {
        _TEMP_Progress.progress.ResolveSyncConflict(data, keepLocal);

        // If the sync panel is still showing, OnSyncDisplayHidden deactivates the overlay instead.
        if (!syncDisplay.visible)
        {
            gameObject.SetActive(false);
        }
    }

    protected void OnLoginDisplayHidden()
    {
        gameObject.SetActive(false);
    }
}
