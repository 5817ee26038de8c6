namespace System.IO;

/// <summary>
/// Provides a temporary file on disk.
/// </summary>
public sealed class TempFile : IDisposable
{
    /// <summary>
    /// true if this object has been diposed.
    /// </summary>
    private bool isDisposed = false;

    /// <summary>
    /// Gets the file path.
    /// </summary>
    public string FullPath { get; }

    /// <summary>
    /// Create a new instance of a system temporary file.
    /// </summary>
    public static TempFile Create() => Create(Path.GetTempFileName());

    /// <summary>
    /// Create a new instance of a temporary file at the given path.
    /// </summary>
    /// <param name="path">the full path, including the file name</param>
    public static TempFile Create(string path) => new (path);

    /// <summary>
    /// Create a new instance with the given extension.
    /// </summary>
    /// <param name="extension">the file extension, without the dot (e.g. txt)</param>
    /// <returns>the instance</returns>
    public static TempFile CreateWithExtension(string extension)
    {
        string tmpPath = Path.GetTempFileName();
        string newPath = Path.ChangeExtension(tmpPath, extension);
        File.Move(tmpPath, newPath, true);
        return new TempFile(newPath);
    }
    /// <summary>
    /// Create the temporary file.
    /// </summary>
    private TempFile(string path)
    {
        if (string.IsNullOrWhiteSpace(path))
        {
            throw new ArgumentNullException("path");
        }

        FullPath = path;
    }

    public void Dispose()
    {
        Dispose(false);
        GC.SuppressFinalize(this);
    }

    public void Dispose(bool disposing)
    {
        if (isDisposed)
        {
            return;
        }

        isDisposed = true;
        TryDeleteFile();
    }

    private void TryDeleteFile()
    {
        try
        {
            if (File.Exists(FullPath))
            {
                File.Delete(FullPath);
            }
        }
        catch (IOException)
        {
        }
        catch (UnauthorizedAccessException)
        {
        }
    }
}
