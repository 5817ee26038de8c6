/*
 * Throws InvalidOperationException on a null stream and otherwise returns what
 * ResourceStreamFilter.Apply makes of it.
 */
using System;
using System.IO;

internal sealed class StreamHelper
{
	internal static Stream ValidateStream(Stream x)
	{
		if (x == null)
		{
			throw new InvalidOperationException("babel e2");
		}
		return ResourceStreamFilter.Apply(x);
	}
}
