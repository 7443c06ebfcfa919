using System;
using System.Collections.Generic;
using System.Net.Mime;

namespace JsonFx.Json
{
	/// <summary>
	/// Locates a <see cref="IDataReader"/> for the appropriate MIME type based on Content-Type header.
	/// </summary>
	public class DataReaderProvider : IDataReaderProvider
	{
		#region Fields

		/// <summary>
		/// Readers by MIME type
		/// </summary>
		private readonly IDictionary<string, IDataReader> ReadersByMime = new Dictionary<string, IDataReader>(StringComparer.OrdinalIgnoreCase);

		#endregion Fields

		#region Init

		public DataReaderProvider(IEnumerable<IDataReader> readers)
		{
			if (readers != null)
			{
				foreach (IDataReader reader in readers)
				{
					if (!String.IsNullOrEmpty(reader.ContentType))
					{
						this.ReadersByMime[reader.ContentType] = reader;
					}
				}
			}
		}

		#endregion Init

#region IDataReaderProvider Members

		/// <summary>
		/// Gets a <see cref="IDataReader"/> for the given Content-Type header
		/// </summary>
		public IDataReader Find(string contentTypeHeader)
		{
		    string mediaType = DataWriterProvider.ParseMediaType(contentTypeHeader);
			return (this.ReadersByMime.ContainsKey(mediaType) ? this.ReadersByMime[mediaType] : null);
		}

#endregion
	}
}
