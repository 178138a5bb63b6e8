// Stand-in for Unity's Mathf (UnityEngine): float math helpers with Unity's angle and clamping rules.
using System;

namespace UnityEngine
{
	/// <summary>Float math; angles in degrees for the *Angle helpers, radians for the trigonometry.</summary>
	public struct Mathf
	{
		public const float PI = (float)Math.PI;
		public const float Infinity = float.PositiveInfinity;
		public const float NegativeInfinity = float.NegativeInfinity;
		public const float Deg2Rad = PI / 180f;
		public const float Rad2Deg = 180f / PI;
		public const float Epsilon = float.Epsilon;

		public static float Sin(float f) { return (float)Math.Sin(f); }
		public static float Cos(float f) { return (float)Math.Cos(f); }
		public static float Tan(float f) { return (float)Math.Tan(f); }
		public static float Asin(float f) { return (float)Math.Asin(f); }
		public static float Acos(float f) { return (float)Math.Acos(f); }
		public static float Atan2(float y, float x) { return (float)Math.Atan2(y, x); }
		public static float Sqrt(float f) { return (float)Math.Sqrt(f); }
		public static float Abs(float f) { return Math.Abs(f); }
		public static int Abs(int value) { return Math.Abs(value); }
		public static float Min(float a, float b) { return a < b ? a : b; }
		public static int Min(int a, int b) { return a < b ? a : b; }
		public static float Max(float a, float b) { return a > b ? a : b; }
		public static int Max(int a, int b) { return a > b ? a : b; }
		public static float Pow(float f, float p) { return (float)Math.Pow(f, p); }
		public static float Floor(float f) { return (float)Math.Floor(f); }
		/// <summary>Rounds half to even, as .NET's Math.Round.</summary>
		public static float Round(float f) { return (float)Math.Round(f); }
		public static int FloorToInt(float f) { return (int)Math.Floor(f); }
		public static int RoundToInt(float f) { return (int)Math.Round(f); }

		/// <summary>1 for zero and positive values, -1 for negative ones.</summary>
		public static float Sign(float f) { return f >= 0f ? 1f : -1f; }

		public static float Clamp(float value, float min, float max)
		{
			if (value < min)
				return min;
			return value > max ? max : value;
		}

		public static int Clamp(int value, int min, int max)
		{
			if (value < min)
				return min;
			return value > max ? max : value;
		}

		public static float Clamp01(float value) { return Clamp(value, 0f, 1f); }

		/// <summary>Linear blend, t clamped to [0, 1].</summary>
		public static float Lerp(float from, float to, float t) { return from + (to - from) * Clamp01(t); }

		/// <summary>Blends angles (degrees) the short way round; t clamped to [0, 1].</summary>
		public static float LerpAngle(float a, float b, float t)
		{
			return a + DeltaAngle(a, b) * Clamp01(t);
		}

		/// <summary>The shortest difference target - current in degrees, in (-180, 180].</summary>
		public static float DeltaAngle(float current, float target)
		{
			float fDelta = Repeat(target - current, 360f);
			return fDelta > 180f ? fDelta - 360f : fDelta;
		}

		/// <summary>t wrapped into [0, length).</summary>
		public static float Repeat(float t, float length)
		{
			return Clamp(t - Floor(t / length) * length, 0f, length);
		}

		public static float MoveTowards(float current, float target, float maxDelta)
		{
			if (Math.Abs(target - current) <= maxDelta)
				return target;
			return current + Sign(target - current) * maxDelta;
		}

		/// <summary>Equal within a relative 1e-6 (or a few float epsilons near zero).</summary>
		public static bool Approximately(float a, float b)
		{
			return Math.Abs(b - a) < Max(1e-6f * Max(Math.Abs(a), Math.Abs(b)), Epsilon * 8f);
		}
	}
}
