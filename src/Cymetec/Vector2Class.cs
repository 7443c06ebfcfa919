/*
 * Wraps a Unity Vector2 in a class with mutable X and Y; a Vector2 converts to it implicitly, and
 * StructValue builds a new Vector2 from the current fields.
 */
namespace Cymetec
{
	public class Vector2Class
	{
		public float X;
		public float Y;

		public Vector2Class()
		{
			X = 0.0f;
			Y = 0.0f;
		}

		public Vector2Class(UnityEngine.Vector2 vector)
		{
			X = vector.x;
			Y = vector.y;
		}

		public UnityEngine.Vector2 StructValue()
		{
			return new UnityEngine.Vector2(X, Y);
		}

		public static implicit operator Vector2Class(UnityEngine.Vector2 vector)
		{
			return new Vector2Class(vector);
		}
	}
}
