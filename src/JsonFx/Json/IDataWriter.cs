using System;
using System.IO;
using System.Text;

namespace JsonFx.Json
{
	/// <summary>
	/// Defines the interface for serializing data
	/// </summary>
	public interface IDataWriter
	{
		/// <summary>
		/// Gets the encoding of the output
		/// </summary>
		Encoding ContentEncoding
		{ get; }

		/// <summary>
		/// Gets the Content-Type of the output
		/// </summary>
		string ContentType
		{ get; }

		/// <summary>
		/// Gets the file extension for output files
		/// </summary>
		string FileExtension
		{ get; }

		/// <summary>
		/// Writes the serialized data to the provided TextWriter
		/// </summary>
		/// <param name="output"></param>
		/// <param name="data"></param>
		void Serialize(TextWriter output, Object data);
	}

	/// <summary>
	/// Defines methods for finding data writers matching either a Content-Type or file extension
	/// </summary>
	public interface IDataWriterProvider
	{
		/// <summary>
		/// Find the data writer for a given file extension
		/// </summary>
		/// <param name="extension"></param>
		/// <returns></returns>
		IDataWriter Find(string extension);

		/// <summary>
		/// Find the most appropriate data writer given a HTTP Accept header
		/// </summary>
		/// <param name="acceptHeader"></param>
		/// <param name="contentTypeHeader"></param>
		/// <returns></returns>
		IDataWriter Find(string acceptHeader, string contentTypeHeader);

		/// <summary>
		/// Gets the default data writer if no matches are found
		/// </summary>
		IDataWriter DefaultDataWriter
		{ get; }
	}
}
