/*
 * When Application.genuine is true, hides the invalid message, caps shader LOD and loads the menu
 * scene.
 */
using UnityEngine;

public class _TEMP_CheckValid : MonoBehaviour
{
	public GameObject invalidMessage;

	private void Awake()
	{
		if (!Application.genuine) return;
		Shader.globalMaximumLOD = 210;
		invalidMessage.SetActive(false);
		Application.LoadLevel("menu");
	}
}
