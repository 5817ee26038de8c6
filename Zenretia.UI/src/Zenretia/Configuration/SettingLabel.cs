using System.Configuration;
using System.Runtime.CompilerServices;
using ReactiveUI;
using Zenretia.Common;
using Zenretia.UI.Properties;
using Zenretia.Common.Converter;
using Zenretia.Windows;
using System.Windows.Threading;

namespace Zenretia.Configuration
{
    /// <summary>
    /// 텍스트 레이블만 표시하는 설정 항목을 나타냅니다.
    /// </summary>
    public class SettingLabel : SettingItem
    {
        /// <summary>
        /// 설정 레이블 항목을 초기화합니다.
        /// </summary>
        /// <param name="text">설정 레이블에 표시할 텍스트입니다.</param>
        public SettingLabel(string text) : base(string.Empty, text, false)
        { }
    }
}
