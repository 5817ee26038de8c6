using System.Collections.Generic;

namespace Zenretia.Nest.IO;

public class JProject
{
	private string version;

	private List<JStyle> styles = new List<JStyle>();

	private List<JMaterial> materials = new List<JMaterial>();

	private List<JSizeBundle> sizeBundles;

	private List<JPiece> pieces = new List<JPiece>();

	private List<JPart> parts = new List<JPart>();

	private List<JMarker> markers = new List<JMarker>();

	public string Version
	{
		get
		{
			return version;
		}
		set
		{
			version = value;
		}
	}

	public List<JStyle> Styles
	{
		get
		{
			return styles;
		}
		set
		{
			styles = value;
		}
	}

	public List<JMaterial> Materials
	{
		get
		{
			return materials;
		}
		set
		{
			materials = value;
		}
	}

	public List<JSizeBundle> SizeBundles
	{
		get
		{
			return sizeBundles;
		}
		set
		{
			sizeBundles = value;
		}
	}

	public List<JPiece> Pieces
	{
		get
		{
			return pieces;
		}
		set
		{
			pieces = value;
		}
	}

	public List<JPart> Parts
	{
		get
		{
			return parts;
		}
		set
		{
			parts = value;
		}
	}

	public List<JMarker> Markers
	{
		get
		{
			return markers;
		}
		set
		{
			markers = value;
		}
	}
}
