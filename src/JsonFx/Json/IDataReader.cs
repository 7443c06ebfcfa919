using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;

namespace JsonFx.Json
{
	/// <summary>
	/// Defines the interface for deserializing data
	/// </summary>
	[SuppressMessage("Microsoft.Design", "CA1039:ListsAreStronglyTyped",
		Justification="Aligning with similar implementations")]
	[SuppressMessage("Microsoft.Design", "CA1007:UseGenericsWhereAppropriate",
		Justification="Patterned to match other XmlReader mechanisms; opt-in feature.")]
	public interface IDataReader
	{
		/// <summary>
		/// Gets the Content-Type associated with the Reader
		/// </summary>
		/// <remarks>
		/// Value can be used in an Accept header
		/// </remarks>
		string ContentType
		{ get; }

		/// <summary>
		/// Converts raw data into data represented by the specified Type.
		/// </summary>
		/// <param name="input"></param>
		/// <param name="data">Type of object to return</param>
		/// <returns></returns>
		/// <remarks>
		/// If Type is null, data structures are returned in the generic Type
		/// Object[] for ordered lists / IList, Dictionary&lt;String, Object&gt;
		/// for data objects / maps, or a simple type.
		/// </remarks>
		object Deserialize(TextReader input, Type data);
	}
}
