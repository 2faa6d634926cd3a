/// <summary>
/// Three interpolation modes, CONSTANT as default 0, then LINEAR and CURVE.
/// </summary>
public enum WeightInterpolation
{
    CONSTANT, LINEAR, CURVE
}
