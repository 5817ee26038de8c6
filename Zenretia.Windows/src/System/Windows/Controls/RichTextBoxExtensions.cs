using System.IO;

namespace System.Windows.Controls//利用する側は拡張子を使用するだけだから、使用するクラスのネームスペースで記述する。これで、LoadFileメソッドがリッチテキストボックスに現れる。
{
    public static class RichTextBoxExtensions
    {
        public static void LoadFile(this System.Windows.Controls.RichTextBox textBox, string fileName, string dataFormat)
        {
            using (var fileStream = new FileStream(fileName, FileMode.Open))
            {
                textBox.Selection.Load(fileStream, dataFormat);
                fileStream.Close();
            }
        }
    }
}
