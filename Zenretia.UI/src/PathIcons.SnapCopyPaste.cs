/*
 * Five static properties each lazily build an icon image and keep it in their own cache field. On
 * a read, the getter checks its field and, while the field is null, builds the icon with
 * IconFactory.BuildIcon, stores it and returns it. Every property passes the same flag and the
 * same two double values from EmbeddedArrayLoader, so they differ only in the decoded string and
 * the cache field used.
 */
using System.Windows.Media;

namespace Zenretia.UI
{
    public static partial class PathIcons
    {
        public static ImageSource NearImage
        {
            get
            {
                ImageSource image = CadImageCache056;
                // Null is the only "not built" marker, so a null result from BuildIcon is never
                // stored as done and the next read builds again.
                if (image == null)
                {
                    // The flag is true whenever integer slot 1 is nonzero, and doubles 9 and 10
                    // are read again on each build rather than kept.
                    image = IconFactory.BuildIcon(StringDecoder.Decrypt("", 61180), EmbeddedArrayLoader.GetIntValue(1) != 0, EmbeddedArrayLoader.GetDoubleValue(9), EmbeddedArrayLoader.GetDoubleValue(10));
                    CadImageCache056 = image;
                }
                return image;
            }
        }

        public static ImageSource CenterImage
        {
            get
            {
                ImageSource image = CadImageCache057;
                if (image == null)
                {
                    // Same build as NearImage, with only the decoded string argument changed.
                    image = IconFactory.BuildIcon(StringDecoder.Decrypt("", 62958), EmbeddedArrayLoader.GetIntValue(1) != 0, EmbeddedArrayLoader.GetDoubleValue(9), EmbeddedArrayLoader.GetDoubleValue(10));
                    CadImageCache057 = image;
                }
                return image;
            }
        }

        public static ImageSource ControlImage
        {
            get
            {
                ImageSource image = CadImageCache058;
                if (image == null)
                {
                    // Changing slots 1, 9 or 10 affects all five icons, not just this one.
                    image = IconFactory.BuildIcon(StringDecoder.Decrypt("", 63368), EmbeddedArrayLoader.GetIntValue(1) != 0, EmbeddedArrayLoader.GetDoubleValue(9), EmbeddedArrayLoader.GetDoubleValue(10));
                    CadImageCache058 = image;
                }
                return image;
            }
        }

        public static ImageSource PasteImage
        {
            get
            {
                ImageSource image = CadImageCache059;
                if (image == null)
                {
                    // Once built, the stored image is returned again on every later read.
                    image = IconFactory.BuildIcon(StringDecoder.Decrypt("", 61328), EmbeddedArrayLoader.GetIntValue(1) != 0, EmbeddedArrayLoader.GetDoubleValue(9), EmbeddedArrayLoader.GetDoubleValue(10));
                    CadImageCache059 = image;
                }
                return image;
            }
        }

        public static ImageSource CopyImage
        {
            get
            {
                ImageSource image = CadImageCache060;
                if (image == null)
                {
                    image = IconFactory.BuildIcon(StringDecoder.Decrypt("", 60355), EmbeddedArrayLoader.GetIntValue(1) != 0, EmbeddedArrayLoader.GetDoubleValue(9), EmbeddedArrayLoader.GetDoubleValue(10));
                    // Later reads skip the build because this field is no longer null.
                    CadImageCache060 = image;
                }
                return image;
            }
        }
    }
}
