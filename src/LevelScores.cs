/*
 * Keeps the best score per level id in a save file, under keys made of "score_" plus the id. The
 * constructor reads stored scores for the given levels. The indexer and Merge only ever raise
 * values, and Save writes every entry and then the file.
 */
using UnityEngine;
using System.Collections.Generic;

public class LevelScores : SZ3PlayerScores
{
    public const string scoreKey = "score_";

    protected ObfuscatedFile _saveFile;

    public LevelScores(string name, float v, LevelInfo[] levels)
    {
        this.version = v;
        this._saveFile = new ObfuscatedFile(name);

        //load scores
        this.levelScores = new Dictionary<int, float>(levels.Length);
        for (int i = 0; i < levels.Length; ++i)
        {
            if (levels[i].levelId < 0)
                continue;

            float val = this._saveFile.GetFloat(scoreKey + levels[i].levelId, -1);
            // Missing entries default to -1, so only positive stored scores are loaded.
            if (val <= 0)
                continue;

            this.levelScores.Add(levels[i].levelId, val);
        }
    }

    /// <summary>
    /// Hides the base indexer's setter. Callers typed as LevelScores, such as LevelInfo.score, get
    /// this one.
    /// </summary>
    public new float this[LevelInfo l]
    {
        get { return base[l]; }
        set
        {
            // Levels with a negative index or a negative id are never recorded.
            if (l.index < 0)
                return;

            int id = l.levelId;
            if (id < 0)
                return;

            if (!this.levelScores.ContainsKey(id))
            {
                this.levelScores.Add(id, value);
                return;
            }

            // Lower or equal values are ignored, so a stored best score never drops.
            if (value <= levelScores[id])
                return;

            this.levelScores[id] = value;
        }
    }

    public void Merge(SZ3PlayerScores scores)
    {
        if (scores.levelScores == null)
            return;

        // Applies the same keep-the-higher rule as the indexer, then saves straight away.
        foreach(KeyValuePair<int, float> kv in scores.levelScores)
        {
            if (!this.levelScores.ContainsKey(kv.Key))
            {
                this.levelScores.Add(kv.Key, kv.Value);
            }
            else if (kv.Value > this.levelScores[kv.Key])
            {
                this.levelScores[kv.Key] = kv.Value;
            }
        }

        this.Save();
    }

    public void Save()
    {
        foreach(KeyValuePair<int, float> pair in this.levelScores)
        {
            this._saveFile.SetFloat(scoreKey + pair.Key, pair.Value);
        }
        this._saveFile.Save();
    }

    public void SetId(string i)
    {
        this.id = i;
    }
}
