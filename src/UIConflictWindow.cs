/*
 * Shows remote and local progress side by side and reports which one was chosen. The background is
 * dimmed only if it was not already visible, and only in that case is it undimmed again.
 */
using UnityEngine;
using System;

public class UIConflictWindow : TweenVisible
{
	public UISZ3ProgressData remoteData;
	public UISZ3ProgressData localData;
	public TweenVisible backgroundDim;

	protected Action<SZ3ConflictProgressData, bool> _onResolveConflict;
	protected bool _dimBackground;

	public void Show(SZ3ProgressData remote, SZ3ProgressData local, Action<SZ3ConflictProgressData, bool> onResolve)
	{
		remoteData.SetData(remote);
		localData.SetData(local);
		_onResolveConflict = onResolve;

		_dimBackground = !backgroundDim.visible;
		if(_dimBackground)
		{
			backgroundDim.Show();
		}
		Show();
	}

	public void ChooseProgressData(UISZ3ProgressData data)
	{
		// Choices made while the window is hidden are ignored.
		if(!visible)
		{
			return;
		}

		if(_dimBackground)
		{
			backgroundDim.Hide();
		}
		Hide(() =>
		{
			var onResolveConflict = _onResolveConflict;
			_onResolveConflict = null;
			if(onResolveConflict != null)
			{
				// After the hide, the callback gets the remote data as conflict data and true when
				// the local side was picked. The callback is cleared first, so it runs only once.
				onResolveConflict(remoteData.data as SZ3ConflictProgressData, data == localData);
			}
		});
	}
}
