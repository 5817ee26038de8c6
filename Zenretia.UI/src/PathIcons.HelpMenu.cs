using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Zenretia.UI
{
    public static partial class PathIcons
    {
        public static ImageSource YoutubeImage
        {
            get
            {
                ImageSource image;
                if ((image = CadImageCache188) == null)
                {
                    image = (CadImageCache188 = IconFactory.BuildIcon(StringDecoder.GetString("", 59423), EmbeddedArrayLoader.GetFlag(1) != 0, EmbeddedArrayLoader.GetSize(9), EmbeddedArrayLoader.GetSize(10)));
                }
                return image;
            }
        }

        public static ImageSource CheckerBoardImage
        {
            get
            {
                ImageSource image;
                if ((image = CadImageCache189) == null)
                {
                    image = (CadImageCache189 = IconFactory.BuildIcon(StringDecoder.GetString("", 61617), EmbeddedArrayLoader.GetFlag(1) != 0, EmbeddedArrayLoader.GetSize(9), EmbeddedArrayLoader.GetSize(10)));
                }
                return image;
            }
        }

        public static ImageSource CalculatorImage
        {
            get
            {
                ImageSource image;
                if ((image = CadImageCache190) == null)
                {
                    image = (CadImageCache190 = IconFactory.BuildIcon(StringDecoder.GetString("", 62037), EmbeddedArrayLoader.GetFlag(1) != 0, EmbeddedArrayLoader.GetSize(9), EmbeddedArrayLoader.GetSize(10)));
                }
                return image;
            }
        }

        public static ImageSource ShortcutImage
        {
            get
            {
                ImageSource image;
                if ((image = CadImageCache191) == null)
                {
                    image = (CadImageCache191 = IconFactory.BuildIcon(StringDecoder.GetString("", 61555), EmbeddedArrayLoader.GetFlag(1) != 0, EmbeddedArrayLoader.GetSize(9), EmbeddedArrayLoader.GetSize(10)));
                }
                return image;
            }
        }

        public static ImageSource InformationImage
        {
            get
            {
                ImageSource image;
                if ((image = CadImageCache192) == null)
                {
                    image = (CadImageCache192 = IconFactory.BuildIcon(StringDecoder.GetString("", 63538), EmbeddedArrayLoader.GetFlag(1) != 0, EmbeddedArrayLoader.GetSize(9), EmbeddedArrayLoader.GetSize(10)));
                }
                return image;
            }
        }

        public static ImageSource SampleFileImage
        {
            get
            {
                ImageSource image;
                if ((image = CadImageCache193) == null)
                {
                    image = (CadImageCache193 = IconFactory.BuildIcon(StringDecoder.GetString("", 58687), EmbeddedArrayLoader.GetFlag(1) != 0, EmbeddedArrayLoader.GetSize(9), EmbeddedArrayLoader.GetSize(10)));
                }
                return image;
            }
        }

        public static ImageSource HelpImage
        {
            get
            {
                ImageSource image;
                if ((image = CadImageCache194) == null)
                {
                    image = (CadImageCache194 = IconFactory.BuildIcon(StringDecoder.GetString("", 57661), EmbeddedArrayLoader.GetFlag(1) != 0, EmbeddedArrayLoader.GetSize(9), EmbeddedArrayLoader.GetSize(10)));
                }
                return image;
            }
        }
    }
}
