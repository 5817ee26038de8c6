/*
 * An exception that carries a title and an optional file name alongside its message, both
 * read-only.
 */
namespace Zenretia.CAD;

public class CADException(string message, string title, string? fileName = null) : Exception(message)
{
    private readonly string _title = title;

    private readonly string? _fileName = fileName;

    public string Title => _title;

    public string? FileName => _fileName;
}
