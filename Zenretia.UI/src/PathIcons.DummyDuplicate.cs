namespace Zenretia.UI
{
    public static partial class PathIcons
    {
        public static System.Windows.Media.ImageSource DummyImage
        {
            get
            {
                if(CadImageCache206 == null)
                {
                    CadImageCache206 = Zenretia.Windows.UIUtils.FromImageFile(Constants.ICO_DIR + "/dummy.ico");
                }
                return CadImageCache206;
            }
        }

        public static System.Windows.Media.ImageSource DuplicateImage
        {
            get
            {
                if(CadImageCache207 == null)
                {
                    CadImageCache207 = Zenretia.Windows.UIUtils.FromImageFile(Constants.ICO_DIR + "/duplication.ico");
                }
                return CadImageCache207;
            }
        }
    }
}
