using System;
using System.IO;
using ActiproSoftware.Windows.DocumentManagement;

namespace ActiproSoftware.Windows.DocumentManagement;

/// <summary>
/// Adds MRU-management operations to <see cref="DocumentReferenceCollection"/>.
/// </summary>
public static class RecentFilesExtensions
{
	// docs.Touch(file) — promote `file` to the front of the MRU.
	//   If an entry for the same path exists, its DateLastOpened is updated
	//   and it is moved to slot 0 (an entry already at slot 0 stays put).
	//   Otherwise a fresh DocumentReference is created and put at slot 0.

	public static void Touch(this DocumentReferenceCollection docs, string file)
	{
		file = Path.GetFullPath(file);
		for (int i = 0; i < docs.Count; i++)
		{
			IDocumentReference doc = docs[i];
			if (Path.GetFullPath(doc.Location.OriginalString).Equals(Path.GetFullPath(file),
				OperatingSystem.IsWindows() ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal))
			{
				doc.DateLastOpened = DateTime.Now;
				if (i > 0)
				{
					docs.RemoveAt(i);
					docs.Insert(0, doc);
				}
				return;
			}
		}
		DocumentReference fresh = new DocumentReference(new Uri(file));
		fresh.DateLastOpened = DateTime.Now;
		docs.Insert(0, fresh);
	}
}
