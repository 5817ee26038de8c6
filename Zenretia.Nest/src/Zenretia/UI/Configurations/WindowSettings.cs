namespace Zenretia.UI.Configurations
{
    using System.Resources;
    using Microsoft.Win32;

    public class WindowSettings
    {
        #region プロパティ

        /// <summary>
        /// Widthを取得・設定します。
        /// </summary>
        public double Width { get; set; } = 0;

        /// <summary>
        /// Heightを取得・設定します。
        /// </summary>
        public double Height { get; set; } = 0;

        /// <summary>
        /// Topを取得・設定します。
        /// </summary>
        public double Top { get; set; } = 0;

        /// <summary>
        /// Leftを取得・設定します。
        /// </summary>
        public double Left { get; set; } = 0;

        /// <summary>
        /// Stateを取得・設定します。
        /// </summary>
        public string WindowState { get; set; } = "";

        #endregion
    }
}
