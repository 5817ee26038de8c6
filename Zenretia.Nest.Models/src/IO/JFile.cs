using System;

namespace Zenretia.Nest.IO;

public class JFile
{
	private string filePath;

	private string extension;

	private string contentType;

	private string textEncoding;

	private byte[] content;

	public string FilePath
	{
		get
		{
			return filePath;
		}
		set
		{
			filePath = value;
		}
	}

	public string Extension
	{
		get
		{
			return extension;
		}
		set
		{
			extension = value;
		}
	}

	public string ContentType
	{
		get
		{
			return contentType;
		}
		set
		{
			contentType = value;
		}
	}

	public string TextEncoding
	{
		get
		{
			return textEncoding;
		}
		set
		{
			textEncoding = value;
		}
	}

	public byte[] Content
	{
		get
		{
			return content;
		}
		set
		{
			content = value;
		}
	}

	public static string GetContentTypeFromExtensions(string extension)
	{
		return extension?.ToLower() switch
		{
			".svg" => "image/svg+xml", 
			".png" => "image/png", 
			".jpg" => "image/jpeg", 
			".jpeg" => "image/jpeg", 
			_ => throw new ArgumentOutOfRangeException(extension), 
		};
	}

	/// <summary>The file's name, as the project reader names it (<see cref="FilePath"/>).</summary>
	public string FileName
	{
		get => filePath;
		set => filePath = value;
	}
}
