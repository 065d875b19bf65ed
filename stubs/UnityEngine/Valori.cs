// Stand-in for the Unity engine (not Unity): vectors, colours, maths, time, input and screen, with
// only the members that src/ and the host part call.
using System;

namespace UnityEngine {

	public struct Vector2 {
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		public static Vector2 one => new Vector2(1f, 1f);
		public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0f);
	}

	public struct Vector3 {
		public float x, y, z;
		public Vector3(float x, float y, float z = 0f) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 zero => new Vector3(0f, 0f, 0f);
		public static Vector3 one => new Vector3(1f, 1f, 1f);
		public static Vector3 up => new Vector3(0f, 1f, 0f);
		public static Vector3 down => new Vector3(0f, -1f, 0f);
		public static Vector3 right => new Vector3(1f, 0f, 0f);
		public float magnitude => Mathf.Sqrt(x * x + y * y + z * z);
		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator *(Vector3 a, float k) => new Vector3(a.x * k, a.y * k, a.z * k);
		public static Vector3 operator *(float k, Vector3 a) => a * k;
		public static Vector3 operator /(Vector3 a, float k) => a * (1f / k);
		// As in Unity, two vectors are equal when they are closer than 0.00001.
		public static bool operator ==(Vector3 a, Vector3 b) => (a - b).magnitude < 1e-5f;
		public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);
		public override bool Equals(object o) => o is Vector3 v && v == this;
		public override int GetHashCode() => (x, y, z).GetHashCode();
		public static Vector3 Scale(Vector3 a, Vector3 b) => new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
		public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * Mathf.Clamp01(t);
		public static Vector3 MoveTowards(Vector3 da, Vector3 a, float passo) {
			float d = (a - da).magnitude;
			return d <= passo ? a : da + (a - da) / d * passo;
		}
	}

	/// <summary>Only the turn about z is kept: the game turns its sprites in the screen's plane alone.</summary>
	public struct Quaternion {
		public float gradiZ;
	}

	public enum Space { World, Self }

	public struct Color {
		public float r, g, b, a;
		public Color(float r, float g, float b, float a = 1f) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public static Color white => new Color(1f, 1f, 1f);
	}

	public static class ColorUtility {
		public static bool TryParseHtmlString(string html, out Color colore) {
			colore = default;
			// Only the nine-character #RRGGBBAA form parses here; Unity also accepts #RGB, #RGBA,
			// #RRGGBB and colour names, which give false in this stub.
			if (html.Length != 9 || html[0] != '#' || !uint.TryParse(html.Substring(1), System.Globalization.NumberStyles.HexNumber, null, out uint v)) {
				return false;
			}
			colore = new Color((v >> 24) / 255f, (v >> 16 & 255) / 255f, (v >> 8 & 255) / 255f, (v & 255) / 255f);
			return true;
		}
	}

	public static class Mathf {
		public const float PI = MathF.PI;
		public static float Sqrt(float f) => MathF.Sqrt(f);
		public static float Sin(float f) => MathF.Sin(f);
		public static float Min(float a, float b) => MathF.Min(a, b);
		public static float Clamp01(float f) => Math.Clamp(f, 0f, 1f);
	}

	public static class Random {
		static System.Random generatore = new System.Random();
		public static float value => (float)generatore.NextDouble();
		public static int Range(int min, int max) => generatore.Next(min, max);
		public static float Range(float min, float max) => min + value * (max - min);
	}

	public static class Time {
		internal static double tempo;
		/// <summary>
		/// Every frame lasts a fixed sixtieth of a second here, where Unity reports the real time
		/// of the last frame.
		/// </summary>
		public static float deltaTime => 1f / 60f;
		public static float time => (float)tempo;
	}

	public enum KeyCode { Escape }

	public static class Input {
		public static bool GetMouseButtonDown(int tasto) => tasto == 0 && Motore.tocco;
		public static bool GetKeyDown(KeyCode tasto) => Motore.tasti.Contains(tasto);
	}

	public static class SleepTimeout {
		public const int NeverSleep = -1;
	}

	public static class Screen {
		/// <summary>
		/// A fixed 1080 by 1920 screen, where Unity reports the size of the real display.
		/// </summary>
		public static int width => 1080;
		public static int height => 1920;
		public static int sleepTimeout { get; set; }
	}

	public class HeaderAttribute : Attribute {
		public HeaderAttribute(string titolo) { }
	}
}
