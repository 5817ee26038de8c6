using System.Text;
using static System.StringSplitOptions;

namespace Zenretia.Nest.ViewModels;

public static class FileTypeExtensions
{
    public static IEnumerable<string> Extensions(this IEnumerable<FileType> fileTypes)
    {
        return fileTypes.SelectMany(i => i.Extensions);
    }

    public static string GetFileDialogFilter(this FileType[] fileTypes, bool insertSupported = false
        , bool appendAllFiles = false)
    {
        var fileDialogFilter = new StringBuilder();
        var patterns = fileTypes.Select(i => i.GetFilter()).ToArray();
        if (insertSupported && patterns.Length > 1)
        {
            var distinct = fileTypes.SelectMany(i => i.Extensions).Distinct()
                .Select(i => FileSystem.PathWildcard + i);
            var concat = string.Join(FileSystem.Semicolon, distinct);
            fileDialogFilter.Append($"{Localization.所有支持的文件}{FileSystem.ExtensionSeparator}{concat}");
        }
        if (patterns.Length > 0)
        {
            if (fileDialogFilter.Length > 0)
            {
                fileDialogFilter.Append(FileSystem.DieLine);
            }
            fileDialogFilter.Append(string.Join(FileSystem.DieLine, patterns));
        }
        if (fileDialogFilter.Length > 1 & appendAllFiles)
        {
            fileDialogFilter.Append(FileSystem.FileDialogFilterSeparator + Localization.所有文件);
        }
        return fileDialogFilter.ToString();
    }

    public static string GetOpenFileDialogFilter(this FileType[] fileTypes)
    {
        return fileTypes.GetFileDialogFilter(true, true);
    }

    public static string GetSaveFileDialogFilter(this FileType[] fileTypes)
    {
        return fileTypes.GetFileDialogFilter();
    }

    public static string? GetDefaultExtension(this FileType[] fileTypes, string? contentType)
    {
        if (contentType == null)
        {
            return null;
        }
        foreach (var fileType in fileTypes)
        {
            if (fileType.ContentTypes.Contains(contentType))
            {
                return fileType.Extensions[0];
            }
        }
        return null;
    }
}
