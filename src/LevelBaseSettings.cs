/*
 * Holds per-level layout values and derives grid and world sizes from them. Only areas and
 * segmentWidth are set per asset; the rest come from LevelSpawnConstants, and each physical value
 * is the grid value times scale.
 */
using UnityEngine;

public class LevelBaseSettings : ScriptableObject
{
    public const string levelSettingsDirectory = "SpawnSettings/";

    public int areas = 0;
    public int segmentWidth = 11;

    /// <summary>
    /// Returns null when no asset of this type exists at the path.
    /// </summary>
    public static LevelBaseSettings LoadSettings(string n)
    {
        return Resources.Load(levelSettingsDirectory + n) as LevelBaseSettings;
    }

    public int width { get { return this.segments * this.segmentWidth; } }
    public int physicalWidth { get { return this.width * this.scale; } }
    public int playAreaWidth { get { return this.segmentsPerScreen * this.segmentWidth; } }
    public int physicalPlayAreaWidth { get { return this.playAreaWidth * this.scale; } }

    public float playAreaAspect { get { return (float)this.playAreaWidth / (float)this.playAreaHeight; } }

    /// <summary>
    /// Example: 4 areas with 3 segments per screen give 6 segments. With segment width 11 that is
    /// width 66, physical width 132, play area width 33 and aspect 33 / 20 = 1.65.
    /// </summary>
    public int segments { get { return this.areas + (this.segmentsPerScreen - 1); } }
    public int moveDistance { get { return this.segmentWidth * this.scale; } }
    public int playAreaHeight { get { return LevelSpawnConstants.playAreaHeight; } }
    public int physicalPlayAreaHeight { get { return LevelSpawnConstants.physicalPlayAreaHeight; } }
    public int scale { get { return LevelSpawnConstants.scale; } }
    public int height { get { return LevelSpawnConstants.height; } }
    public int physicalHeight { get { return LevelSpawnConstants.physicalHeight; } }
    public int segmentsPerScreen { get { return LevelSpawnConstants.segmentsPerScreen; } }

    public int physicalSegmentWidth { get { return this.segmentWidth * this.scale; } }
}
