using UnityEngine;

// A map path through the positions of this object's children, in order. Length is measured along the orientation:
// the distance travelled, or only its horizontal or vertical part.
public class PathLayout : MonoBehaviour
{
	public PathOrientation orientation;

	protected Vector2[] GetNodes()
	{
		Vector2[] nodes = new Vector2[transform.childCount];
		for (int i = 0; i < nodes.Length; i++)
		{
			nodes[i] = transform.GetChild(i).position;
		}
		return nodes;
	}

	protected float Measure(Vector2 a, Vector2 b)
	{
		switch (orientation)
		{
			case PathOrientation.X:
				return Mathf.Abs(b.x - a.x);
			case PathOrientation.Y:
				return Mathf.Abs(b.y - a.y);
		}
		return Vector2.Distance(a, b);
	}

	public float MeasureLength()
	{
		Vector2[] nodes = GetNodes();
		float length = 0f;
		for (int i = 1; i < nodes.Length; i++)
		{
			length += Measure(nodes[i - 1], nodes[i]);
		}
		return length;
	}

	// Points sit evenly along the path, half a spacing in from each end, so paths laid end to end keep one spacing.
	public Vector2[] PlacePoints(int count)
	{
		Vector2[] nodes = GetNodes();
		Vector2[] points = new Vector2[count];
		float spacing = MeasureLength() / count;
		int node = 1;
		float travelled = 0f;
		for (int i = 0; i < count; i++)
		{
			float target = (i + 0.5f) * spacing;
			float step = Measure(nodes[node - 1], nodes[node]);
			while (travelled + step < target && node < nodes.Length - 1)
			{
				travelled += step;
				node++;
				step = Measure(nodes[node - 1], nodes[node]);
			}
			points[i] = Vector2.Lerp(nodes[node - 1], nodes[node], (step > 0f) ? (target - travelled) / step : 0f);
		}
		return points;
	}

	public Vector2 ClosestPointOnPath(Vector2 position)
	{
		Vector2[] nodes = GetNodes();
		Vector2 closest = nodes[0];
		for (int i = 1; i < nodes.Length; i++)
		{
			Vector2 a = nodes[i - 1];
			Vector2 ab = nodes[i] - a;
			float t = (ab.sqrMagnitude > 0f) ? Mathf.Clamp01(Vector2.Dot(position - a, ab) / ab.sqrMagnitude) : 0f;
			Vector2 p = a + ab * t;
			if ((p - position).sqrMagnitude < (closest - position).sqrMagnitude)
			{
				closest = p;
			}
		}
		return closest;
	}
}
