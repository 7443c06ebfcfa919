namespace JsonFx.Json
{
	/// <summary>
	/// Defines methods for finding data readers matching a Content-Type
	/// </summary>
	public interface IDataReaderProvider
	{
		/// <summary>
		/// Gets the reader for a given MIME Content-Type
		/// </summary>
		/// <param name="contentTypeHeader"></param>
		/// <returns></returns>
		/// <remarks>
		/// May take a comma-delimited list of types, in which
		/// case it will return the first matching reader.
		/// </remarks>
		IDataReader Find(string contentTypeHeader);
	}
}
