/*
 * Static helpers with no shared state: range and membership tests, conversions between vectors,
 * rotations and degrees, clamping or wrapping into a range, stepping toward a point, and hex color
 * parsing. Each method stands alone and can be called in any order.
 */
using UnityEngine;
using System.Linq;
using System.Globalization;
using System;

public class UniversalFunc
{
	/// <summary>
	/// The test is inclusive and works with the bounds in either order, so isBeetween(5, 10, 0) and
	/// isBeetween(5, 0, 10) are both true.
	/// </summary>
	public static bool isBeetween(float param, float a, float b)
	{
		return (param <= a && param >= b) || (param >= a && param <= b);
	}

	/// <summary>
	/// A linear scan by reference equality; a null list counts as not found.
	/// </summary>
	public static bool isExist(Transform transform, Transform[] list)
	{
		if (list == null)
		{
			return false;
		}

		for (int i = 0; i < list.Length; i++)
		{
			if (transform == list[i])
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// The call is str.Equals, so str itself must not be null; a null array returns false.
	/// </summary>
	public static bool isExist(string str, string[] strs)
	{
		if (strs == null)
		{
			return false;
		}
		for (int i = 0; i < strs.Length; i++)
		{
			if (str.Equals(strs[i]))
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// This is a rotation about Z toward the vector plus offset degrees; (0,1) with offset -90
	/// gives 0.
	/// </summary>
	public static Quaternion vector2toQuaternion(Vector2 vector, float offset)
	{
		float angle = offset + Mathf.Atan2(vector.y, vector.x) * Mathf.Rad2Deg;
		return Quaternion.AngleAxis(angle, Vector3.forward);
	}

	/// <summary>
	/// With repeat, the value wraps by whole ranges, so clamp(370, 0, 360, true) gives 10; without
	/// repeat it is clamped, so clamp(-5, 10, 0, false) gives 0. Equal bounds return bound1.
	/// </summary>
	public static float clamp(float param, float bound1, float bound2, bool repeat)
	{
		float result = param;
		float min = System.Math.Min(bound1, bound2);
		float max = System.Math.Max(bound1, bound2);
		float range = max - min;
		if (range == 0)
		{
			return bound1;
		}
		if (repeat)
		{
			while (result < min)
			{
				result += range;
			}
			while (result > max)
			{
				result -= range;
			}
		}
		else
		{
			if (result < min)
			{
				result = min;
			}
			if (result > max)
			{
				result = max;
			}
		}
		return result;
	}

	/// <summary>
	/// Steps at most movesize toward end, so (0,0) to (10,0) with 3 gives (3,0). An end within
	/// reach is returned exactly.
	/// </summary>
	public static Vector2 moveTo(Vector2 start, Vector2 end, float movesize)
	{
		float l = Vector2.Distance(start, end);
		if (l <= movesize)
		{
			return new Vector2(end.x, end.y);
		}
		return Vector2.Lerp(start, end, movesize / l);
	}


	public static int getSign(float param)
	{
		return param < 0 ? -1 : 1;
	}

	public static long Min(long a, long b)
	{
		return a < b ? a : b;
	}

	public static long Max(long a, long b)
	{
		return a > b ? a : b;
	}

	public static long FloorToLong(double x)
	{
		return (long)System.Math.Floor(x);
	}

	/// <summary>
	/// Gives the counterclockwise angle from +X in [0,360): (1,0) is 0, (0,1) is 90, (-1,0) is 180
	/// and (0,-1) is 270.
	/// </summary>
	public static float vector2ToAngle(Vector2 p_vector2)
	{
		float retAngle;
		if (p_vector2.x < 0)
		{
			retAngle = 360 - (Mathf.Atan2(p_vector2.x, p_vector2.y) * Mathf.Rad2Deg * -1);
		}
		else
		{
			retAngle = Mathf.Atan2(p_vector2.x, p_vector2.y) * Mathf.Rad2Deg;
		}

		retAngle -= 90;
		retAngle = -retAngle;

		if (retAngle >= 360)
		{
			retAngle -= 360;
		}

		if (retAngle < 0)
		{
			retAngle += 360;
		}
		return retAngle;
	}

	/// <summary>
	/// Gives the signed difference from origin: offsetOfAngle(10, 350) takes v from -160 to 200 and
	/// returns 20, and offsetOfAngle(350, 10) returns -20.
	/// </summary>
	public static float offsetOfAngle(float param, float origin)
	{
		float v = (param - origin) + 180;
		if (v >= 360)
		{
			v = v % 360;
		}
		if (v < 0)
		{
			v = v % 360;
			v += 360;
		}
		return v - 180;
	}

	/// <summary>
	/// Accepts RRGGBB or RRGGBBAA after an optional "#" and then "0x" prefix, with opaque alpha by
	/// default. Null or any other length yields white, and non-hex digits make byte.Parse throw.
	/// </summary>
	public static Color parseColor(string hexstring)
	{
		if (hexstring == null)
		{
			return new Color(1, 1, 1, 1);
		}
		if (hexstring.StartsWith("#"))
		{
			hexstring = hexstring.Substring(1);
		}
		if (hexstring.StartsWith("0x"))
		{
			hexstring = hexstring.Substring(2);
		}
		if (hexstring.Length != 6 && hexstring.Length != 8)
		{
			return new Color(1, 1, 1, 1);
		}
		byte r = byte.Parse(hexstring.Substring(0, 2), NumberStyles.HexNumber);
		byte g = byte.Parse(hexstring.Substring(2, 2), NumberStyles.HexNumber);
		byte b = byte.Parse(hexstring.Substring(4, 2), NumberStyles.HexNumber);
		byte a = hexstring.Length == 8 ? byte.Parse(hexstring.Substring(6, 2), NumberStyles.HexNumber) : (byte)255;
		return new Color32(r, g, b, a);
	}
}
