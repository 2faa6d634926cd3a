using UnityEngine;
using UnityEngine.UI;

// The marker standing at a firing point, showing the shots left there.
public class FirePoint : MonoBehaviour
{
	public Text shotsText;

	public void SetShots(int shots)
	{
		shotsText.text = shots.ToString();
	}
}
