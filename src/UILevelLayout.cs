/*
 * Places level and gate buttons along a chain of path segments. FindSegments builds one segment
 * per child PathLayout. SampleSegments splits the total point count across the segments by length
 * and marks which points are gates. At startup, each segment creates one button per stored point,
 * and levels are numbered continuously across segments; a gate takes the number of the level that
 * follows it. OnDrawGizmos draws the stored points, white for levels and cyan for gates.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class LevelPathSegmentPoint
{
    public Vector2 position;
    public LevelPathSegmentPointType type;

    public LevelPathSegmentPoint(Vector2 pos, LevelPathSegmentPointType t)
    {
        position = pos;
        type = t;
    }
}

[System.Serializable]
public class LevelPathSegment
{
    public PathLayout path;
    public LevelPathSegmentPoint[] points;
    public float length;

    /// <summary>
    /// Returns how many level buttons were made, so the caller can start the next segment's
    /// numbering after them.
    /// </summary>
    public int CreateLevels(Transform parent, Menu manager, TEMP_Level_Button button, UIGateButton gateButton, int level)
    {
        int count = 0;

        for(int i = 0; i < points.Length; i++)
        {
            if(points[i].type == LevelPathSegmentPointType.LEVEL)
            {
                TEMP_Level_Button b = GameObject.Instantiate(button);
                b.transform.SetParent(parent, false);
                b.transform.localPosition = points[i].position;

                b.Initialize(manager, level + count);
                ++count;
            }
            else
            {
                UIGateButton b = GameObject.Instantiate(gateButton);
                b.transform.SetParent(parent, false);
                b.transform.localPosition = points[i].position;

                // The gate gets the same number as the next level button, because count has not
                // yet advanced.
                b.Initialize(manager, level + count);
            }
        }

        return count;
    }

    public void MeasureLength()
    {
        length = path.MeasureLength();
    }

    /// <summary>
    /// A gate whose level equals start plus the current level offset takes the point before that
    /// level, so gates and levels alternate along the path. Returns how many LEVEL points were
    /// placed.
    /// </summary>
    public int CreatePoints(Transform t, List<GateInfo> gates, int count, int start)
    {
        // The gates list is shared by all segments, and entries are removed from it as they are
        // placed.
        Vector2[] l = path.PlacePoints(count);

        points = new LevelPathSegmentPoint[l.Length];

        int index = 0;

        // For start 10, count 3 and a gate at level 10: point 0 becomes the gate, point 1 level 10
        // and point 2 level 11, so 2 is returned. Only one gate can precede each level.
        for(int i = 0; i < points.Length; i++)
        {
            foreach(GateInfo g in gates)
            {
                if(g.level == start + index)
                {
                    points[i] = new LevelPathSegmentPoint(t.InverseTransformPoint(l[i]), LevelPathSegmentPointType.GATE);
                    // The gate uses this point, so the level moves on to the next one.
                    ++i;
                    // Placed once, so the next segment, starting at the same level, does not place
                    // it again.
                    gates.Remove(g);

                    break;
                }
            }

            // A gate on the segment's last point leaves its level to the next segment.
            if(i == points.Length)
            {
                break;
            }

            points[i] = new LevelPathSegmentPoint(t.InverseTransformPoint(l[i]), LevelPathSegmentPointType.LEVEL);
            ++index;
        }

        return index;
    }

    public void MovePoint(Transform t, int ind, Vector2 pos)
    {
        if(ind < 0 || ind >= points.Length)
        {
            return;
        }

        // The dragged position is snapped to the nearest point on the path, then stored in this
        // layout's local space.
        points[ind].position = t.InverseTransformPoint(path.ClosestPointOnPath(pos));
    }

    public void Draw(float scale)
    {
        for(int i = 0; i < points.Length; i++)
        {
            Gizmos.color = (points[i].type == LevelPathSegmentPointType.LEVEL) ?
                           Color.white :
                           Color.cyan;

            Gizmos.DrawSphere(points[i].position, scale);
        }
    }
}

public class UILevelLayout: MonoBehaviour
{
    public Menu manager;
    public TEMP_Level_Button levelButton;
    public UIGateButton gateButton;

    public LevelPathSegment[] segments;

    public int startLevel;

    public int endLevel;

    public float pointScale;

    private void Start()
    {
        Transform t = this.transform;

        int level = startLevel;

        for(int i = 0; i < segments.Length; i++)
        {
            // Each segment returns its level count, so the next segment starts numbering right
            // after it.
            level += segments[i].CreateLevels(t, manager, levelButton, gateButton, level);
        }
    }

    public void SampleSegments()
    {
        LevelsDirectory directory = LevelsDirectory.LoadDirectory(true);

        if(directory == null)
        {
            return;
        }

        Transform t = this.transform;

        List<GateInfo> gates = new List<GateInfo>(directory.gates.Length);

        for(int i = 0; i < directory.gates.Length; i++)
        {
            // Only gates in the range [startLevel, endLevel) are placed.
            if(directory.gates[i].level >= startLevel &&
               directory.gates[i].level < endLevel)
            {
                gates.Add(directory.gates[i]);
            }
        }

        // Points needed are the levels in range plus their gates. With 30 levels, startLevel 0,
        // endLevel 20 and 2 gates, that is 22.
        int totalPoints = Mathf.Min(directory.levels.Length, endLevel) - startLevel + gates.Count;

        float length = 0.0f;

        for(int i = 0; i < segments.Length; i++)
        {
            segments[i].MeasureLength();
            length += segments[i].length;
        }

        int countRemaining = totalPoints;
        int level = startLevel;
        // Spacing divides the total length into totalPoints - 1 gaps; 22 points over length 210
        // give spacing 10.
        float spacing = length / (totalPoints - 1.0f);

        for(int i = 0; i < segments.Length - 1; i++)
        {
            // A segment of length 47 at spacing 10 gets 5 points.
            int count = Mathf.RoundToInt(segments[i].length / spacing);

            level += segments[i].CreatePoints(t, gates, count, level);

            countRemaining -= count;
        }

        // The last segment takes whatever count remains, which absorbs the rounding of the earlier
        // segments.
        segments[segments.Length - 1].CreatePoints(t, gates, countRemaining, level);
    }

    public void FindSegments()
    {
        // Replacing the array drops any points placed earlier; segment order follows the order
        // GetComponentsInChildren returns.
        PathLayout[] paths = GetComponentsInChildren<PathLayout>();

        segments = new LevelPathSegment[paths.Length];

        for(int i = 0; i < segments.Length; i++)
        {
            segments[i] = new LevelPathSegment();
            segments[i].path = paths[i];
        }
    }

    void OnDrawGizmos()
    {
        // Points are stored in local space, so drawing uses this transform's matrix.
        Gizmos.matrix = this.transform.localToWorldMatrix;

        for(int i = 0; i < segments.Length; i++)
        {
            segments[i].Draw(pointScale);
        }
    }
}
