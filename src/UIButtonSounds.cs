/*
 * Adds a click listener in Start that plays the named sound. An empty name plays nothing.
 * Exceptions are logged here rather than passed on to the Button's click handling.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

[RequireComponent(typeof(Button))]
public class UIButtonSounds : MonoBehaviour
{
    public string onClick;

    void Start()
    {
        GetComponent<Button>().onClick.AddListener(OnClick);
    }

    protected void OnClick()
    {
        try
        {
            if (string.IsNullOrEmpty(onClick))
			{
                return;
			}

            SFXManager.PlaySound(onClick);
        }
        catch (Exception e)
        {
            Debug.LogError(string.Format("Clicked exception: {0}", e));
        }
    }
}
