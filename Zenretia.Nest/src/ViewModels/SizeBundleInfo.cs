using Zenretia.Nest.Models;
using System;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Runtime.CompilerServices;
using Zenretia.Nest.Configurations;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Zenretia.Geometrics;
using Zenretia.Interface;
using Zenretia.Nest.Messages;
using Zenretia.Login;
using ReactiveUI;
using ReactiveUI.SourceGenerators;
using System.Diagnostics.CodeAnalysis;

namespace Zenretia.Nest.ViewModels
{
	public partial class SizeBundleInfo : ReactiveObject
	{
		private readonly bool isDefault;
		private bool updating;
		[Reactive] private string size;
		[Reactive] private double? total;
		[Reactive] private double? normal;
		[Reactive] private double? reverse;

		public bool IsDefault { get => isDefault; }

		public override string ToString()
		{
			return $"{size}{(isDefault ? " (default)" : "")}";
		}

		public SizeBundleInfo(string size, int total, bool isDefault)
		{
			this.size = size;
			this.isDefault = isDefault;
			Total = (total);
			Normal = (total);
			Reverse = (0);

			this.WhenAnyValue(x => x.Total).Subscribe(OnTotalChanged);
			this.WhenAnyValue(x => x.Normal).Subscribe(OnNormalChanged);
			this.WhenAnyValue(x => x.Reverse).Subscribe(OnReverseChanged);
		}

		public static CCollection<SizeBundleInfo> Create(MkSizeBundle sizeBundle)
		{
			CCollection<SizeBundleInfo> sizeInfos = new CCollection<SizeBundleInfo>();
			var customSizes = sizeBundle.Items;

			foreach (SizeBundleInfo size in customSizes.Select(kvp =>
			{
				SizeBundleInfo item = new SizeBundleInfo(kvp.Key.Name, kvp.Value.Total, kvp.Key.IsSample);

				item.updating = true;

				item.Normal = kvp.Value.Normal;
				item.Reverse = kvp.Value.Reverse;

				item.updating = false;

				return item;
			}))
				sizeInfos.Add(size);

			return sizeInfos;
		}

		public static MkSizeBundle Create(CCollection<SizeBundleInfo> sizeinfos)
		{
			var customSizes = sizeinfos.ToDictionary(item => new MkSize(item.Size, item.IsDefault), item => {
				return new SizeBundleItem((int)item.Total!, (int)item.Normal!, (int)item.Reverse!);
			});

			return MkSizeBundle.Create(customSizes!);
		}

		private void OnTotalChanged(double? total)
		{
			if (total == null || updating) return;

			updating = true;

			Normal = Total;
			Reverse = (0);

			updating = false;
		}

		private void OnNormalChanged(double? normal)
		{
			if (normal == null || updating) return;

			if (Normal > Total)
			{
				updating = false;

				return;
			}

			Reverse = (Total - Normal);
		}

		private void OnReverseChanged(double? reverse)
		{
			if (reverse == null || updating) return;

			if (Reverse > Total)
			{
				updating = false;

				return;
			}

			Normal = (Total - Reverse);
		}
	}

	public class SizeGroupInfo : CCollection<MkSizeGroup>
	{
	}
}
