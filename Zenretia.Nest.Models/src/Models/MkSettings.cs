using System.CodeDom.Compiler;
using System.Configuration;
using System.Diagnostics;
using System.Runtime.CompilerServices;

namespace Zenretia.Nest.Models
{
    [CompilerGenerated]
    [GeneratedCode("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "18.7.0.0")]
    public sealed class MkSettings : ApplicationSettingsBase
    {
        public static MkSettings Default => defaultInstance;

        [UserScopedSetting]
        [DebuggerNonUserCode]
        [DefaultSettingValue("1524")]
        public double MarkerWidth
        {
            get { return (double)this["MarkerWidth"]; }
            set { this["MarkerWidth"] = value; }
        }

        [UserScopedSetting]
        [DebuggerNonUserCode]
        [DefaultSettingValue("3")]
        public int MarkerWidthUnit
        {
            get { return (int)this["MarkerWidthUnit"]; }
            set { this["MarkerWidthUnit"] = value; }
        }

        [UserScopedSetting]
        [DebuggerNonUserCode]
        [DefaultSettingValue("10000")]
        public double MarkerLength
        {
            get { return (double)this["MarkerLength"]; }
            set { this["MarkerLength"] = value; }
        }

        [UserScopedSetting]
        [DebuggerNonUserCode]
        [DefaultSettingValue("5")]
        public int MarkerLengthUnit
        {
            get { return (int)this["MarkerLengthUnit"]; }
            set { this["MarkerLengthUnit"] = value; }
        }

        [UserScopedSetting]
        [DebuggerNonUserCode]
        [DefaultSettingValue("5")]
        public double MarkerMargin
        {
            get { return (double)this["MarkerMargin"]; }
            set { this["MarkerMargin"] = value; }
        }

        [UserScopedSetting]
        [DebuggerNonUserCode]
        [DefaultSettingValue("0")]
        public int MarkerMarginUnit
        {
            get { return (int)this["MarkerMarginUnit"]; }
            set { this["MarkerMarginUnit"] = value; }
        }

        [UserScopedSetting]
        [DebuggerNonUserCode]
        [DefaultSettingValue("3")]
        public int BoundaryPen
        {
            get { return (int)this["BoundaryPen"]; }
            set { this["BoundaryPen"] = value; }
        }

        [UserScopedSetting]
        [DebuggerNonUserCode]
        [DefaultSettingValue("4")]
        public int PunchHolePen
        {
            get { return (int)this["PunchHolePen"]; }
            set { this["PunchHolePen"] = value; }
        }

        [UserScopedSetting]
        [DebuggerNonUserCode]
        [DefaultSettingValue("2")]
        public int NotchPen
        {
            get { return (int)this["NotchPen"]; }
            set { this["NotchPen"] = value; }
        }

        [UserScopedSetting]
        [DebuggerNonUserCode]
        [DefaultSettingValue("1")]
        public int InternalPen
        {
            get { return (int)this["InternalPen"]; }
            set { this["InternalPen"] = value; }
        }

        [UserScopedSetting]
        [DebuggerNonUserCode]
        [DefaultSettingValue("1")]
        public int LabelPen
        {
            get { return (int)this["LabelPen"]; }
            set { this["LabelPen"] = value; }
        }

        [UserScopedSetting]
        [DebuggerNonUserCode]
        [DefaultSettingValue("1")]
        public int TextPen
        {
            get { return (int)this["TextPen"]; }
            set { this["TextPen"] = value; }
        }

        private static MkSettings defaultInstance = (MkSettings)ApplicationSettingsBase.Synchronized(new MkSettings());
    }
}
