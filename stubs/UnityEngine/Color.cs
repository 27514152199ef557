// Stand-in for UnityEngine (headless): Color and Color32.
using System;

namespace UnityEngine {

public struct Color {
	public float r, g, b, a;
	public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
	public Color(float r, float g, float b) : this(r, g, b, 1f) {}
	public static Color white { get { return new Color(1, 1, 1); } }
	public static Color black { get { return new Color(0, 0, 0); } }
	public static Color red { get { return new Color(1, 0, 0); } }
	public static Color green { get { return new Color(0, 1, 0); } }
	public static Color yellow { get { return new Color(1, 0.92156863f, 0.015686275f); } }
	public static Color gray { get { return new Color(0.5f, 0.5f, 0.5f); } }
	public static Color grey { get { return gray; } }
	/// <summary>
	/// Exact field comparison in this stub; Unity compares colours approximately, treating tiny
	/// differences as equal.
	/// </summary>
	public static bool operator ==(Color x, Color y) { return x.r == y.r && x.g == y.g && x.b == y.b && x.a == y.a; }
	public static bool operator !=(Color x, Color y) { return !(x == y); }
	public override bool Equals(object o) { return o is Color c && this == c; }
	public override int GetHashCode() { return HashCode.Combine(r, g, b, a); }
}

public struct Color32 {
	public byte r, g, b, a;
	public Color32(byte r, byte g, byte b, byte a) { this.r = r; this.g = g; this.b = b; this.a = a; }
	public static implicit operator Color(Color32 c) { return new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f); }
}
}
