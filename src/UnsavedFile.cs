/*
 * A SaveFile over the given dictionary itself, with no path, so Save writes nothing.
 */
using System.Collections.Generic;

public class UnsavedFile : SaveFile
{
	public UnsavedFile(Dictionary<string, string> values)
	{
		_values = values;
	}
}
