// Stand-in for Quaternion (UnityEngine): rotations, Euler order Z then X then Y, left-handed.
using System;
using System.Globalization;

namespace UnityEngine
{
	[Serializable]
	public struct Quaternion
	{
		public const float kEpsilon = 1E-06f;
		public float x;
		public float y;
		public float z;
		public float w;

		public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

		public float this[int index]
		{
			get
			{
				switch (index)
				{
					case 0: return x;
					case 1: return y;
					case 2: return z;
					case 3: return w;
					default: throw new IndexOutOfRangeException("Invalid Quaternion index!");
				}
			}
			set
			{
				switch (index)
				{
					case 0: x = value; break;
					case 1: y = value; break;
					case 2: z = value; break;
					case 3: w = value; break;
					default: throw new IndexOutOfRangeException("Invalid Quaternion index!");
				}
			}
		}

		public static Quaternion identity { get { return new Quaternion(0f, 0f, 0f, 1f); } }

		public void Set(float new_x, float new_y, float new_z, float new_w) { x = new_x; y = new_y; z = new_z; w = new_w; }

		public Vector3 eulerAngles
		{
			get { return ToEuler(this); }
			set { this = Euler(value); }
		}

		public static float Dot(Quaternion a, Quaternion b) { return a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w; }

		public static Quaternion Euler(float x, float y, float z)
		{
			Quaternion qx = AngleAxis(x, Vector3.right);
			Quaternion qy = AngleAxis(y, Vector3.up);
			Quaternion qz = AngleAxis(z, Vector3.forward);
			return qy * qx * qz;
		}
		public static Quaternion Euler(Vector3 euler) { return Euler(euler.x, euler.y, euler.z); }

		public static Quaternion AngleAxis(float angle, Vector3 axis)
		{
			Vector3 n = axis.normalized;
			float half = angle * Mathf.Deg2Rad * 0.5f;
			float s = Mathf.Sin(half);
			return new Quaternion(n.x * s, n.y * s, n.z * s, Mathf.Cos(half));
		}

		public void ToAngleAxis(out float angle, out Vector3 axis)
		{
			Quaternion q = Normalize(this);
			if (q.w < 0f) q = new Quaternion(-q.x, -q.y, -q.z, -q.w);
			angle = 2f * Mathf.Acos(Mathf.Clamp(q.w, -1f, 1f)) * Mathf.Rad2Deg;
			float s = Mathf.Sqrt(1f - q.w * q.w);
			if (s < 0.0001f) axis = Vector3.right;
			else axis = new Vector3(q.x / s, q.y / s, q.z / s);
		}

		public static Quaternion LookRotation(Vector3 forward) { return LookRotation(forward, Vector3.up); }
		public static Quaternion LookRotation(Vector3 forward, Vector3 upwards)
		{
			Vector3 f = forward.normalized;
			if (f.sqrMagnitude < Vector3.kEpsilon) return identity;
			Vector3 r = Vector3.Cross(upwards, f);
			if (r.sqrMagnitude < 1E-10f)
			{
				// up parallel to forward: use any perpendicular
				r = Vector3.Cross(Mathf.Abs(f.y) < 0.9f ? Vector3.up : Vector3.forward, f);
			}
			r = r.normalized;
			Vector3 u = Vector3.Cross(f, r);
			return FromBasis(r, u, f);
		}

		internal static Quaternion FromBasis(Vector3 r, Vector3 u, Vector3 f)
		{
			// columns of the rotation matrix are r, u, f
			float m00 = r.x, m01 = u.x, m02 = f.x;
			float m10 = r.y, m11 = u.y, m12 = f.y;
			float m20 = r.z, m21 = u.z, m22 = f.z;
			float trace = m00 + m11 + m22;
			Quaternion q;
			if (trace > 0f)
			{
				float s = Mathf.Sqrt(trace + 1f) * 2f;
				q = new Quaternion((m21 - m12) / s, (m02 - m20) / s, (m10 - m01) / s, 0.25f * s);
			}
			else if (m00 > m11 && m00 > m22)
			{
				float s = Mathf.Sqrt(1f + m00 - m11 - m22) * 2f;
				q = new Quaternion(0.25f * s, (m01 + m10) / s, (m02 + m20) / s, (m21 - m12) / s);
			}
			else if (m11 > m22)
			{
				float s = Mathf.Sqrt(1f + m11 - m00 - m22) * 2f;
				q = new Quaternion((m01 + m10) / s, 0.25f * s, (m12 + m21) / s, (m02 - m20) / s);
			}
			else
			{
				float s = Mathf.Sqrt(1f + m22 - m00 - m11) * 2f;
				q = new Quaternion((m02 + m20) / s, (m12 + m21) / s, 0.25f * s, (m10 - m01) / s);
			}
			return Normalize(q);
		}

		public void SetLookRotation(Vector3 view) { this = LookRotation(view); }
		public void SetLookRotation(Vector3 view, Vector3 up) { this = LookRotation(view, up); }
		public void SetFromToRotation(Vector3 fromDirection, Vector3 toDirection) { this = FromToRotation(fromDirection, toDirection); }

		public static Quaternion FromToRotation(Vector3 fromDirection, Vector3 toDirection)
		{
			Vector3 a = fromDirection.normalized;
			Vector3 b = toDirection.normalized;
			float d = Mathf.Clamp(Vector3.Dot(a, b), -1f, 1f);
			Vector3 axis = Vector3.Cross(a, b);
			if (axis.sqrMagnitude < 1E-10f)
			{
				if (d > 0f) return identity;
				axis = Vector3.Cross(a, Mathf.Abs(a.x) < 0.9f ? Vector3.right : Vector3.up);
			}
			return AngleAxis(Mathf.Acos(d) * Mathf.Rad2Deg, axis);
		}

		public static Quaternion Inverse(Quaternion rotation)
		{
			float n = Dot(rotation, rotation);
			if (n == 0f) return rotation;
			return new Quaternion(-rotation.x / n, -rotation.y / n, -rotation.z / n, rotation.w / n);
		}

		public static float Angle(Quaternion a, Quaternion b)
		{
			float d = Mathf.Min(Mathf.Abs(Dot(a, b)), 1f);
			return Mathf.Acos(d) * 2f * Mathf.Rad2Deg;
		}

		public static Quaternion Slerp(Quaternion from, Quaternion to, float t) { return SlerpUnclamped(from, to, Mathf.Clamp01(t)); }
		public static Quaternion SlerpUnclamped(Quaternion from, Quaternion to, float t)
		{
			float cos = Dot(from, to);
			if (cos < 0f)
			{
				cos = -cos;
				to = new Quaternion(-to.x, -to.y, -to.z, -to.w);
			}
			float k0, k1;
			if (cos > 0.9999f)
			{
				k0 = 1f - t;
				k1 = t;
			}
			else
			{
				float angle = Mathf.Acos(cos);
				float sin = Mathf.Sin(angle);
				k0 = Mathf.Sin((1f - t) * angle) / sin;
				k1 = Mathf.Sin(t * angle) / sin;
			}
			return Normalize(new Quaternion(from.x * k0 + to.x * k1, from.y * k0 + to.y * k1, from.z * k0 + to.z * k1, from.w * k0 + to.w * k1));
		}
		public static Quaternion Lerp(Quaternion from, Quaternion to, float t)
		{
			t = Mathf.Clamp01(t);
			if (Dot(from, to) < 0f) to = new Quaternion(-to.x, -to.y, -to.z, -to.w);
			return Normalize(new Quaternion(from.x + (to.x - from.x) * t, from.y + (to.y - from.y) * t, from.z + (to.z - from.z) * t, from.w + (to.w - from.w) * t));
		}
		public static Quaternion RotateTowards(Quaternion from, Quaternion to, float maxDegreesDelta)
		{
			float angle = Angle(from, to);
			if (angle == 0f) return to;
			float t = Mathf.Min(1f, maxDegreesDelta / angle);
			return SlerpUnclamped(from, to, t);
		}

		static Quaternion Normalize(Quaternion q)
		{
			float mag = Mathf.Sqrt(Dot(q, q));
			if (mag < Mathf.Epsilon) return identity;
			return new Quaternion(q.x / mag, q.y / mag, q.z / mag, q.w / mag);
		}

		static Vector3 ToEuler(Quaternion q)
		{
			float x = q.x, y = q.y, z = q.z, w = q.w;
			float m00 = 1f - 2f * (y * y + z * z), m01 = 2f * (x * y - w * z), m02 = 2f * (x * z + w * y);
			float m10 = 2f * (x * y + w * z), m11 = 1f - 2f * (x * x + z * z), m12 = 2f * (y * z - w * x);
			float m22 = 1f - 2f * (x * x + y * y);
			float sx = Mathf.Clamp(-m12, -1f, 1f);
			float ex, ey, ez;
			if (sx > 0.99999f)
			{
				ex = Mathf.PI * 0.5f;
				ey = Mathf.Atan2(m01, m00);
				ez = 0f;
			}
			else if (sx < -0.99999f)
			{
				ex = -Mathf.PI * 0.5f;
				ey = Mathf.Atan2(-m01, m00);
				ez = 0f;
			}
			else
			{
				ex = Mathf.Asin(sx);
				ey = Mathf.Atan2(m02, m22);
				ez = Mathf.Atan2(m10, m11);
			}
			return new Vector3(Wrap360(ex * Mathf.Rad2Deg), Wrap360(ey * Mathf.Rad2Deg), Wrap360(ez * Mathf.Rad2Deg));
		}
		static float Wrap360(float a)
		{
			a = Mathf.Repeat(a, 360f);
			if (a >= 360f) a = 0f;
			return a;
		}

		public static Quaternion operator *(Quaternion lhs, Quaternion rhs)
		{
			return new Quaternion(
				lhs.w * rhs.x + lhs.x * rhs.w + lhs.y * rhs.z - lhs.z * rhs.y,
				lhs.w * rhs.y + lhs.y * rhs.w + lhs.z * rhs.x - lhs.x * rhs.z,
				lhs.w * rhs.z + lhs.z * rhs.w + lhs.x * rhs.y - lhs.y * rhs.x,
				lhs.w * rhs.w - lhs.x * rhs.x - lhs.y * rhs.y - lhs.z * rhs.z);
		}
		public static Vector3 operator *(Quaternion rotation, Vector3 point)
		{
			float x2 = rotation.x * 2f, y2 = rotation.y * 2f, z2 = rotation.z * 2f;
			float xx = rotation.x * x2, yy = rotation.y * y2, zz = rotation.z * z2;
			float xy = rotation.x * y2, xz = rotation.x * z2, yz = rotation.y * z2;
			float wx = rotation.w * x2, wy = rotation.w * y2, wz = rotation.w * z2;
			return new Vector3(
				(1f - (yy + zz)) * point.x + (xy - wz) * point.y + (xz + wy) * point.z,
				(xy + wz) * point.x + (1f - (xx + zz)) * point.y + (yz - wx) * point.z,
				(xz - wy) * point.x + (yz + wx) * point.y + (1f - (xx + yy)) * point.z);
		}
		public static bool operator ==(Quaternion lhs, Quaternion rhs) { return Dot(lhs, rhs) > 0.999999f; }
		public static bool operator !=(Quaternion lhs, Quaternion rhs) { return !(lhs == rhs); }

		public override bool Equals(object other)
		{
			if (!(other is Quaternion)) return false;
			Quaternion q = (Quaternion)other;
			return x.Equals(q.x) && y.Equals(q.y) && z.Equals(q.z) && w.Equals(q.w);
		}
		public override int GetHashCode() { return x.GetHashCode() ^ (y.GetHashCode() << 2) ^ (z.GetHashCode() >> 2) ^ (w.GetHashCode() >> 1); }
		public override string ToString()
		{
			return string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1}, {3:F1})", x, y, z, w);
		}
	}
}
