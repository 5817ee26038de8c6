using System;
using System.Configuration;
using ReactiveUI;
using System.Windows;
using System.Windows.Threading;
using Zenretia.Common;
using Zenretia.Windows;
using System.Reactive.Linq;
using Zenretia.Numerics;
using Zenretia.UI.Properties;
using System.Runtime.CompilerServices;
using System.Text.Json;
using TextBox = System.Windows.Controls.TextBox;

namespace Zenretia.Configuration
{
    /// <summary>
    /// 데이터베이스 서버 연결 정보 설정을 처리합니다.
    /// </summary>
    public class SettingHiveConnectionItem : SettingItem
    {
        private readonly SettingHiveConnection _connection;
        private bool _loadFiltersOnInitialize;

        /// <summary>
        /// 설정이 반영될 데이터베이스 연결 객체를 가져옵니다.
        /// </summary>
        public SettingHiveConnection Connection => _connection;

        /// <summary>
        /// 초기화 시 필터를 로드할지 여부를 가져오거나 설정합니다.
        /// </summary>
        public bool LoadFiltersOnInitialize
        {
            get => _loadFiltersOnInitialize;
            set => _loadFiltersOnInitialize = value;
        }

        /// <summary>
        /// 지정한 설정 객체에서 데이터베이스 연결 정보를 읽어 UI에 반영합니다.
        /// </summary>
        /// <param name="settings">초기 연결 정보를 포함한 설정 객체입니다.</param>
        public override void Initialize(SettingsBase settings)
        {
            if (!LoadFiltersOnInitialize)
                return;

            var host = (string)settings!.GetOrDefault(ZenretiaResources.SettingName_Server)!;
            var database = (string)settings.GetOrDefault(ZenretiaResources.SettingName_Database)!;
            var username = (string)settings.GetOrDefault(ZenretiaResources.SettingName_Username)!;
            var password = (string)settings.GetOrDefault(ZenretiaResources.SettingName_Password)!;
            var port = (int?)settings.GetOrDefault(ZenretiaResources.SettingName_Port);
            var filterText = (string)settings.GetOrDefault(ZenretiaResources.SettingName_MemberReductionThreshold)!;

            _ = Task.Run(async () =>
            {
                await _connection.LoadFiltersAsync();

                await Application.Current.Dispatcher.InvokeAsync(() =>
                {
                    _connection.ServerName = !string.IsNullOrEmpty(host) ? host : string.Empty;
                    _connection.Database = !string.IsNullOrEmpty(database) ? database : string.Empty;
                    _connection.UserName = !string.IsNullOrEmpty(username) ? username : string.Empty;
                    _connection.Password = !string.IsNullOrEmpty(password) ? password : string.Empty;
                    _connection.Port = (port == null || port.Value == 0) ? string.Empty : port.Value.ToString();
                    _connection.Folder = !string.IsNullOrEmpty(filterText) ? filterText : string.Empty;
                });
            });
        }

        /// <summary>
        /// 지정한 설정 객체에 데이터베이스 연결 정보를 저장합니다.
        /// </summary>
        /// <param name="settings">연결 정보를 저장할 설정 객체입니다.</param>
        public override void Apply(SettingsBase settings)
        {
            if (Connection.ServerName == null) return;

            settings!.SetPropertyValue(ZenretiaResources.SettingName_Server, string.IsNullOrEmpty(Connection.ServerName) ? string.Empty : Connection.ServerName);
            settings!.SetPropertyValue(ZenretiaResources.SettingName_Username, string.IsNullOrEmpty(Connection.UserName) ? string.Empty : Connection.UserName);
            settings!.SetPropertyValue(ZenretiaResources.SettingName_Password, string.IsNullOrEmpty(Connection.Password) ? string.Empty : Connection.Password);
            settings!.SetPropertyValue(ZenretiaResources.SettingName_Database, string.IsNullOrEmpty(Connection.Database) ? string.Empty : Connection.Database);
            settings!.SetPropertyValue(ZenretiaResources.SettingName_Port, !string.IsNullOrEmpty(Connection.Port) && int.TryParse(Connection.Port, out var port) ? port : 0);
            settings!.SetPropertyValue(ZenretiaResources.SettingName_MemberReductionThreshold, string.IsNullOrEmpty(Connection.Folder) ? string.Empty : Connection.Folder);
        }
    }
}
