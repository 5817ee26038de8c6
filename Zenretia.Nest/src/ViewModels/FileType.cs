namespace Zenretia.Nest.ViewModels;

public class FileType
{
    public required string Name { get; init; }

    public required string[] Extensions { get; init; }

    public required string[] ContentTypes { get; init; }

    public string ContentType => ContentTypes[0];

    public bool CanOpen { get; set; }

    public bool CanSave { get; set; }

    public bool CanImport { get; set; }

    public bool CanExport { get; set; }

    public string GetFilter()
    {
        var name = Name;
        string separator = FileSystem.ExtensionSeparator, joiner = FileSystem.Semicolon;
        var patterns = Extensions.Select(i => FileSystem.PathWildcard + i);
        return string.Concat(name, separator, string.Join(joiner, patterns));
    }
}
