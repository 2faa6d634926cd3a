/*
 * Shows one bonus entry as its name and an "x"-prefixed count, and places the roulette marker or
 * selects the bonus at an offset from its own position.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIBonusItem : MonoBehaviour
{
	public Text text;
	public Text count;
	public Vector3 markerPosition;

	protected Vector3 _worldMarkerPosition;
	protected BonusItemData _data;

	public void SetData(BonusItemData d)
	{
		text.text = d.itemName;
		count.text = "x" + d.count;
		_data = d;
		_worldMarkerPosition = transform.TransformPoint(markerPosition);
	}

	public void PlaceMarker(Transform marker)
	{
		// The offset is added straight in world space, not through the transform's rotation or
		// scale.
		marker.position = transform.position + markerPosition;
	}

	public void Select(LevelManager m)
	{
		_data.Select(m, transform.position + markerPosition);
	}
}
