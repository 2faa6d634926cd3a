/*
 * Weight maps either a goals value or a progress value through an AnimationCurve. SpawnWeights
 * groups five such weights and a reclaimed value in an asset loaded by name from SpawnSettings.
 */
using UnityEngine;

[System.Serializable]
public class Weight
{
    public WeightInterpolation interpolation;
    public WeightType type;
    public AnimationCurve curve;

    public Weight()
    {
        this.interpolation = WeightInterpolation.CONSTANT;
        this.type = WeightType.GOALS;
        // Defaults to a flat zero curve over 0..1, so a new weight returns 0.
        this.curve = AnimationCurve.Linear(0f, 0f, 1f, 0f);
    }

    public float GetWeight(float goals, float progress)
    {
        switch (this.type)
        {
            case WeightType.GOALS:
                return this.curve.Evaluate(goals);
                
            case WeightType.PROGRESS:
                return this.curve.Evaluate(progress);
                
        }

        // Any type other than GOALS or PROGRESS falls back to progress.
        return this.curve.Evaluate(progress);
    }
}

public class SpawnWeights : ScriptableObject
{
    public const string weightsDirectory = "SpawnSettings/";

    public Weight needed;

    public Weight total;

    public Weight difficultyBias;

    public Weight difficultyWeight;

    public Weight difficultyNeededBias;

    public float reclaimed;

    public static SpawnWeights LoadWeights(string n)
    {
        // A null or empty name returns null without loading anything.
        if (string.IsNullOrEmpty(n))
            return null;

        return Resources.Load(weightsDirectory + n) as SpawnWeights;
    }
}
