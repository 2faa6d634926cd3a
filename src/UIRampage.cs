/*
 * Plays a timed rampage effect. Rampage activates the objects, starts the UI_Rampage animator
 * state and its sound, and after duration seconds hides them and calls the callback.
 */
using UnityEngine;
using System.Collections;

public class UIRampage : MonoBehaviour
{
    public Animator rampageAnimator;
    public GameObject animatorParent;

    public float duration;

    void Awake()
    {
        animatorParent.SetActive(false);
    }

    public void Rampage(System.Action callback)
    {
        animatorParent.SetActive(true);

        gameObject.SetActive(true);

        rampageAnimator.Play("UI_Rampage");

        SFXManager.PlaySound("rampage");

        StartCoroutine(DoWait(callback));
    }

    protected IEnumerator DoWait(System.Action callback)
    {
        // WaitForSeconds uses scaled time, so while Time.timeScale is 0 the wait does not finish.
        yield return new WaitForSeconds(duration);

        animatorParent.SetActive(false);
        gameObject.SetActive(false);

        if (callback != null) callback();
    }
}
