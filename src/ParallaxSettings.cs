/*
 * Builds a row of randomly chosen background objects under one parent. It then attaches a
 * ParallaxObject that scrolls the row with the camera at scrollRate.
 */
using UnityEngine;

public class ParallaxSettings : ScriptableObject
{
    public Transform[] parallaxObjects;

    public float minItemSpacing;
    public float maxItemSpacing;
    public float scrollRate;
    
    public float zPosition;

    public void CreateParallaxObject(Camera cam, LevelBaseSettings s)
    {
        //create parallax object
        Transform p = new GameObject("parallax").transform;

        //set starting position
        Vector3 v = new Vector3(s.physicalWidth * -0.5f - 5f, s.physicalHeight * -0.5f, this.zPosition);

        // The row spans the part of the level this layer moves across, plus margins. Example: a
        // physical width of 132 and a scrollRate of 0.5 start x at -71 and end it at -71 + 66 + 10
        // = 5.
        float end = v.x + s.physicalWidth * (1f - this.scrollRate) + 10f;

        v.x += Random.Range(this.minItemSpacing, this.maxItemSpacing);

        // The loop stops at 100 objects even if end has not been reached.
        for (int i = 0; v.x < end && i < 100; ++i)
        {
            int r = Random.Range(0, this.parallaxObjects.Length);

            //instantiate the prefab
            Transform inst = Instantiate(this.parallaxObjects[r]);

            //set the parent
            inst.parent = p;

            //shift the position based on the size of the object
            Bounds bounds = inst.GetComponent<Renderer>().bounds;
            // Adds the renderer's left extent before placing the object and its right extent
            // after, so objects abut before the random gap is added.
            v.x += -bounds.min.x;
            inst.localPosition = v;
            v.x += bounds.max.x;

            //add some spacing
            v.x += Random.Range(this.minItemSpacing, this.maxItemSpacing);
        }

        p.gameObject.AddComponent<ParallaxObject>().Initialize(cam.transform, this.scrollRate);
    }
}
