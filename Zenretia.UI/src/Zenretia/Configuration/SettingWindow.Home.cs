using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Reactive.Linq;
using System.Threading.Tasks;
using System.Windows;
using ReactiveUI;
using ReactiveUI.SourceGenerators;
using Zenretia.Configuration;
using Zenretia.UI.Properties;

namespace Zenretia.Configuration {
    /// <summary>
    /// Manages the hive database connection settings and filter selection state within the setting window.
    /// </summary>
    public partial class SettingHiveConnection : ReactiveObject {
        private readonly SettingInput<string> _serverAddress;
        private readonly SettingInput<string> _serverId;
        private readonly SettingPassword _serverPassword;
        private readonly IReactiveCommand _testCommand;
        private readonly Func<string, string, string, Task<(bool, string, List<string>, List<string>, List<string>, List<string>, List<int?>, List<string>)>> _testFunc;
        
        /// <summary>
        /// Gets the text input for the hive server address.
        /// </summary>
        public SettingInput<string> ServerAddress => _serverAddress;

        /// <summary>
        /// Gets the text input for the hive server user name or client identifier.
        /// </summary>
        public SettingInput<string> ServerId => _serverId;

        /// <summary>
        /// Gets the password input for authenticating with the hive server.
        /// </summary>
        public SettingPassword ServerPassword => _serverPassword;

        /// <summary>
        /// Gets the command used to execute a connection and filter load test.
        /// </summary>
        public IReactiveCommand TestCommand => _testCommand;

        /// <summary>
        /// Gets or sets a value indicating whether the hive connection test is currently running.
        /// </summary>
        [Reactive]
        public partial bool IsTesting { get; set; }

        /// <summary>
        /// Gets or sets the test results message.
        /// </summary>
        [Reactive]
        public partial string StatusMessage { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the last test connection completed successfully.
        /// </summary>
        [Reactive]
        public partial bool IsConnected { get; set; }

        /// <summary>
        /// Gets the collection of available brand filter options.
        /// </summary>
        public ObservableCollection<string> Brands { get; } = [];

        /// <summary>
        /// Gets the collection of available gender filter options.
        /// </summary>
        public ObservableCollection<string> Genders { get; } = [];

        /// <summary>
        /// Gets the collection of available garment filter options.
        /// </summary>
        public ObservableCollection<string> Garments { get; } = [];

        /// <summary>
        /// Gets the collection of available item filter options.
        /// </summary>
        public ObservableCollection<string> Items { get; } = [];

        /// <summary>
        /// Gets the collection of available year filter options.
        /// </summary>
        public ObservableCollection<string> Years { get; } = [];

        /// <summary>
        /// Gets the collection of available season filter options.
        /// </summary>
        public ObservableCollection<string> Seasons { get; } = [];

        /// <summary>
        /// Gets or sets the selected brand filter value.
        /// </summary>
        [Reactive]
        public partial string SelectedBrand { get; set; }

        /// <summary>
        /// Gets or sets the selected gender filter value.
        /// </summary>
        [Reactive]
        public partial string SelectedGender { get; set; }

        /// <summary>
        /// Gets or sets the selected garment filter value.
        /// </summary>
        [Reactive]
        public partial string SelectedGarment { get; set; }

        /// <summary>
        /// Gets or sets the selected item filter value.
        /// </summary>
        [Reactive]
        public partial string SelectedItem { get; set; }

        /// <summary>
        /// Gets or sets the selected year filter value.
        /// </summary>
        [Reactive]
        public partial string SelectedYear { get; set; }

        /// <summary>
        /// Gets or sets the selected season filter value.
        /// </summary>
        [Reactive]
        public partial string SelectedSeason { get; set; }


        /// <summary>
        /// Initializes a new instance of the <see cref="SettingHiveConnection"/> class.
        /// </summary>
        /// <param name="serverAddress">The hive server address input.</param>
        /// <param name="serverId">The hive server user name input.</param>
        /// <param name="serverPassword">The hive server password input.</param>
        /// <param name="testFunc">The asynchronous delegate used to invoke the connection test handler.</param>
        public SettingHiveConnection(SettingInput<string> serverAddress, SettingInput<string> serverId, SettingPassword serverPassword, Func<string, string, string, Task<(bool, string, List<string>, List<string>, List<string>, List<string>, List<int?>, List<string>)>> testFunc) {
            _serverAddress = serverAddress;
            _serverId = serverId;
            _serverPassword = serverPassword;
            _testFunc = testFunc;
            _testCommand = ReactiveCommand.CreateFromTask(
                TestConnectionAsync,
                this.WhenAnyValue(x => x.IsTesting).Select(x => !x)
            );
        }


        /// <summary>
        /// Runs the connection test, which reloads the brand, gender, garment, item, year, and season filter options.
        /// </summary>
        /// <returns>A <see cref="Task"/> representing the asynchronous load operation.</returns>
        public async Task LoadFiltersAsync() {
            await TestConnectionAsync();
        }

        private async Task TestConnectionAsync() {
            var address = NormalizeServerUrl(ServerAddress.Value);
            if (address == null) {
                Debug.WriteLine("Database connection is not configured.", "HiveConnection");
                await DispatchAsync(ShowEmptyAddress);
                return;
            }

            await DispatchAsync(BeginTest);
            try {
                try {
                    var (isConnected, message, brands, genders, garments, items, years, seasons) = 
                        await _testFunc(address, ServerId.Value ?? string.Empty, ServerPassword.Value ?? string.Empty);

                    await DispatchAsync(() => {
                        if (isConnected) {
                            Trace.WriteLine("Connection succeeded: " + address, "HiveConnectionResult");
                            IsConnected = true;
                            StatusMessage = ZenretiaResources.ConfigConnectionSuccess;

                            // Update filters collections
                            Brands.Add(ZenretiaResources.ConfigFilterAll);
                            if (brands != null) foreach (var b in brands) Brands.Add(b);
                            Genders.Add(ZenretiaResources.ConfigFilterAll);
                            if (genders != null) foreach (var g in genders) Genders.Add(g);
                            Garments.Add(ZenretiaResources.ConfigFilterAll);
                            if (garments != null) foreach (var c in garments) Garments.Add(c);
                            Items.Add(ZenretiaResources.ConfigFilterAll);
                            if (items != null) foreach (var i in items) Items.Add(i);
                            Years.Add(ZenretiaResources.ConfigFilterAll);
                            if (years != null) foreach (var y in years) if (y.HasValue) Years.Add(y.Value.ToString());
                            Seasons.Add(ZenretiaResources.ConfigFilterAll);
                            if (seasons != null) foreach (var s in seasons) Seasons.Add(s);

                            SelectedBrand = ZenretiaResources.ConfigFilterAll;
                            SelectedGender = ZenretiaResources.ConfigFilterAll;
                            SelectedGarment = ZenretiaResources.ConfigFilterAll;
                            SelectedItem = ZenretiaResources.ConfigFilterAll;
                            SelectedYear = ZenretiaResources.ConfigFilterAll;
                            SelectedSeason = ZenretiaResources.ConfigFilterAll;
                            return;
                        }

                        Debug.WriteLine("Connection failed: " + address + " returned: " + message, "HiveConnectionResult");
                        StatusMessage = ZenretiaResources.ConfigConnectionFailed;
                    });
                } catch (Exception ex) {
                    Debug.WriteLine("Connection error: " + address + " threw: " + ex.Message, "HiveConnection");
                    await DispatchAsync(ShowConnectionFailed);
                }
            } finally {
                await DispatchAsync(EndTest);
            }
        }

        /// <summary>
        /// Normalizes a hive server address by trimming whitespace and appending the default HTTP scheme when needed.
        /// </summary>
        /// <param name="address">The server address to normalize.</param>
        /// <returns>The normalized server address, or <see langword="null"/> when the address is empty.</returns>
        public static string? NormalizeServerUrl(string? address) {
            if(string.IsNullOrWhiteSpace(address)) {
                return null;
            }

            string trimmed = address.Trim();
            if(!trimmed.Contains(ZenretiaResources.ConfigConnectionUrlPartNetHivePort, StringComparison.OrdinalIgnoreCase)) {
                if(!trimmed.Contains(ZenretiaResources.ConfigProtocolHttpPrefix, StringComparison.OrdinalIgnoreCase)) {
                    trimmed = ZenretiaResources.ConfigProtocolHttpPrefix + trimmed;
                }
            }

            return trimmed;
        }

        private static async Task DispatchAsync(Action action) {
            var app = Application.Current;
            var dispatcher = app?.Dispatcher;
            if (dispatcher != null && !dispatcher.CheckAccess()) {
                await dispatcher.InvokeAsync(action);
                return;
            }
            action();
        }

        private void ClearFilters() {
            Brands.Clear();
            Genders.Clear();
            Garments.Clear();
            Items.Clear();
            Years.Clear();
            Seasons.Clear();
            SelectedBrand = null;
            SelectedGender = null;
            SelectedGarment = null;
            SelectedItem = null;
            SelectedYear = null;
            SelectedSeason = null;
        }

        private void ShowEmptyAddress() {
            IsConnected = false;
            StatusMessage = ZenretiaResources.ConfigTestEmptyAddress;
        }

        private void BeginTest() {
            IsTesting = true;
            IsConnected = false;
            StatusMessage = null;
            ClearFilters();
        }

        private void ShowConnectionFailed() {
            StatusMessage = ZenretiaResources.ConfigConnectionFailed;
        }

        private void EndTest() {
            IsTesting = false;
        }
    }
}
