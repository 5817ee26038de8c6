using System.IO;

namespace System.Windows.Media.Imaging;

public static class BitmapExtensions {
  public static WriteableBitmap ToWriteableBitmap(this System.Drawing.Bitmap bitmap)
  {
    var destination = new WriteableBitmap(bitmap.Width, bitmap.Height, 96, 96, PixelFormats.Pbgra32, null);

    var sourceData = bitmap.LockBits(new System.Drawing.Rectangle(0, 0, bitmap.Width, bitmap.Height), System.Drawing.Imaging.ImageLockMode.ReadOnly, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
    try
    {
      destination.WritePixels(new Int32Rect(0, 0, bitmap.Width, bitmap.Height), sourceData.Scan0, sourceData.Height * sourceData.Stride, sourceData.Stride, 0, 0);
    }
    finally
    {
      bitmap.UnlockBits(sourceData);
    }
    return destination;
  }

  public static BitmapSource ToBitmapSource(System.Drawing.Bitmap bitmap) {
    return System.Windows.Interop.Imaging.CreateBitmapSourceFromHBitmap(bitmap.GetHbitmap(), IntPtr.Zero, Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());
  }
  
}

public static class BitmapSourceExtensions
{
  public static System.Drawing.Bitmap ToBitmap(this BitmapSource source)
  {
    using (var outStream = new MemoryStream())
    {
      BmpBitmapEncoder enc = new BmpBitmapEncoder();
      enc.Frames.Add(BitmapFrame.Create(source));
      enc.Save(outStream);
      using var streamBitmap = new System.Drawing.Bitmap(outStream);
      System.Drawing.Bitmap bitmap = new(streamBitmap);
      outStream.Close();
      return bitmap;
    }
  }

  public static void SaveAsPng(this BitmapSource bitmapSource, string path) {
    bitmapSource.Save(path, new PngBitmapEncoder());
  }

  public static void Save(this BitmapSource bitmapSource, string path, BitmapEncoder encoder) {
    using (System.IO.FileStream stream = new System.IO.FileStream(path, FileMode.Create))
    {
      encoder.Frames.Add(BitmapFrame.Create(bitmapSource));
      encoder.Save(stream);
    }
  }

  public static void Save(this BitmapSource bitmapSource, string path) {
    var extension = Path.GetExtension(path);
    var encoder = GetEncoder(extension);
    bitmapSource.Save(path, encoder);
  }

  static BitmapEncoder GetEncoder(string filePath) {
    if (Path.GetExtension(filePath) is not {} extension) {
      throw new NotSupportedException(filePath);
    }

    switch (extension)
    {
      case ".png":
        return new PngBitmapEncoder();
      case ".jpg":
      case ".jpeg":
        return new JpegBitmapEncoder();
      case ".bmp":
        return new BmpBitmapEncoder();
      case ".gif":
        return new GifBitmapEncoder();
      case ".tif":
      case ".tiff":
        return new TiffBitmapEncoder();
    }
    throw new NotSupportedException(filePath);
  }

  public static FormatConvertedBitmap ToPixelFormat(this BitmapSource source, System.Windows.Media.PixelFormat format, BitmapPalette palette = null)
  {
    var retval = new FormatConvertedBitmap();
    retval.BeginInit();
    retval.Source = source;
    retval.DestinationFormat = format;
    retval.DestinationPalette = palette;
    retval.EndInit();
    return retval;
  }
}
