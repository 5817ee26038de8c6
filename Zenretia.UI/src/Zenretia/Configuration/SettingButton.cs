using System;
using System.Configuration;
using ReactiveUI;
using Zenretia.Common;
using Zenretia.UI.Properties;
using Zenretia.Windows;
using System.Windows.Threading;

namespace Zenretia.Configuration
{
    /// <summary>
    /// 버튼 클릭 동작을 수행하는 설정 항목을 나타냅니다.
    /// </summary>
    public class SettingButton : SettingItem<string>
    {
        private readonly Func<string, string> _buttonClickAction;
        private readonly IReactiveCommand _command;
        private readonly string _buttonContent;

        /// <summary>
        /// 버튼 명령을 가져옵니다.
        /// </summary>
        public IReactiveCommand Command => _command;

        /// <summary>
        /// 버튼 본문 텍스트를 가져옵니다.
        /// </summary>
        public string ButtonContent => _buttonContent;

        /// <summary>
        /// 버튼 설정 항목을 초기화합니다.
        /// </summary>
        /// <param name="key">버튼이 표시하는 설정의 별칭입니다.</param>
        /// <param name="label">버튼의 레이블을 가져옵니다.</param>
        /// <param name="buttonContent">버튼에 표시될 텍스트</param>
        /// <param name="action">버튼 클릭 시 수행될 동작입니다.</param>
        public SettingButton(string key, string label, string buttonContent, Func<string, string> action) : base(key, label, false)
        {
            _buttonClickAction = action;
            _buttonContent = buttonContent;
            _command = ReactiveCommand.Create(ButtonClickHandler);
        }

        private void ButtonClickHandler()
        {
            var result = _buttonClickAction(Value);

            if (!string.IsNullOrEmpty(result))
            {
                Value = result;
            }
        }
    }
}
