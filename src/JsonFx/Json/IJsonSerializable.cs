namespace JsonFx.Json
{
	/// <summary>
	/// Handles low-level custom serialization
	/// </summary>
	public interface IJsonSerializable
	{
		/// <summary>
		/// Reads its state from the JSON provided by the reader.
		/// </summary>
		/// <param name="reader"></param>
		void ReadJson(JsonReader reader);

		/// <summary>
		/// Generates a JSON object, array, or primitive representing itself and writes it to the provided writer.
		/// </summary>
		/// <param name="writer"></param>
		void WriteJson(JsonWriter writer);
	}
}
