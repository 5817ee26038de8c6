using SkiaSharp;
using System.Collections.Generic;

namespace Zenretia.Nest.Models;

public class MkTexture
{
	public SKPaint? Print { get; set; }

	public List<MkLogo> Logos { get; }

	public MkTexture()
	{
		Logos = [];
	}

	public bool IsEmpty() => Print is null && Logos.Count == 0;
}
