namespace JsonFx.Json
{
	/// <summary>
	/// Defines a delegate to a method which writes the JSON representation
	/// of an object.
	/// </summary>
	/// <typeparam name="T"></typeparam>
	/// <param name="writer"></param>
	/// <param name="value"></param>
	public delegate void WriteDelegate<T>(JsonWriter writer, T value);

}
