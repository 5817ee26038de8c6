using System.Windows.Media;

namespace Zenretia.UI;

public static partial class PathIcons
{
    public static ImageSource SettingImage
    {
        get
        {
            if (
                CadImageCache027 is
                { }
            )
            {
                return CadImageCache027;
            }

            CadImageCache027 = ImageHelper.GeneratedSourceImageStatic(
                "M19.1399 11.326c.0602-.35.101-.7071.101-1.076 0-.369-.0408-.726-.101-1.076l2.3299-1.7921c.2101-.1799.2701-.4799.1399-.7201l-2.2-3.6396c-.13-.23-.4101-.3101-.6499-.23L15.98 5.4c-.5698-.43-1.1901-.8001-1.8701-1.0698l-.4-2.6399c-.0298-.2701-.26-.4598-.54-.4598H7.4397c-.28 0-.5103.19-.54.46L6.4699 4.3301c-.68.27-1.29.6398-1.8701 1.0698L2.48 4.2c-.26-.1001-.55.1-.28.2299l-2.2 3.6396c-.14.2402-.07.5402.13.7201l2.3299 1.7921c-.06.35-.1.717-.1 1.076 0 .359.039.726.1 1.076L.3898 13.1098c-.2101.1799-.2701.4799-.1399.7201l2.2 3.6396c.13.23.4101.3101.65.2299L5.96 18.59c.5698.43 1.1901.8001 1.8701 1.0698l.4 2.6399c.039.27.2601.46.54.46h5.0903c.28 0 .5102-.19.539-.46l.3999-2.6399c.68-.2697 1.299-.6397 1.8701-1.0698l2.5098 1.0097c.26.1.55-.1.28-.2299l2.2002-3.6396c.14-.2402.07-.5402-.12-.7201zm-6.0597 1.2999c-1.8403 0-3.3301-1.4898-3.3301-3.3297 0-1.8399 1.4898-3.3297 3.3301-3.3297 1.8399 0 3.3297 1.4898 3.3297 3.3297 0 1.8399-1.4898 3.3297-3.3297 3.3297z"
            );

            return CadImageCache027;
        }
    }

    public static ImageSource UndoImage
    {
        get
        {
            if (
                CadImageCache028 is
                { }
            )
            {
                return CadImageCache028;
            }

            CadImageCache028 = ImageHelper.GeneratedSourceImageStatic(
                "M12,6V9L16,5L12,1V4A8,8 0 0,0 4,12C4,13.57 4.46,15.03 5.24,16.26L6.7,14.8C6.25,13.97 6,13 6,12A6,6 0 0,1 12,6M18.76,7.74L17.3,9.2C17.74,10.04 18,11 18,12A6,6 0 0,1 12,18V15L8,19L12,23V20A8,8 0 0,0 20,12C20,10.43 19.54,8.97 18.76,7.74Z"
            );

            return CadImageCache028;
        }
    }

    public static ImageSource RedoImage
    {
        get
        {
            if (
                CadImageCache029 is
                { }
            )
            {
                return CadImageCache029;
            }

            CadImageCache029 = ImageHelper.GeneratedSourceImageStatic(
                "M18.4 10.6C16.55 8.99 14.15 8 11.5 8c-4.65 0-8.58 3.03-9.96 7.22L3.9 16c1.05-3.19 4.05-5.5 7.6-5.5 1.95 0 3.73.72 5.12 1.88L13 16h9V7l-3.6 3.6z"
            );

            return CadImageCache029;
        }
    }

    public static ImageSource EraserImage
    {
        get
        {
            if (
                CadImageCache030 is
                { }
            )
            {
                return CadImageCache030;
            }

            CadImageCache030 = ImageHelper.GeneratedSourceImageStatic(
                "M16.24 3.56L21.19 8.5C21.97 9.29 21.97 10.55 21.19 11.34L12 20.53C10.44 22.09 7.91 22.09 6.34 20.53L2.81 17C2.03 16.21 2.03 14.95 2.81 14.16L13.41 3.56C14.2 2.78 15.46 2.78 16.24 3.56ZM4.22 15.58L7.76 19.11C8.54 19.9 9.8 19.9 10.59 19.11L14.12 15.58L8.05 8.34L4.22 15.58Z"
            );

            return CadImageCache030;
        }
    }

    public static ImageSource FitToPageImage
    {
        get
        {
            if (
                CadImageCache031 is
                { }
            )
            {
                return CadImageCache031;
            }

            CadImageCache031 = ImageHelper.GeneratedSourceImageStatic(
                "M21.75,9.75H23.25V7.5A3.75,3.75 0 0,0 19.5,3.75H16.5V5.25H19.5A2.25,2.25 0 0,1 21.75,7.5z M21.75,14.25H23.25V16.5A3.75,3.75 0 0,1 19.5,20.25H16.5V18.75H19.5A2.25,2.25 0 0,0 21.75,16.5z M2.25,14.25H0.75V16.5A3.75,3.75 0 0,0 4.5,20.25H7.5V18.75H4.5A2.25,2.25 0 0,1 2.25,16.5z M2.25,9.75H0.75V7.5A3.75,3.75 0 0,1 4.5,3.75H7.5V5.25H4.5A2.25,2.25 0 0,0 2.25,7.5z"
            );

            return CadImageCache031;
        }
    }

    public static ImageSource SelectionDragImage
    {
        get
        {
            if (
                CadImageCache032 is
                { }
            )
            {
                return CadImageCache032;
            }

            CadImageCache032 = ImageHelper.GeneratedSourceImageStatic(
                "M17,12 23,18 20,18 22,23 20,24 18,19 17,21z M12.5,1 11.5,1 11.5,3 12.5,3z M12.5,21 11.5,21 11.5,23 12.5,23z M3,11.5 3,12.5 1,12.5 1,11.5z M23,11.5 23,12.5 21,12.5 21,11.5z M4.5,4.5 5.5,4.5 5.5,6.5 4.5,6.5z M17.5,17.5 18.5,17.5 18.5,19.5 17.5,19.5z M18.5,4.5 18.5,5.5 17.5,5.5 17.5,7.5 19.5,7.5 19.5,4.5z M11.5,4.5 12.5,4.5 12.5,6.5 11.5,6.5z M4.5,11.5 6.5,11.5 6.5,12.5 4.5,12.5z M4.5,17.5 6.5,17.5 6.5,18.5 4.5,18.5z"
            );

            return CadImageCache032;
        }
    }

    public static ImageSource ZoomInImage
    {
        get
        {
            if (
                CadImageCache033 is
                { }
            )
            {
                return CadImageCache033;
            }

            CadImageCache033 = ImageHelper.GeneratedSourceImageStatic(
                "M15.6 10.6h-2v-4h-2v4h-4v2h4v4h2v-4h2zm3.33 8.67 -3.12 -3.13C17.64 14.79 18 13.45 18 12c0 -3.86 -3.14 -7 -7 -7 -3.86 0 -7 3.14 -7 7s3.14 7 7 7c1.41 0 2.75 -0.43 3.96 -1.13L19.24 21 21 19.24z"
            );

            return CadImageCache033;
        }
    }
}
