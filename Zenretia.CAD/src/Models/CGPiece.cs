/*
 * Immutable record bundling a piece's size, visibility, color and two entity lists.
 */
namespace Zenretia.CAD.Models;

using SkiaSharp;
using System.Collections.Generic;

public record CGPiece(
	string Size,
	bool Visible,
	SKColor Color,
	IReadOnlyList<CEntity> Entities,
	IReadOnlyList<CEntity> MirrorEntities);
