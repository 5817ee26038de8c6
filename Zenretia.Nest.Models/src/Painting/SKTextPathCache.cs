/*
 * Turns a string into an outline SKPath laid out by RichTextKit, centered and black. Results go in
 * a static MemoryCache keyed by the text itself and shared across instances, each entry expiring
 * one second after its last access.
 */
using Microsoft.Extensions.Caching.Memory;
using SkiaSharp;
using Topten.RichTextKit;
using System;
using Zenretia.Common;

namespace Zenretia.Nest.Painting
{
	public class SKTextPathCache
	{
		private static readonly MemoryCache cache = new(new MemoryCacheOptions());

		private static readonly TimeSpan expirationTimeSpan = 1.Seconds();

		public bool TryGetOrCreate(string text, out SKPath path)
		{
			path = null;
			// Null or empty text returns false with path null, and nothing is cached.
			if (string.IsNullOrEmpty(text))
			{
				return false;
			}

			path = cache.GetOrCreate(text, _ =>
			{
				_.SlidingExpiration = expirationTimeSpan;
				return CreateTextPath(text);
			});
			return true;
		}

		public bool TryGet(string text, out SKPath path) => TryGetOrCreate(text, out path);

		private SKPath CreateTextPath(string text)
		{
			var textBlock = new TextBlock();
			textBlock.Alignment=TextAlignment.Center;
			textBlock.AddText(text, new Style { TextColor = SKColors.Black });

			return textBlock.GetPath();
		}
	}
}
