/*
 * Catalogues levels and gates and loads a level from its binary file. LevelsDirectory holds
 * serialized LevelInfo, GateInfo and DefaultFriend arrays. Its Load step creates the shared
 * LevelScores, gives each level its list position and those scores, and fills maps keyed by id.
 * LevelInfo derives score, stars and version from the scores and from LevelUpdater data. Its Load
 * reads the level file, instantiates the saved objects and passes everything to the LevelManager.
 */
using UnityEngine;
using System.IO;
using System.Collections.Generic;

[System.Serializable]
public class DefaultFriend
{
    public string name;
    public Sprite image;
    /// <summary>
    /// LevelInfo stores these ids to tie friends to star tiers.
    /// </summary>
    [SerializeField,HideInInspector]
    public int id;
}

[System.Serializable]
public class LevelInfo
{
    public string name;
    public float threeStarPercent;
    public ZombieGoal[] zombieGoals;
    public LevelGoal[] levelGoals;
    public int levelId;
    [SerializeField,HideInInspector]
    protected int _buildVersion;
    [HideInInspector,SerializeField]
    protected int _oneStarFriendId;
    [HideInInspector,SerializeField]
    protected int _twoStarFriendId;
    [HideInInspector,SerializeField]
    protected int _threeStarFriendId;

    protected LevelScores _scores;

    /// <summary>
    /// Absent friends become -1 in the one-star and two-star slots and -2 in the three-star slot.
    /// GetFriendScore compares these values against friend ids.
    /// </summary>
    public LevelInfo(string n, int id, int version, float threeStar, ZombieGoal[] z, LevelGoal[] l, DefaultFriend f0, DefaultFriend f1, DefaultFriend f2)
    {
        this.name = n;
        this.levelId = id;
        this._buildVersion = version;
        this.threeStarPercent = threeStar;
        this.zombieGoals = z;
        this.levelGoals = l;
        this._oneStarFriendId = f0 != null ? f0.id : -1;
        this._twoStarFriendId = f1 != null ? f1.id : -1;
        this._threeStarFriendId = f2 != null ? f2.id : -2;

    }

    /// <summary>
    /// Set by OnDirectoryLoaded: the list position for regular levels, -1 for gate levels.
    /// </summary>
    public int index { get; protected set; }
    public LevelUpdateData updateData { get { return LevelUpdater.GetLevelData(this.levelId); } }
    /// <summary>
    /// The higher of the downloaded update version and the build version, or the build version
    /// alone when no update exists.
    /// </summary>
    public int version
    {
        get
        {
            if (this.updateData != null)
                return Mathf.Max(this.updateData.version, this._buildVersion);

            return this._buildVersion;
        }
    }

    /// <summary>
    /// Builds a new array on each read, with zombie goals first and level goals after them.
    /// </summary>
    public IGoal[] goals
    {
        get
        {
            IGoal[] goals = new IGoal[this.zombieGoals.Length + this.levelGoals.Length];
            for (int i = 0; i < this.zombieGoals.Length; ++i)
                goals[i] = this.zombieGoals[i];

            for(int i = 0; i < this.levelGoals.Length; ++i)
                goals[i + this.zombieGoals.Length] = this.levelGoals[i];

            return goals;
        }
    }

    /// <summary>
    /// Reads 0 and ignores writes while no LevelScores is attached, as is the case for gate levels.
    /// </summary>
    public float score
    {
        get 
        {
            if (this._scores == null)
                return 0;

            return this._scores[this];
        }
        set
        {
            if (this._scores == null)
                return;

            this._scores[this] = value;
        }
    }

    public int stars
    {
        get
        {
            float p = this.score;
            // A three-star threshold below 1 is replaced by 1.25, and the two-star mark sits
            // halfway between 1 and the threshold. Example: a threshold of 0.8 becomes 1.25, two
            // stars then needs over 1.125, so a score of 1.2 earns 2 stars. A score of exactly 1
            // earns none.
            float thr = this.threeStarPercent < 1f ? 1.25f : this.threeStarPercent;
            float two = Mathf.Lerp(1f, thr, 0.5f);
            if (p > thr)
                return 3;
            if (p > two)
                return 2;
            if (p > 1f)
                return 1;

            return 0;
        }
    }

    /// <summary>
    /// Matches the one-star rule: any score strictly above 1.
    /// </summary>
    public bool finished { get { return this.score > 1; } }

    public void OnDirectoryLoaded(int ind, LevelScores s)
    {
        this.index = ind;
        this._scores = s;
    }

    public void Load(LevelManager m)
    {
        //load bytes
        TextAsset loaded = Resources.Load(LevelsDirectory.levelFilesPath + this.name) as TextAsset;
        byte[] data = loaded.bytes;

        // The file is read in a fixed order. First come LevelData's own fields, then a byte prefab
        // count with that many prefab names. Last is a UInt16 object count with, for each object,
        // a prefab index byte, a size byte and that object's data.
        SaveableObject[] objects = null;

        LevelData d;

        //get the reader
        using(BinaryReader r = new BinaryReader(new MemoryStream(data)))
        {
            //init
            d = new LevelData(r);

            //update level data:
            this.UpdateLevelData(d);

            //load prefabs
            SaveableObject[] prefabs = new SaveableObject[r.ReadByte()];
            for (int i = 0; i < prefabs.Length; ++i)
            {
                prefabs[i] = (Resources.Load(LevelsDirectory.prefabsPath + r.ReadString()) as GameObject).GetComponent<SaveableObject>();
            }

            //load objects
            objects = new SaveableObject[r.ReadUInt16()];
            for (int i = 0; i < objects.Length; ++i)
            {
                byte prefabID = r.ReadByte();
                // The size byte is handed to DeserializeData together with the reader.
                byte size = r.ReadByte();

                // The prefab index refers to the prefab list just read.
                SaveableObject instance = Object.Instantiate(prefabs[prefabID]);
                instance.DeserializeData(r, size);

                //hack for smoothing grass tops
                PassthroughPlatform p = instance as PassthroughPlatform;
                if (p != null)
                {
                    p.Smooth(d.grid);
                }

                objects[i] = instance;
            }

            //call post deserialization methods
            for (int i = 0; i < objects.Length; ++i)
            {
                // Runs only after every object exists, so each can resolve links to others in the
                // full array. OnPlay follows as a separate pass.
                objects[i].OnDeserialized(objects);
            }

            for (int i = 0; i < objects.Length; ++i)
            {
                objects[i].OnPlay();
            }
        }

        // Called after the reader is disposed, passing the effective version and the directory
        // index.
        m.Initialize(this.name, this.version, this.index, d, objects, 0);
    }

    public float GetFriendScore(DefaultFriend friend)
    {
        // Uses the same threshold rule as stars and returns the minimum score for the tier whose
        // stored friend id matches, checking one star first. Example: a threshold of 2 gives 1,
        // 1.5 or 2.
        float thr = this.threeStarPercent < 1f ? 1.25f : this.threeStarPercent;

        if (this._oneStarFriendId == friend.id) return 1f;
        if (this._twoStarFriendId == friend.id) return Mathf.Lerp(1f, thr, 0.5f);
        if (this._threeStarFriendId == friend.id) return thr;

        return 0f;
    }

    protected void UpdateLevelData(LevelData d)
    {
        LevelUpdateData up = this.updateData;
        if (up == null)
            return;

        // The update's difficulty modifier applies only when the update is newer than the build.
        if (up.version <= this._buildVersion)
            return;

        d.spawnManager.difficultyModifier = up.difficultyModifier;
    }
}

/// <summary>
/// Groups three levels under one gate number. OnDirectoryLoaded gives each of them index -1 and no
/// scores, so their scores read 0 and are never stored.
/// </summary>
[System.Serializable]
public class GateInfo
{
    [HideInInspector,SerializeField]
    protected int _level;
    [HideInInspector,SerializeField]
    protected LevelInfo _level0;
    [HideInInspector,SerializeField]
    protected LevelInfo _level1;
    [HideInInspector,SerializeField]
    protected LevelInfo _level2;

    public GateInfo(int l, LevelInfo l0, LevelInfo l1, LevelInfo l2)
    {
        this._level = l;
        this._level0 = l0;
        this._level1 = l1;
        this._level2 = l2;
    }

    public int level { get { return this._level; } }
    public LevelInfo level0 { get { return this._level0; } }
    public LevelInfo level1 { get { return this._level1; } }
    public LevelInfo level2 { get { return this._level2; } }

    public void OnDirectoryLoaded()
    {
        this._level0.OnDirectoryLoaded(-1, null);
        this._level1.OnDirectoryLoaded(-1, null);
        this._level2.OnDirectoryLoaded(-1, null);
    }
}

public class LevelsDirectory : ScriptableObject
{
    public const string levelFilesPath = "LevelData/";
    public const string prefabsPath = "Constructs/";
    public const string levelScoresName = "levelScores";
    public const string levelDirectoryPath = "LevelData/LevelsDirectory";

    [HideInInspector, SerializeField]
    protected LevelInfo[] _levels;
    [HideInInspector,SerializeField]
    protected GateInfo[] _gates;
    [SerializeField,HideInInspector]
    protected DefaultFriend[] _defaultFriends;
    [HideInInspector,SerializeField]
    protected Sprite _defaultUserImage;
    [SerializeField]
    protected float _version;

    /// <summary>
    /// When editor is left true, Load is skipped and scores and the id maps stay unset. LoadLevel
    /// and Save both use them.
    /// </summary>
    public static LevelsDirectory LoadDirectory(bool editor = true)
    {
        LevelsDirectory r = Resources.Load(levelDirectoryPath) as LevelsDirectory;
        if (!editor)
            r.Load();

        return r;
    }

    public LevelInfo[] levels { get { return this._levels; } }
    public GateInfo[] gates { get { return this._gates; } }
    public DefaultFriend[] defaultFriends { get { return this._defaultFriends; } }
    public Sprite defaultUserImage { get { return this._defaultUserImage; } }
    public float version { get { return this._version; } }

    public LevelScores scores { get; protected set; }
    public Dictionary<int, LevelInfo> organizedLevels { get; protected set; }
    public Dictionary<int, GateInfo> organizedGates { get; protected set; }

    /// <summary>
    /// Fills the serialized fields only; it builds no maps or scores.
    /// </summary>
    public void Create(LevelInfo[] levels, GateInfo[] gates, DefaultFriend[] defaultFriends, Sprite defaultUserImage, float version)
    {
        this._levels = levels;
        this._gates = gates;
        this._defaultFriends = defaultFriends;
        this._defaultUserImage = defaultUserImage;
        this._version = version;
    }

    public void LoadLevel(LevelManager m, int id)
    {
        // An unknown id logs a warning and loads nothing.
        if (!this.organizedLevels.ContainsKey(id))
        {
            Debug.LogWarning("Level id is does not exist!");
            return;
        }

        this.organizedLevels[id].Load(m);
    }

    public void Save()
    {
        this.scores.Save();
    }

    protected void Load()
    {
        this.scores = new LevelScores(levelScoresName, this.version, this.levels);

        // The capacity counts the regular levels plus three per gate.
        this.organizedLevels = new Dictionary<int, LevelInfo>(this._levels.Length + this._gates.Length * 3);
        this.organizedGates = new Dictionary<int, GateInfo>(this._gates.Length);

        for (int i = 0; i < this._levels.Length; ++i)
        {
            this._levels[i].OnDirectoryLoaded(i, this.scores);
            // Dictionary.Add throws on a repeated id, so level ids must be unique across regular
            // and gate levels.
            this.organizedLevels.Add(this._levels[i].levelId, this._levels[i]);
        }

        for (int i = 0; i < this._gates.Length; ++i)
        {
            this._gates[i].OnDirectoryLoaded();
            this.organizedGates.Add(this._gates[i].level, this._gates[i]);
            this.organizedLevels.Add(this._gates[i].level0.levelId, this._gates[i].level0);
            this.organizedLevels.Add(this._gates[i].level1.levelId, this._gates[i].level1);
            this.organizedLevels.Add(this._gates[i].level2.levelId, this._gates[i].level2);
        }
    }
}
