// Stands in for the JsonFx library's DataWriterProvider (its one call, ParseMediaType); the JSON work goes to Newtonsoft.Json.
using System;

namespace JsonFx.Json
{
	/// <summary>
	/// Finds data writers by MIME type.
	/// </summary>
	public class DataWriterProvider
	{
		#region Static Methods

		/// <summary>
		/// Gets the first media type of a Content-Type or Accept header, without its parameters:
		/// "application/json; charset=utf-8" gives "application/json". An empty header gives String.Empty.
		/// </summary>
		public static string ParseMediaType(string type)
		{
			if (String.IsNullOrEmpty(type))
			{
				return String.Empty;
			}

			string mediaType = type.Split(',')[0];
			int semicolon = mediaType.IndexOf(';');
			if (semicolon >= 0)
			{
				mediaType = mediaType.Substring(0, semicolon);
			}
			return mediaType.Trim();
		}

		#endregion Static Methods
	}
}
