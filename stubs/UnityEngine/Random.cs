// Stand-in for the Unity 4 engine (UnityEngine): Random, a seeded xorshift128 generator of our own,
// so the same seed always gives the same sequence (the dungeon tiles are laid out from it).
using System;

namespace UnityEngine
{
	public static class Random
	{
		static int currentSeed;
		static uint s0, s1, s2, s3;

		// A fixed start-up seed, so that runs repeat.
		static Random() { Init(0); }

		// Setting the seed restarts the sequence.
		public static int seed
		{
			get { return currentSeed; }
			set { Init(value); }
		}

		static void Init(int value)
		{
			currentSeed = value;
			uint z = (uint)value;
			s0 = Mix(ref z); s1 = Mix(ref z); s2 = Mix(ref z); s3 = Mix(ref z);
			if ((s0 | s1 | s2 | s3) == 0) s0 = 1;
		}

		static uint Mix(ref uint z)
		{
			z += 0x9E3779B9u;
			uint t = z;
			t = (t ^ (t >> 16)) * 0x85EBCA6Bu;
			t = (t ^ (t >> 13)) * 0xC2B2AE35u;
			return t ^ (t >> 16);
		}

		static uint Next()
		{
			uint t = s0 ^ (s0 << 11);
			s0 = s1; s1 = s2; s2 = s3;
			s3 = s3 ^ (s3 >> 19) ^ t ^ (t >> 8);
			return s3;
		}

		// 0..1, both ends included.
		public static float value { get { return (Next() & 0x7FFFFFu) / 8388607f; } }

		// min..max, both ends included.
		public static float Range(float min, float max) { return min + (max - min) * value; }

		// min..max-1 (max excluded); when max < min, a value in max+1..min; min when they are equal.
		public static int Range(int min, int max)
		{
			if (min == max) return min;
			long span = Math.Abs((long)max - min);
			long r = Next() % span;
			return (int)(min < max ? min + r : min - r);
		}

		public static Vector3 onUnitSphere
		{
			get
			{
				float z = value * 2f - 1f;
				double phi = value * 2.0 * Math.PI;
				float r = (float)Math.Sqrt(Math.Max(0f, 1f - z * z));
				return new Vector3(r * (float)Math.Cos(phi), r * (float)Math.Sin(phi), z);
			}
		}
	}
}
