// Stand-in for GoKitLite's easing functions: each maps elapsed time t of duration d to the eased progress (0 at start, 1 at end).
namespace GoKitLiteEasing
{
	public static class Linear
	{
		public static float EaseNone(float t, float d) { return t / d; }
	}

	public static class Quadratic
	{
		public static float EaseIn(float t, float d) { t /= d; return t * t; }
		public static float EaseOut(float t, float d) { t /= d; return -t * (t - 2f); }
		public static float EaseInOut(float t, float d) { t /= d * 0.5f; return t < 1f ? 0.5f * t * t : -0.5f * ((t - 1f) * (t - 3f) - 1f); }
	}

	public static class Back
	{
		const float s = 1.70158f, s2 = s * 1.525f;

		public static float EaseIn(float t, float d) { t /= d; return t * t * ((s + 1f) * t - s); }
		public static float EaseOut(float t, float d) { t = t / d - 1f; return t * t * ((s + 1f) * t + s) + 1f; }
		public static float EaseInOut(float t, float d)
		{
			t /= d * 0.5f;
			if (t < 1f) return 0.5f * t * t * ((s2 + 1f) * t - s2);
			t -= 2f;
			return 0.5f * (t * t * ((s2 + 1f) * t + s2) + 2f);
		}
	}
}
