/*
 * Places goal items on level paths. SpawnItems picks at most one candidate stretch per path point,
 * then walks those candidates deciding which receive an item. SpawnItem instantiates the goal
 * prefab at a random spot on a chosen stretch.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A stretch between two world positions along which an item may be placed.
/// </summary>
public struct SpawnSegment
{
    public Vector3 start;
    public Vector3 end;

    public SpawnSegment(Vector3 s, Vector3 e)
    {
        this.start = s;
        this.end = e;
    }
}

public class LevelGoalPuppySettings : LevelGoalSettings
{
    public override void SpawnItems(LevelManager m, LevelGoal g)
    {
        List<SpawnSegment> validSegments = new List<SpawnSegment>(m.pathPoints.Length * 4);

        //select a random position in each path point
        for (int i = 0; i < m.pathPoints.Length; ++i)
        {
            // Candidates for this path point; one is picked at random below.
            List<SpawnSegment> segments = new List<SpawnSegment>(m.pathPoints[i].movePoints.Length);
            for (int j = 0; j < m.pathPoints[i].movePoints.Length; ++j)
            {
                if (m.pathPoints[i].movePoints[j].type != LevelPath.MovePointType.NORMAL)
                    continue;

                Vector3 start = m.pathPoints[i].movePoints[j].position;
                // The segment runs from this NORMAL point to the next move point. It needs at
                // least 8 units of width because each end is pulled in by 4, which keeps start
                // left of end.
                Vector3 end = m.pathPoints[i].movePoints[j + 1].position;

                //don't add anywhere with too little horizontal space
                if (end.x - start.x < 8f)
                    continue;

                //add the segment
                segments.Add(new SpawnSegment(start + new Vector3(4f, 0f, 0f), end - new Vector3(4f, 0f, 0f)));
            }

            if (segments.Count == 0)
                continue;

            validSegments.Add(segments[Random.Range(0, segments.Count)]);
        }

        //randomly select segments to spawn the items on
        int remaining = g.spawnCount;
        for (int i = 0; i < validSegments.Count; ++i)
        {
            if (remaining <= 0)
                break;

            int stepsLeft = (validSegments.Count - i);
            // Each segment is chosen with chance 1 / (stepsLeft - remaining + 1), so once
            // remaining equals stepsLeft every later segment is taken. Example: 5 segments and 2
            // items give a 1 in 4 chance at the first segment.
            int r = Random.Range(0, stepsLeft - remaining + 1);
            if (r != 0)
                continue;

            //spawn an item on this segment
            SpawnItem(m, validSegments[i]);
            remaining -= 1;
        }
    }

    protected void SpawnItem(LevelManager m, SpawnSegment segment)
    {
        Vector3 p = Vector3.Lerp(segment.start, segment.end, Random.Range(0f, 1f)) - Vector3.up;
        LevelGoalItem instance = Instantiate(item, p, Quaternion.identity);
        // Copying the prefab name drops the suffix Instantiate adds, so the name comparison in
        // LevelGoalSettings.CheckItem matches this item.
        instance.name = item.name;

        instance.Spawn(m);
    }
}
