// Stands in for the JsonFx library's JsonWriter and hands the work to Newtonsoft.Json.
using System;

using Newtonsoft.Json;

namespace JsonFx.Json
{
	/// <summary>
	/// Writes objects as JSON.
	/// </summary>
	public class JsonWriter
	{
		#region Static Methods

		/// <summary>
		/// Writes the public fields and the public properties with a getter and a setter of the value's
		/// runtime Type, dictionaries as objects, enums as numbers and nulls as null, without indentation.
		/// </summary>
		public static string Serialize(object data)
		{
			return JsonConvert.SerializeObject(data, JsonReader.Settings);
		}

		#endregion Static Methods
	}
}
