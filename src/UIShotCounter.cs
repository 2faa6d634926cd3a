/*
 * Row of bullet icons counting the shots left. The last remaining bullet is enlarged to 1.4 to
 * mark the next shot. UseShot shrinks that bullet away, and when the tween completes, hides it and
 * enlarges the one before. SetShots redraws the whole row at once. Initialize must run first, with
 * at least one shot.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

public class UIShotCounter : MonoBehaviour
{
    public Transform bulletPrefab;

    public float spacing;

    protected List<Transform> _bullets;
    protected int _shotCount;

    public void Initialize(int shots)
    {
        _bullets = new List<Transform>(shots);
        var parent = transform;

        for (int i = 0; i < shots; ++i)
        {
            var newBullet = UnityEngine.Object.Instantiate<Transform>(bulletPrefab);
            newBullet.SetParent(parent, false);
            // Bullets are placed left to right, so spacing 30 puts the third bullet at x = 60.
            newBullet.localPosition = new Vector3(i * spacing, 0, 0);
            newBullet.localScale = Vector3.one;

            _bullets.Add(newBullet);
        }

        _shotCount = shots;

        // The highest index is the next bullet to fire.
        _bullets[_shotCount - 1].localScale = new Vector3(1.4f, 1.4f, 1.4f);
    }

    public void UseShot()
    {
        // Decrementing first makes _shotCount the index of the bullet being removed. For example,
        // with 3 shots it removes index 2.
        --_shotCount;

        GoKitLite.instance.scaleTo(_bullets[_shotCount], 0.2f, Vector3.zero, 0, GoKitLiteEasing.Back.EaseIn).setCompletionHandler(OnAnimateShot);
    }

    public void SetShots(int shots)
    {
        _shotCount = shots;

        for (int i = 0; i < _bullets.Count; ++i)
        {
            // Bullets at or above the count are hidden and every scale is reset, so an earlier
            // enlargement does not linger.
            _bullets[i].gameObject.SetActive(i < _shotCount);
            _bullets[i].localScale = Vector3.one;
        }

        if (_shotCount > 0)
        {
            _bullets[_shotCount - 1].localScale = new Vector3(1.4f, 1.4f, 1.4f);
        }
    }

    protected void OnAnimateShot()
    {
        // _shotCount still indexes the bullet just shrunk. With none left, nothing is enlarged.
        _bullets[_shotCount].gameObject.SetActive(false);

        if (_shotCount <= 0)
        {
            return;
        }

        GoKitLite.instance.scaleTo(_bullets[_shotCount - 1], 0.2f, new Vector3(1.4f, 1.4f, 1.4f), 0, GoKitLiteEasing.Back.EaseOut);
    }
}
