/*
 * Component with empty Start and Update that adds no behaviour.
 */
using UnityEngine;

public class UILevelButton : MonoBehaviour
{
    void Start()
    {
    }

    void Update()
    {
    }
}
