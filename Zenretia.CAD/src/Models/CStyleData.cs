/*
 * Holds the descriptive metadata of a style (name, author, product, version, size list, sample
 * size, units, material list and more) as properties that are shown read-only and grouped under
 * one category in a property grid. Each stored property keeps its value in a backing field and
 * writes it through SetProperty from NotifyBase. Sizes and SampleIndex have no storage and are
 * computed from SizeList and SampleSize on every read. One constructor fills the object from a
 * DxfDocument's StyleData and derives missing product, material and size values from the
 * document's blocks, and Clone copies every stored property into a new instance.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Reflection;
using System.Text;
using Zenretia.Dxf;

namespace Zenretia.CAD.Models
{
	//https://learn.microsoft.com/ja-jp/dotnet/api/system.componentmodel.typeconverterattribute?view=net-10.0
	//ExpandableObjectConverter XはX.viewは展開して表示
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class CStyleData : NotifyBase
    {
        #region StyleData

        string StyleNameF = "";

		[Category("Style System Text")]
		[Display(Name="Style Name" , Order = 100)]
		[Editable(false)]
		public string StyleName
        {
            get => StyleNameF;
            set => SetProperty(ref StyleNameF, value);
        }

        DateTime CreationDateTimeF = DateTime.Now;

		[Category("Style System Text")]
		[Display(Name = "Creation DateTime", Order = 101)]
		[Editable(false)]
		public DateTime CreationDateTime
        {
            get => CreationDateTimeF;
            set => SetProperty(ref CreationDateTimeF, value);
        }

		[Category("Style System Text")]
		[Display(Order = 102)]
		[Editable(false)]
		public string Author
        {
            get => AuthorF;
            set => SetProperty(ref AuthorF, value);
        }
        /// <summary>
        /// Static initializers run before instance field initializers, so UserName is already set
        /// here even though it is declared further down.
        /// </summary>
        string AuthorF = UserName;

		[Category("Style System Text")]
		[Display(Order = 103)]
		[Editable(false)]
		public string Website
        {
            get => WebsiteF;
            set => SetProperty(ref WebsiteF, value);
        }
        string WebsiteF = website;

		[Category("Style System Text")]
		[Display(Order = 104)]
		[Editable(false)]
        public string Designer
        {
            get => DesignerF;
            set => SetProperty(ref DesignerF, value);
        }
        string DesignerF = string.Empty;

		[Category("Style System Text")]
		[Display(Order = 105)]
		[Editable(false)]
		public string Product
        {
            get => ProductF;
            set => SetProperty(ref ProductF, value);
        }
        string ProductF = product;

		[Category("Style System Text")]
		[Display(Order = 106)]
		[Editable(false)]
		public string Version
        {
            get => VersionF;
            set => SetProperty(ref VersionF, value);
        }
        /// <summary>
        /// Uses the entry assembly's version string, or an empty string when there is no entry
        /// assembly or it has no version.
        /// </summary>
        string VersionF = Assembly.GetEntryAssembly()?.GetName().Version?.ToString() ?? string.Empty;

		[Category("Style System Text")]
		[Display(Name = "Graing Rule Table", Order = 107)]
		[Editable(false)]
		public string GradeRuleTable
        {
            get => RuleTableF;
            set => SetProperty(ref RuleTableF, value);
        }
        string RuleTableF = string.Empty;

		[Category("Style System Text")]
		[Display(Name = "SIze List", Order = 108)]
		[Editable(false)]
		public string SizeList
        {
            get => SizeListF;
            set => SetProperty(ref SizeListF, value);
        }
        string SizeListF = string.Empty;

		[Category("Style System Text")]
		[Display(Name = "SIzes", Order = 108)]
		[Editable(false)]
		public string[] Sizes { get => SizeList.Split(']', StringSplitOptions.TrimEntries); }

		[Category("Style System Text")]
		[Display(Name = "Sample SIze", Order = 109)]
		[Editable(false)]
		public string SampleSize
        {
            get => SampleSizeF;
            set => SetProperty(ref SampleSizeF, value);
        }
        string SampleSizeF = string.Empty;

		[Category("Style System Text")]
		[Display(Name = "Sample Index", Order = 109)]
		[Editable(false)]
		public int SampleIndex
        {
            // Returns the position of SampleSize within Sizes and is recomputed on every read.
            get => Sizes.IndexOf(SampleSize);
        }

		[Category("Style System Text")]
		[Display(Order = 110)]
		[Editable(false)]
		public string Units
        {
            get => UnitsF;
            set => SetProperty(ref UnitsF, value);
        }
        string UnitsF = "Millimeter";

		[Category("Style System Text")]
		[Display(Name = "ASTM Version", Order = 111)]
		[Editable(false)]
		public string ASTMVersion
        {
            get => ASTMVersionF;
            set => SetProperty(ref ASTMVersionF, value);
        }
        string ASTMVersionF = string.Empty;

		[Category("Style System Text")]
		[Display(Name = "Curve Tolerance", Order = 112)]
		[Editable(false)]
		public string CurveTolerance
        {
            get => CurveToleranceF;
            set => SetProperty(ref CurveToleranceF, value);
        }
        string CurveToleranceF = string.Empty;

		[Category("Style System Text")]
		[Display(Name = "Text Encoding", Order = 113)]
		[Editable(false)]
		public string TextEncoding
        {
            get => TextEncodingF;
            set => SetProperty(ref TextEncodingF, value);
        }
        /// <summary>
        /// Stores the string form of the UTF-8 encoding object rather than a name chosen by the
        /// caller.
        /// </summary>
        string TextEncodingF = Encoding.UTF8.ToString();

		[Category("Style System Text")]
		[Display(Name = "Material List", Order = 114)]
		[Editable(false)]
		public string MaterialList
        {
            get => MaterialListF;
            set => SetProperty(ref MaterialListF, value);
        }
        string MaterialListF = string.Empty;
        #endregion StyleData

        static readonly string UserName = Environment.UserName;
        static readonly string website = string.Empty;
        static readonly string product = string.Empty;

        /// <summary>
        /// Keeps the field defaults: the current user as author, the entry assembly version, and
        /// Millimeter units.
        /// </summary>
        public CStyleData()
        {    
            // Dxfへ
        }

        public CStyleData(string styleName)
        {
			StyleName = styleName;
		}

        /// <summary>
        /// Dxfから
        /// </summary>
        /// <param name="doc"></param>
        public CStyleData(DxfDocument doc)
        {
            // With no document or no style data, the object keeps the defaults it got from its
            // field initializers.
            if (doc == null || doc.StyleData == null) { return; }

            //スタイル名;
            StyleName = doc.StyleData.StyleName;
            CreationDateTime = doc.StyleData.CreationDateTime;
            Author = doc.StyleData.Author;
            Website = doc.StyleData.Website;
            Designer = doc.StyleData.Designer;
            Product = doc.StyleData.Product;
            Version = doc.StyleData.Version;
            GradeRuleTable = doc.StyleData.GradeRuleTable;
            SizeList = doc.StyleData.SizeList;
            SampleSize = doc.StyleData.SampleSize;
            Units = doc.StyleData.Units;
            ASTMVersion = doc.StyleData.ASTMVersion;
            CurveTolerance = doc.StyleData.CurveTolerance;
            TextEncoding = doc.StyleData.TextEncoding;
            MaterialList = doc.StyleData.MaterialList;

            // Author may carry a product name and a version joined by '^'. For example, "Tool ^
            // 1.2.3" splits into "Tool" and "1.2.3", so Author and Product become "Tool" and
            // Version becomes "1.2.3".
            if (Author.StartsWith("", StringComparison.InvariantCultureIgnoreCase))
            {
                var split = Author.Split('^', StringSplitOptions.TrimEntries);
                // The type is written as System.Version because the Version property of this class
                // hides the type name here.
                if (split.Length == 2 && System.Version.TryParse(split[1], out var _))
                {
                    Author = Product = split[0];
                    Version = split[1];
                }
            }

            if (string.IsNullOrEmpty(Product))
            {
                // Falls back to the document's vendor value when the style data gives no product.
                Product = doc.DxfVender.ToString();
            }

            if (string.IsNullOrEmpty(MaterialList))
            {
                if (doc.BlocksSection != null && doc.BlocksSection.DxfBlockss.Count > 0)
                {
                    // Builds the material list from the distinct layer names of all blocks, joined
                    // with no separator.
                    MaterialList = string.Join("", doc.BlocksSection.DxfBlockss.Values.Select(m => m.Layer).Distinct());
                }
            }

            // This is a deferred query that groups the blocks by size. It is null when there is no
            // blocks section, and it is evaluated again each time it is used below.
            var groups = doc.BlocksSection?.DxfBlockss.Values.Select(m => m.Size).GroupBy(m => m);
            if (groups != null && groups.Any())
            {
                if (string.IsNullOrEmpty(SampleSize))
                {
                    // Picks the most frequent block size. For sizes M, L, M the groups are M (2)
                    // and L (1), so SampleSize becomes M. Any() has already confirmed at least one
                    // group, so FirstOrDefault returns a group here.
                    SampleSize = groups.OrderByDescending(g => g.Count()).FirstOrDefault().Key;
                }

                // When the sample size is not among the listed sizes, the size list is rebuilt. If
                // some block uses the sample size, SizeList becomes all block sizes joined;
                // otherwise it becomes the sample size alone.
                if (!Sizes.Contains(SampleSize))
                {
                    if (groups.Select(g => g.Key).Contains(SampleSize))
                    {
                        SizeList = string.Join("", groups.Select(g => g.Key));
                        return;
                    }
                    SizeList = SampleSize;
                }
            }
        }

        public CStyleData Clone()
        {
            // Builds the copy with the parameterless constructor and then overwrites every stored
            // property. Computed properties follow from the copied SizeList and SampleSize. The
            // strings are immutable, so the copy shares no mutable state with the source.
            CStyleData result = new()
            {
                StyleName = StyleName,
                CreationDateTime = CreationDateTime,
                Author = Author,
                Website = Website,
                Designer = Designer,
                Product = Product,
                GradeRuleTable = GradeRuleTable,
                SizeList = SizeList,
                SampleSize = SampleSize,
                Units = Units,
                ASTMVersion = ASTMVersion,
                CurveTolerance = CurveTolerance,
                TextEncoding = TextEncoding,
                MaterialList = MaterialList,
                Version = Version,
            };
            return result;
        }
    }
}
