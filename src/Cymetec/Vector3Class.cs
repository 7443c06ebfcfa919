/*
 * Wraps a Unity Vector3 in a class with mutable X, Y and Z; a Vector3 converts to it implicitly,
 * and StructValue builds a new Vector3 from the current fields.
 */
namespace Cymetec
{
	public class Vector3Class
	{
		public float X;
		public float Y;
		public float Z;
		
		public Vector3Class()
		{
			X = 0.0f;
			Y = 0.0f;
			Z = 0.0f;
		}

		public Vector3Class(UnityEngine.Vector3 vector)
		{
			X = vector.x;
			Y = vector.y;
			Z = vector.z;
		}
		
		public UnityEngine.Vector3 StructValue()
		{
			return new UnityEngine.Vector3(X, Y, Z);
		}

		public static implicit operator Vector3Class(UnityEngine.Vector3 vector)
		{
			return new Vector3Class(vector);
		}
	}
	
}
