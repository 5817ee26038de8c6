namespace Zenretia.Nest.Models
{
	public class MkFile
	{
		readonly string fSourcePath;
		readonly string fExtension;

		public string SourcePath => fSourcePath;

		public string Extension => fExtension;

		public string? TextEncoding { get; init; }

		public string? ContentPath { get; set; }

		public MkFile(string sourcePath)
			: this(sourcePath, sourcePath)
		{
		}

		public MkFile(string sourcePath, string contentPath)
		{
			if (!File.Exists(contentPath))
			{
				throw new FileNotFoundException(contentPath);
			}

			fSourcePath = sourcePath;
			fExtension = Path.GetExtension(sourcePath);
			ContentPath = GetContentPath();
			File.Copy(contentPath, ContentPath, true);
		}

		public MkFile(string filePath, byte[] content)
		{
			if (content == null || content.Length == 0)
			{
				throw new ArgumentException("");
			}

			fSourcePath = filePath;
			fExtension = Path.GetExtension(filePath);
			ContentPath = GetContentPath();
			File.WriteAllBytes(ContentPath, content);
		}

		static string GetContentPath()
		{
			return BinFile.Make();
		}
	}
}
