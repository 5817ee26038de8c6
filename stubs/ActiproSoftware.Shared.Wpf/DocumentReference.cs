// Stand-in for the Shared library's document management: recently opened documents and the list that holds them.
using System.Collections.ObjectModel;

namespace ActiproSoftware.Windows.DocumentManagement;

public interface IDocumentReference
{
    Uri Location { get; }

    DateTime DateLastOpened { get; set; }
}

public class DocumentReference : IDocumentReference
{
    public DocumentReference(Uri location) => Location = location;

    public Uri Location { get; }

    public DateTime DateLastOpened { get; set; }
}

public class DocumentReferenceCollection : ObservableCollection<IDocumentReference>
{
}

public class RecentDocumentManager
{
    public DocumentReferenceCollection Documents { get; } = [];

    public int MaxFilteredDocumentCount { get; set; }
}
