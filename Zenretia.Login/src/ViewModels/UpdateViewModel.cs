using ReactiveUI;
using ReactiveUI.SourceGenerators;
using System.Net.Http;
using System.Windows;
using Zenretia.Login.Common;
using Zenretia.Login.Views;
using Zenretia.Login.Models;
using System;
using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using System.Diagnostics;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Threading;
using System.IO;
using System.Diagnostics.Metrics;

namespace Zenretia.Login.ViewModels
{
    public partial class UpdateViewModel : ReactiveObject
    {
        private CancellationTokenSource cts = new CancellationTokenSource();
        private readonly string lastVersionUrl = "https://update.example/{0}{1}";
        private readonly string updateFilePath = Path.Combine(Path.GetTempPath(), "Update.exe");

        public UpdateViewModel(string type,string last)
        {
            Type = type;
            Version = last;
            if (Type != "")
            {
                Title = $"Version{Type}없데이트가 있습니다.";
                Msg = $"{Version}으로 업데이트 하시겠습니까?";
            }
            else
            {
                Title = $"Version없데이트가 있습니다.";
                Msg = $"{Version}으로 업데이트 하시겠습니까?";
            }

            Percent = 0;
            CancelCommand = ReactiveCommand.Create(Exit);
        }

        private void Exit()
        {
            EventTracer.Trace(this, null, "Views");
            cts.Cancel();
        }

#pragma warning disable RXASYNC07
        public async void Loaded(object sender, RoutedEventArgs e)
#pragma warning restore RXASYNC07
        {
            var window = (UpdateView)sender;
            Application.Current.MainWindow.Hide();
            await DownloadFileAsync(string.Format(lastVersionUrl, "Update", Type), updateFilePath, cts.Token, window);
        }
        ReactiveUI.IReactiveCommand cancelCommand;

        public ReactiveUI.IReactiveCommand CancelCommand
        {
            get => cancelCommand;
            set => cancelCommand = value;
        }

        [Reactive]
        private string title;
        [Reactive]
        private string msg;
        [Reactive]
        private double percent;

        public string Version { get; set; } = string.Empty;

        public string Type { get; set; } = "";

        public async Task DownloadFileAsync(string fileUrl, string destinationFilePath, CancellationToken cancellationToken, Window window)
        {
            using var client = HttpMessageHandlerProvider.GetMessageHandler();

            try
            {
                using var response = await client.GetAsync(fileUrl, HttpCompletionOption.ResponseHeadersRead, cancellationToken);
                response.EnsureSuccessStatusCode();

                var totalBytes = response.Content.Headers.ContentLength;
                using var contentStream = await response.Content.ReadAsStreamAsync(cancellationToken);

                using var fileStream = new FileStream(destinationFilePath, FileMode.Create, FileAccess.Write, FileShare.None, 8192, useAsync: true);

                var buffer = new byte[8192];
                long totalRead = 0;
                int bytesRead;

                while ((bytesRead = await contentStream.ReadAsync(buffer, 0, buffer.Length, cancellationToken)) > 0)
                {
                    await fileStream.WriteAsync(buffer, 0, bytesRead, cancellationToken);
                    totalRead += bytesRead;

                    if (totalBytes != null)
                    {
                        double Total = (double)totalRead/ 1024.0 / 1024.0;
                        double All = (double)totalBytes / 1024.0 / 1024.0;
                        window.Dispatcher.Invoke(() => Percent = Math.Round(Total / All * 100, 2));
                        Msg = $"{Math.Round(Total, 1)}M/{Math.Round(All, 1)}M({Percent}%)   {SpeedHelper.GetDownloadSpeedInMbps(this, totalRead)}";
                    }
                }
                fileStream.Dispose();
                Process.Start(updateFilePath, "");
            }
            catch
            {
                Msg = "다운로드 과정에 문제가 발생하였습니다.";
                if (!cancellationToken.IsCancellationRequested) MessageBox.Show(window, Msg, Title);
                Exit();
            }
            finally
            {
                window.Close();
            }
    }
    }
}
