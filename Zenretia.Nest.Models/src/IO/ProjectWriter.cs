namespace Zenretia.Nest.IO;

/// <summary>The names of the entries and files of a project archive, as <see cref="ProjectReader"/> reads them.</summary>
public static class ProjectWriter
{
    /// <summary>The entry holding the version of the archive (<see cref="JIndex"/>).</summary>
    public const string IndexFileName = "index.json";

    /// <summary>The entry holding the project (<see cref="JProject"/>).</summary>
    public const string ProjectFileName = "project.json";

    /// <summary>The start of the name of the folder a style's design file is unpacked to.</summary>
    public const string TempFolderPrefix = "Zenretia.Nest.";

    /// <summary>The extension of a style's design file.</summary>
    public const string DesignFileExtension = ".zenretia";

    /// <summary>The start of the name of a style's design file that has none.</summary>
    public const string DesignFilePrefix = "design";
}
