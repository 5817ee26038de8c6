using System.Windows.Media;

namespace Zenretia.UI
{
  /// <summary>Static class used to access the icons associated with this library.</summary>
  public static partial class PathIcons
  {
    /// <summary>Icon for 'Print A3 Paper'.</summary>
    public static ImageSource PrintA3Paper
    {
      get { return CadImageCache245 ?? (CadImageCache245 = IconFactory.BuildIcon("M25.096,22.154h1.962c2.959,0,5.367-2.325,5.367-5.183V3.181H1.441v13.789c0,2.858,2.407,5.183,5.365,5.183h1.844V11.186h16.446V22.154z M16.686,8.868H7.314c-0.25,0-0.487-0.045-0.706-0.127l2.251-2.26h6.576l2.241,2.251C17.157,8.825,16.929,8.868,16.686,8.868zM16.686,11.684c0.477,0,0.868,0.387,0.868,0.868v6.611c0,0.48-0.39,0.866-0.868,0.866H7.314c-0.479,0-0.868-0.386-0.868-0.866v-6.611c0-0.48,0.389-0.868,0.868-0.868H16.686z", false, 10, 10));
      }
    }

    /// <summary>Icon for 'Print Direction Horizontal'.</summary>
    public static ImageSource PrintDirHorizontal
    {
      get
      {
        return CadImageCache246 ?? (CadImageCache246 = IconFactory.BuildIcon("M10.705,7.093v10.242H9.295V7.093H5.52v11.652h8.959V7.093H10.705z", false, 10, 10));
      }
    }
  }
}
