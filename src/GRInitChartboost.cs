/*
 * A component whose Awake does no work, so attaching it changes nothing.
 */
using UnityEngine;

public class GRInitChartboost : MonoBehaviour
{
	void Awake()
	{
	}
}
