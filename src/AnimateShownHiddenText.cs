/*
 * Adds a UI Text to the transform animation. The string is set right after a show starts or the
 * object snaps visible, and SetText changes the string on its own.
 */
using UnityEngine;

public class AnimateShownHiddenText : AnimateShownHidden
{
	public UnityEngine.UI.Text textMesh;

	public virtual void Show(string text, System.Action callback)
	{
		base.Show(callback);
		textMesh.text = text;
	}

	public virtual void ShowDelayed(string text, System.Action callback, float delay)
	{
		base.ShowDelayed(callback, delay);
		textMesh.text = text;
	}

	public virtual void SetText(string text)
	{
		textMesh.text = text;
	}

	public virtual void SnapShow(string text)
	{
		base.SnapShow();
		textMesh.text = text;
	}
}
