using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.Json;
using Zenretia.CAD.IO;
using Zenretia.CAD.Models;
using Zenretia.Dxf;

namespace Zenretia.Nest.IO;

public static class DesignBuilder
{
	public static CDesign OpenDesign(string filePath)
	{
		if (Path.GetExtension(filePath).Equals(".zenretia", StringComparison.OrdinalIgnoreCase))
		return OpenDxf(filePath, true);

		if (!Path.GetExtension(filePath).Equals(".zip", StringComparison.OrdinalIgnoreCase))
			return null;

		byte[]? numArray;
		using (var fileStream = File.OpenRead(filePath))
		{
			numArray = fileStream.ReadBytes(ZenretiaStatic.ZipSign.Length);
			if (numArray == null)
			  return null;
			fileStream.Dispose();
			fileStream.Close();
		}
		if (numArray.AsSpan().SequenceEqual(ZenretiaStatic.ZipSign.AsSpan()))
		  return OpenZip(filePath);

		return OpenDxf(filePath, false);
	}

	private static CDesign OpenDxf(string a, bool b)
	{
		var dxf = default(DxfDocument);
		var forTable = (RuleTable) null;

		var encoding = EncodingHelper.GetEncodingByPath(a, DataTables.GetDouble(3));
		if (encoding == null)
			try { encoding = Encoding.GetEncoding(65001); }
			catch { encoding = Encoding.UTF8; }

		try { using var r = new StreamReader(a, encoding); dxf = new(r); }
		catch (DxfException) { return null; }

		DxfHelper.PurgePlineIndex(dxf);

		if ((ushort) dxf.Version == 9)
		{
			var currentEncoding = string.IsNullOrWhiteSpace(dxf.EntitiesSection?.StandardEncoding) != true;

			if (currentEncoding && dxf.EntitiesSection?.StandardEncoding != null &&
				!dxf.EntitiesSection.StandardEncoding.Equals(DxfHelper.GetEncodingName(encoding), StringComparison.OrdinalIgnoreCase))
			{
				try
				{
					encoding = Encoding.GetEncoding(dxf.EntitiesSection.GetCodepage());
					using var r = new StreamReader(a, encoding);
					var tempReader = new DxfDocument(r);
					DxfHelper.PurgePlineIndex(tempReader);
					dxf = tempReader;
				}
				catch { }
			}
		}

		var isWithRefLay = (ushort) dxf.Version != 9 || DxfHelper.IsWithRefLay(dxf);
		if (isWithRefLay && PathHelper.Exists(Path.ChangeExtension(a, ZenretiaConstants.DefaultRuleExt)))
			forTable = new(File.ReadAllLines(Path.ChangeExtension(a, ZenretiaConstants.DefaultRuleExt)));

		return CDesignBuilder.Dxf(dxf, DataTables.GetDouble(1), b, true, forTable);
	}

	private static CDesign OpenZip(string a)
	{
		using FileStream _fs = File.OpenRead(a);
		JsonElement? element = default;
		return RenderHelper.Unzip(_fs, ref element);
	}

	public static List<(CPiece main, List<CPiece> sub)> PieceGroup(CDesign design)
	{
		List<(CPiece, List<CPiece>)> result = [];

		var pieces = design.AllCPieces().ToList();
		pieces.Sort(static (a, b) => a.Index.CompareTo(b.Index));

		foreach (var group in pieces.Where(x => design.Setting().OrderTypes.AsSpan().Contains(x.Setting().PartCaption)).GroupBy(static x => x.Setting().PartName))
		{
			if (group.Any(x => x.Setting().PartCaption == design.Setting().FirstCaption))
			{
				var main = group.First(x => x.Setting().PartCaption == design.Setting().FirstCaption);

				if (main.LayMain?.UseOutline == true && group.Count() == 1)
				{
					result.Add((main, [.. main.Subs(true, true)]));
				}
				else if (group.Count() == design.Setting().OrderTypes.Length)
				{ result.Add((main, [.. group.Where(x => x != main)])); }
				else
				{
					var subs = group.Where(x => x != main).ToList();
					design.Setting().OrderTypes
						.Where(type => !group.Any(x => x.Setting().PartCaption == type))
						.ForEach(type =>
						{
							var piece = main.Clone(false, true, true, true);
							piece.Setting().PartCaption = type;
							subs.Add(piece);
						});
					result.Add((main, subs));
				}
			}
			else
			{
				var unlisted = group.Where(x => !design.Setting().OrderTypes.AsSpan().Contains(x.Setting().PartCaption))?.ToList() ?? [];
				var listed = group.Except(unlisted) ?? [];

				var groupPiece = listed.Count() > 0
					? listed.OrderBy(x => Math.Abs(design.Setting().OrderTypes.AsSpan().IndexOf(x.Setting().PartCaption) - design.Setting().FirstIndex)).First()
					: unlisted.First();

				groupPiece.Setting().GroupName = design.UniqueName(string.Concat(groupPiece.Setting().PartName, TextResources.DecodeText("", 61138), groupPiece.Setting().PartCaption, TextResources.DecodeText("", 63184)));
				groupPiece.Setting().PartCaption = design.Setting().FirstCaption;

				var groupSubs = listed.Where(x => x != groupPiece).ToList();
				design.Setting().OrderTypes
					.Where(type => !group.Any(x => x.Setting().PartCaption == type))
					.ForEach(type =>
					{
						var piece = groupPiece.Clone(false, true, true, true);
						piece.Setting().PartCaption = type;
						groupSubs.Add(piece);
					});
				result.Add((groupPiece, groupSubs));
			}
		}

		return result;
	}
}
