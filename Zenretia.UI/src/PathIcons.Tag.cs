using System.Windows;
using System.Windows.Media;
using System.Windows.Threading;
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Subjects;

namespace Zenretia.UI
{
    // Helper class for getting common usable icon images and brushes...
    public static partial class PathIcons
    {
        public static ImageSource TagImage
        {
            get
            {
                ImageSource im_source = CadImageCache287;

                if( im_source == null )
                {
                    im_source = IconFactory.BuildIcon( "61B63A7DC3B3884F300BBD34F9485ED8DBF058CC708E74B75D0E26D85BD326C1BBC17DBD79B358535CD0382AE13F0C4D80580EC5D42AE024AEBD70E861E626BA" , EmbeddedArrayLoader.GetFlag( 0 ) != 0 , EmbeddedArrayLoader.GetSize( 9 ) , EmbeddedArrayLoader.GetSize( 10 ) );
                    CadImageCache287 = im_source;
                }

                return im_source;
            }
        }
    }
}
