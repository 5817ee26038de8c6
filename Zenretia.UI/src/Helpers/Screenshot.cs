using System;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace Zenretia.UI.Helpers
{
    public static class Screenshot
    {
        /// <summary>
        /// Capture a screen shot of the main window's content.
        /// </summary>
        public static RenderTargetBitmap GetMainWindow()
        {
            return GetBitmap((FrameworkElement)Application.Current.MainWindow.Content);
        }

        /// <summary>
        /// Capture a screen shot using the RenderTargetBitmap Render method.
        /// </summary>
        public static RenderTargetBitmap GetBitmap(FrameworkElement frameworkElement)
        {
            frameworkElement.UpdateLayout();

            var rect = VisualTreeHelper.GetDescendantBounds(frameworkElement);

            double x = rect.X,
                   y = rect.Y,
                   w = x + frameworkElement.RenderSize.Width,
                   h = y + frameworkElement.RenderSize.Height;

            var renderTarget = new RenderTargetBitmap(
                (int)Math.Round(w, MidpointRounding.AwayFromZero), (int)Math.Round(h, MidpointRounding.AwayFromZero),
                96, 96,
                PixelFormats.Pbgra32);

            var dv = new DrawingVisual();

            using (var dc = dv.RenderOpen())
            {
                var vb = new VisualBrush(frameworkElement);
                dc.DrawRectangle(vb, null, new Rect(new Point(x, y), new Point(w, h)));
            }

            renderTarget.Render(dv);

            return renderTarget;
        }

        /// <summary>
        /// Takes screenshot of FrameworkElement to clipboard.
        /// </summary>
        public async static Task<bool> TryScreenshotToClipboardAsync(FrameworkElement frameworkElement)
        {
            var renderTarget = GetBitmap(frameworkElement);

            return await SetClipboardImageAsync(renderTarget);
        }

        private async static Task<bool> SetClipboardImageAsync(BitmapSource bitmap)
        {
            for (int i = -1; i <= 1; i++)
            {
                try
                {
                    Clipboard.Clear();
                    Clipboard.SetImage(bitmap);

                    return true;
                }
                catch (COMException)
                {

                }

                if (i != 1)
                {
                    await Task.Delay(256);
                }
            }

            return false;
        }
    }
}
