using System;
using System.Configuration;
using System.Threading.Tasks;
using ReactiveUI;
using Zenretia.Common;
using Zenretia.UI.Properties;
using Zenretia.Windows;
using System.Windows.Threading;

namespace Zenretia.Configuration
{
    /// <summary>
    /// 폴더 선택(Browse) 버튼이 포함된 설정 항목을 나타냅니다.
    /// </summary>
    public class SettingFolderPicker : SettingItem<string>
    {
        private readonly Func<string, Task<string>> _asyncAction;
        private readonly IReactiveCommand _browseCommand;
        private readonly string _buttonContent;
        private readonly string _dialogDescription;

        /// <summary>
        /// 폴더 선택 버튼 명령을 가져옵니다.
        /// </summary>
        public IReactiveCommand BrowseCommand => _browseCommand;

        /// <summary>
        /// 버튼에 표시될 텍스트를 가져옵니다.
        /// </summary>
        public string ButtonContent => _buttonContent;

        /// <summary>
        /// 폴더 선택 대화상자에 표시될 설명 텍스트를 가져옵니다.
        /// </summary>
        public string DialogDescription => _dialogDescription;

        /// <summary>
        /// 폴더 선택 설정 항목을 초기화합니다.
        /// </summary>
        /// <param name="key">폴더 선택 항목이 표시하는 설정의 별칭입니다.</param>
        /// <param name="label">폴더 선택 항목의 레이블을 가져옵니다.</param>
        /// <param name="buttonContent">버튼에 표시될 텍스트</param>
        /// <param name="asyncAction">폴더 선택 버튼 클릭 시 수행될 비동기 동작입니다.</param>
        public SettingFolderPicker(string key, string label, string buttonContent, string dialogDescription, Func<string, Task<string>> asyncAction) : base(key, label, true)
        {
            _asyncAction = asyncAction;
            _buttonContent = buttonContent;
            _dialogDescription = dialogDescription ?? Localizer.Message(Messages.SelectFolder);
            _browseCommand = ReactiveCommand.CreateFromTask(BrowseFolderHandler);
        }

        private async Task BrowseFolderHandler()
        {
            var resultFolderPath = await _asyncAction(Value ?? string.Empty);

            if (!string.IsNullOrWhiteSpace(resultFolderPath))
            {
                Value = resultFolderPath;
            }
        }
    }
}
