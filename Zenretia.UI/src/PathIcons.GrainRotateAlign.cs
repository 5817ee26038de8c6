global using System;
using System.Windows;
using System.Windows.Media;

namespace Zenretia.UI;

public static partial class PathIcons
{
    public static ImageSource GrainRotateImage
    {
        get
        {
            ImageSource image = spareImage;
            if (image == null)
            {
                image = IconFactory.BuildIcon("M 810,-1024 c 238.3,0 434.6,178.7 462.6,409.3 C 1340.5,-346.9 1076.6,-216 812.2,-216 V 108.2 L 554.9,-149.1 812.2,-406.4 V -598 C 638.4,-598 479.4,-486.7 423.4,-330.7 c -36.4,102.1 -37.2,212.1 0,314.5 C 471.6,118 623.8,223.1 792.5,213.2 964.9,203.1 1121.4,101.6 1183,-59.8 1208.9,-127.5 1218,-198.8 1223,-270.4 H 1070 v 30.1 C 1070,-122 939.6,22 765.8,29 579.8,36.6 430,-121.5 430,-300 c 0,-406.6 408.6,-306.7 508.4,9.4 l 51.6,-36.3 C 987.7,-347.3 779.8,-594.8 404.6,-322 305.7,-250 246.7,-118.8 244.8,4 214.3,-31.8 199.4,-73.9 198.5,-117 191.6,98.9 414.7,250.1 612.6,159.1 734.7,102.9 810,-10.1 810,-138.9 Z", EmbeddedArrayLoader.GetFlag(1) != 0, EmbeddedArrayLoader.GetSize(9), EmbeddedArrayLoader.GetSize(10));
                spareImage = image;
            }
            return image;
        }
    }

    public static ImageSource GrainCenterAlignImage
    {
        get
        {
            ImageSource image = CadImageCache121;
            if (image == null)
            {
                image = IconFactory.BuildIcon("M-435.8125,-784.6523l0,1297.3047L64.1914,512.6523L64.1914,-784.6523L-435.8125,-784.6523z", EmbeddedArrayLoader.GetFlag(1) != 0, EmbeddedArrayLoader.GetSize(9), EmbeddedArrayLoader.GetSize(10));
                CadImageCache121 = image;
            }
            return image;
        }
    }
}
