using UnityEngine;

public class AnimateShownHiddenBackground : AnimateShownHiddenText
{
	public SlicedMesh background;

	public override void Show(string text, System.Action callback)
	{
		base.Show(text, callback);
		FitToText();
	}

	public override void SnapShow(string text)
	{
		base.SnapShow(text);
		FitToText();
	}

	/// <summary>
	/// The bounds are measured at unit scale, so the background fits the text even while this
	/// object is scaled mid-animation. The scale is then restored.
	/// </summary>
	protected void FitToText()
	{
		var scale = _transform.localScale;
		_transform.localScale = Vector3.one;
		// A UI text has no renderer, so its bounds are the corners of its rect in world space.
		var textTransform = textMesh.transform;
		var rect = (textTransform as RectTransform).rect;
		var bounds = new Bounds(textTransform.TransformPoint(rect.min), Vector3.zero);
		bounds.Encapsulate(textTransform.TransformPoint(rect.max));
		background.FitToBounds(bounds, true);
		_transform.localScale = scale;
	}
}
