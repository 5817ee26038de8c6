using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Zenretia.UI
{
    public static partial class PathIcons
    {
        public static ImageSource PanImage
        {
            get
            {
                return CadImageCache200 ?? (CadImageCache200 = IconFactory.BuildIcon(@"
                    <DrawingImage xmlns=""http://schemas.microsoft.com/winfx/2006/xaml/presentation"">
                      <DrawingImage.Drawing>
                        <GeometryDrawing Brush=""#0097d9"">
                          <GeometryDrawing.Geometry>
                            <CombinedGeometry GeometryCombineMode=""Exclude"">
                              <CombinedGeometry.Geometry1>
                                <RectangleGeometry Rect=""1,1,30,30"" />
                              </CombinedGeometry.Geometry1>
                              <CombinedGeometry.Geometry2>
                                <EllipseGeometry Center=""16,16"" RadiusX=""7"" RadiusY=""7"" />
                              </CombinedGeometry.Geometry2>
                            </CombinedGeometry>
                          </GeometryDrawing.Geometry>
                        </GeometryDrawing>
                      </DrawingImage.Drawing>
                    </DrawingImage>
                    ", EmbeddedArrayLoader.GetFlag(1) != 0, EmbeddedArrayLoader.GetSize(9), EmbeddedArrayLoader.GetSize(10)));
            }
        }
        public static ImageSource GridImage
        {
            get
            {
                return CadImageCache201 ?? (CadImageCache201 = IconFactory.BuildIcon(@"
                    <DrawingImage xmlns=""http://schemas.microsoft.com/winfx/2006/xaml/presentation"">
                      <DrawingImage.Drawing>
                        <GeometryDrawing Brush=""#0097d9"">
                          <GeometryDrawing.Geometry>
                            <PathGeometry>
                              <PathFigure StartPoint=""1,1"" IsClosed=""True"" IsFilled=""True"">
                                <LineSegment Point=""1, 31"" />
                                <LineSegment Point=""15.5, 31"" />
                                <LineSegment Point=""15.5, 16.5"" />
                                <LineSegment Point=""31, 16.5"" />
                                <LineSegment Point=""31, 1"" />
                              </PathFigure>
                              <PathFigure StartPoint=""32,32"" IsClosed=""True"" IsFilled=""True"">
                                <LineSegment Point=""32, 0"" />
                                <LineSegment Point=""0, 0"" />
                                <LineSegment Point=""0, 32"" />
                                <LineSegment Point=""16.5, 32"" />
                                <LineSegment Point=""16.5, 15.5"" />
                                <LineSegment Point=""1.5, 15.5"" />
                                <LineSegment Point=""1.5, 1.5"" />
                                <LineSegment Point=""30.5, 1.5"" />
                                <LineSegment Point=""30.5, 30.5"" />
                              </PathFigure>
                            </PathGeometry>
                          </GeometryDrawing.Geometry>
                        </GeometryDrawing>
                      </DrawingImage.Drawing>
                    </DrawingImage>
                    ", EmbeddedArrayLoader.GetFlag(1) != 0, EmbeddedArrayLoader.GetSize(9), EmbeddedArrayLoader.GetSize(10)));
            }
        }

        public static ImageSource AxisXYZImage
        {
            get
            {
                return CadImageCache202 ?? (CadImageCache202 = IconFactory.BuildIcon(@"
                    <DrawingImage xmlns=""http://schemas.microsoft.com/winfx/2006/xaml/presentation"">
                      <DrawingImage.Drawing>
                        <GeometryDrawing Brush=""#0097d9"">
                          <GeometryDrawing.Geometry>
                            <PathGeometry>
                              <PathFigure StartPoint=""1, 31"" IsClosed=""True"">
                                <LineSegment Point=""17, 15"" />
                                <LineSegment Point=""15, 17"" />
                              </PathFigure>
                              <PathFigure StartPoint=""32, 32"" IsClosed=""True"">
                                <LineSegment Point=""32, 5"" />
                                <LineSegment Point=""30, 2"" />
                                <LineSegment Point=""17, 15"" />
                                <LineSegment Point=""27, 5"" />
                                <LineSegment Point=""27, 7"" />
                                <LineSegment Point=""19, 15"" />
                                <LineSegment Point=""15, 17"" />
                                <LineSegment Point=""15, 25"" />
                                <LineSegment Point=""17, 27"" />
                              </PathFigure>
                            </PathGeometry>
                          </GeometryDrawing.Geometry>
                        </GeometryDrawing>
                      </DrawingImage.Drawing>
                    </DrawingImage>
                    ", EmbeddedArrayLoader.GetFlag(1) != 0, EmbeddedArrayLoader.GetSize(9), EmbeddedArrayLoader.GetSize(10)));
            }
        }
    }
}
