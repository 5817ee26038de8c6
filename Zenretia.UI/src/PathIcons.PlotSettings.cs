/*
 * Supplies plot and print icons as lazily loaded image sources. Each property returns an image
 * held in its own static field of the partial class, and builds it from a pack URI through
 * Utilities.CreateImage only on the first read. Later reads return that same instance, so callers
 * share one image per icon, and any order of access works.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Effects;
using System.Windows.Media.Media3D;



namespace Zenretia.UI
{
    public static partial class PathIcons
    {

        /// <summary>
        /// If CreateImage yields null, the field stays null and the image is built again on the
        /// next read.
        /// </summary>
        public static System.Windows.Media.ImageSource PlotEmptyPageRemoveImage
        {
            get
            {
                // The null test is the only marker of "not yet loaded"; nothing else records
                // whether the image was built.
                if (CadImageCache239 == null)
                {
                    CadImageCache239 = Utilities.CreateImage("/Zenretia.Resource;component/Images/13_CalendarRemove.svg");
                }
                return CadImageCache239;
            }
        }


        /// <summary>
        /// The same cache-on-first-read pattern applies here.
        /// </summary>
        public static System.Windows.Media.ImageSource PlotSettingListAdd
        {
            get
            {
                if (CadImageCache240 == null)
                {
                    CadImageCache240 = Utilities.CreateImage("/Zenretia.Resource;component/Images/25_CalendarPlus.svg");
                }
                return CadImageCache240;
            }
        }

        /// <summary>
        /// The image is loaded from a separate resource and cached in its own field.
        /// </summary>
        public static System.Windows.Media.ImageSource PlotSettingListRemove
        {
            get
            {
                if (CadImageCache241 == null)
                {
                    CadImageCache241 = Utilities.CreateImage("/Zenretia.Resource;component/Images/27_CalendarMinus.svg");
                }
                return CadImageCache241;
            }
        }

        public static System.Windows.Media.ImageSource PlotSettingListEdit
        {
            get
            {
                if (CadImageCache242 == null)
                {
                    CadImageCache242 = Utilities.CreateImage("/Zenretia.Resource;component/Images/37_CalendarEdit.svg");
                }
                return CadImageCache242;
            }
        }

        /// <summary>
        /// The image is cached independently of the plot images above.
        /// </summary>
        public static System.Windows.Media.ImageSource PrintSettingImage
        {
            get
            {
                if (CadImageCache243 == null)
                {
                    CadImageCache243 = Utilities.CreateImage("/Zenretia.Resource;component/Images/56_FilePreferences_2.svg");
                }
                return CadImageCache243;
            }
        }

        /// <summary>
        /// The image is cached in its own field, like the others.
        /// </summary>
        public static System.Windows.Media.ImageSource PrintA4Paper
        {
            get
            {
                if (CadImageCache244 == null)
                {
                    CadImageCache244 = Utilities.CreateImage("/Zenretia.Resource;component/Images/43_PrintA3.svg");
                }
                return CadImageCache244;
            }
        }


    }
}
