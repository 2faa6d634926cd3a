/*
 * On Awake, samples sine and cosine at 0, 1 and 2 degrees to find the smallest step between
 * neighbouring samples, then shows that copying an EqualityTest struct gives an independent value.
 */
using UnityEngine;

public class _TEMP_AngleCalculator : MonoBehaviour
{
	private void Awake()
	{
		Vector2 lastSample = new Vector2(Mathf.Sin(0f * Mathf.Deg2Rad), Mathf.Cos(0f * Mathf.Deg2Rad));
		float xSmallest = float.MaxValue;
		float ySmallest = float.MaxValue;
		for (int i=1; i<=2; i++)
		{
			Vector2 next = new Vector2(Mathf.Sin(i * Mathf.Deg2Rad), Mathf.Cos(i * Mathf.Deg2Rad));
			float xDelta = Mathf.Abs(next.x - lastSample.x);
			float yDelta = Mathf.Abs(next.y - lastSample.y);
			lastSample = next;
			if (xDelta < xSmallest) xSmallest = xDelta;
			if (yDelta < ySmallest) ySmallest = yDelta;
		}
		EqualityTest a1 = new EqualityTest(10, gameObject, 1.5f, TestCallback);
		// a2 is a copy, so after five increments a2 logs 15 while a1 stays at 10.
		EqualityTest a2 = a1;
		a1.Log();
		for (int i=0; i<5; i++)
		{
			a2.Increment();
		}
		a2.Log();
	}

	protected void TestCallback()
	{
		Debug.Log("Callback Successful");
	}
}
