/*
 * Thin wrappers that parse and serialize JSON through JsonFx's reader and writer.
 */
using System.Collections.Generic;

using JsonFx.Json;

namespace Cymetec.V4
{
	
public class JSON
{
	public static object parse(string s)
	{
		return JsonReader.Deserialize(s);
	}
	
	public static string stringify (Dictionary<string, object> d)
	{
		return JsonWriter.Serialize(d);
	}
}
	
}
