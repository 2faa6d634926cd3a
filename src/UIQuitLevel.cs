/*
 * Confirm-quit popup that freezes game time while it is shown. It runs the accept or cancel
 * callback after the hide tween ends. Only cancelling sets Time.timeScale back to 1.
 */
using UnityEngine;

public class UIQuitLevel : TweenVisible
{
    protected System.Action _acceptCallback;
    protected System.Action _cancelCallback;

    public void Prompt(System.Action onAccept, System.Action onCancel)
    {
        _acceptCallback = onAccept;
        _cancelCallback = onCancel;

        Time.timeScale = 0;

        Show();
    }

    public void Accept()
    {
        Hide(OnAccept);
    }

    public void Cancel()
    {
        Hide(OnCancel);
    }

    protected void OnAccept()
    {
        // Both callbacks are cleared before the call, so a callback that calls Prompt again keeps
        // its new callbacks.
        var callback = _acceptCallback;
        _acceptCallback = null;
        _cancelCallback = null;

        if (callback != null)
        {
            callback();
        }
    }

    protected void OnCancel()
    {
        var callback = _cancelCallback;
        _acceptCallback = null;
        _cancelCallback = null;

        Time.timeScale = 1;

        if (callback != null)
        {
            callback();
        }
    }
}
