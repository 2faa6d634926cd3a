/*
 * Moves the object once, in Awake, onto an edge or corner of the camera's viewport while keeping
 * its own z. Because of ExecuteInEditMode this also runs in the editor.
 */
using UnityEngine;

[ExecuteInEditMode]
public class UIAnchor : MonoBehaviour
{
	public Camera cam;
	public UIAnchorPoint anchor;

	protected void Awake ()
	{
		// With no camera assigned, the object stays where it is.
		if(!cam) return;
		Vector3 corner = AnchoredCorner();
		corner.z = transform.position.z;
		transform.position = corner;
	}
	
	protected Vector2 AnchoredCorner()
	{
		Vector3 pos = transform.position;

		Vector2 c;

		switch(anchor)
		{
		// Edge anchors keep the object's own coordinate on the other axis. For example, TOP takes
		// the viewport's top y and keeps the current x.
		case UIAnchorPoint.TOP:
			c = cam.ViewportToWorldPoint(new Vector2(0f, 1f));
			c.x = pos.x;
			break;
		case UIAnchorPoint.BOTTOM:
			c = cam.ViewportToWorldPoint(new Vector2(0f, 0f));
			c.x = pos.x;
			break;
		case UIAnchorPoint.LEFT:
			c = cam.ViewportToWorldPoint(new Vector2(0f, 0f));
			c.y = pos.y;
			break;
		case UIAnchorPoint.RIGHT:
			c = cam.ViewportToWorldPoint(new Vector2(1f, 0f));
			c.y = pos.y;
			break;
		case UIAnchorPoint.TOPLEFT:
			c = cam.ViewportToWorldPoint(new Vector2(0f, 1f));
			break;
		case UIAnchorPoint.TOPRIGHT:
			c = cam.ViewportToWorldPoint(new Vector2(1f, 1f));
			break;
		case UIAnchorPoint.BOTTOMLEFT:
			c = cam.ViewportToWorldPoint(new Vector2(0f, 0f));
			break;
		case UIAnchorPoint.BOTTOMRIGHT:
			c = cam.ViewportToWorldPoint(new Vector2(1f, 0f));
			break;
		// An unlisted anchor keeps the current position.
		default:
			c = pos;
			break;
		}

		return c;
	}
}
