/*
 * Picks a GoKitLite easing function from an enum set in the inspector; the enum value indexes the
 * table, so both must stay in the same order.
 */
using System;
using GoKitLiteEasing;

[Serializable]
public struct SerializedGoKitEasing
{
	public enum EaseType
	{
		Linear, QuadraticIn, QuadraticOut, QuadraticInOut, BackIn, BackOut, BackInOut
	}

	static readonly Func<float, float, float>[] _functions =
	{
		Linear.EaseNone, Quadratic.EaseIn, Quadratic.EaseOut, Quadratic.EaseInOut, Back.EaseIn, Back.EaseOut, Back.EaseInOut
	};

	public EaseType type;

	public Func<float, float, float> function { get { return _functions[(int)type]; } }
}
