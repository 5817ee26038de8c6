/*
 * Turns text into SkiaSharp outline paths for drawing entities. Text2Path gets a typeface from
 * LoadTypeface, which reads an embedded assembly resource once and keeps it in static fields.
 * MultiLineText2Path then splits the text, and SingleLineText2Path turns each line's glyphs into
 * straight-edged contours. The merged path is scaled from font units with a vertical flip, rotated
 * about its centre and moved onto the requested bound. DecryptResourceStream separately decrypts a
 * file into a rewound memory stream.
 */
using SkiaSharp;
using Zenretia.Geometrics;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;

namespace Zenretia.CAD.Models.Utils {
    public static class FontHelper {
        internal static string DefaultFontName = "Zenretia.Models.Resources.NotoSerifJP-Light.ttf";
        internal static SKTypeface cachedTypeface;
        internal static bool typefaceLoaded = false;
        public static string aes_key = "<AES_KEY>";
        public static string AesIv = "<AES_IV>";
        
        /// <summary>
        /// Reads the whole file at the given path and decrypts it with AES in CFB mode into a
        /// memory stream that the caller must dispose. The key and IV are the UTF-8 bytes of the
        /// static strings, and their lengths must suit AES or the property setters throw.
        /// </summary>
        internal static Stream DecryptResourceStream(string encryptFileName) {
            Stream rtn = new MemoryStream();
            using Aes aesAlg = Aes.Create();
            aesAlg.Key = Encoding.UTF8.GetBytes(FontHelper.aes_key);
            aesAlg.IV = Encoding.UTF8.GetBytes(FontHelper.AesIv);
            aesAlg.Mode = CipherMode.CFB;
            aesAlg.Padding = PaddingMode.Zeros;
            using ICryptoTransform decryptor =
                aesAlg.CreateDecryptor(aesAlg.Key, aesAlg.IV);
            // leaveOpen keeps the memory stream usable after the CryptoStream is disposed, and
            // FlushFinalBlock writes the last decrypted block before that happens.
            using (Stream originEncryptStream =File.OpenRead(encryptFileName))
            using (CryptoStream cryptoStream = new(rtn,
                            decryptor, CryptoStreamMode.Write,leaveOpen:true)) {
                originEncryptStream.CopyTo(cryptoStream);
                cryptoStream.FlushFinalBlock();
            }
            rtn.Seek(0,SeekOrigin.Begin);
            return rtn;
        }

        /// <summary>
        /// fontFileName only matters on the first load; once a typeface is cached, it is returned
        /// whatever name is passed.
        /// </summary>
        internal static SKTypeface LoadTypeface(string fontFileName) {
            if (FontHelper.typefaceLoaded == false || FontHelper.cachedTypeface == null) {
                using Stream fontStream = GetFontStream(fontFileName);
                FontHelper.cachedTypeface = SKTypeface.FromStream(fontStream);
                FontHelper.typefaceLoaded = true;
            }
            return FontHelper.cachedTypeface;
        }

        public static SKPath Text2Path(string text, BoundsD bound, int fontSize, double angle) {
            using SKFont skFont = new SKFont(LoadTypeface(FontHelper.DefaultFontName), fontSize, 1.0f, 0.0f);
            using SKPaint skFontPaint = new SKPaint();
            skFontPaint.Style = SKPaintStyle.Fill;
            skFontPaint.Color = SKColors.DarkBlue;
            skFontPaint.IsAntialias = true;
            float strokeWidth = 1;
            double _verticalScale = 0.96;
            SKPath skPath = MultiLineText2Path(skFont, skFontPaint, text, true);
            var skPathBound = skPath.Bounds;
            // Divides by the typeface's units per em and flips y with an extra 0.96 factor: for
            // 1000 units per em, x is scaled by 0.001 and y by -0.00096.
            SKMatrix factor = SKMatrix.CreateScale((float)(strokeWidth / skFont.Typeface.UnitsPerEm), (float)(-1.0 / skFont.Typeface.UnitsPerEm * _verticalScale));
            skPath.Transform(factor);
            skPathBound = skPath.Bounds;
            SKMatrix angle_matrix = SKMatrix.CreateRotationDegrees((float)angle, skPathBound.MidX, skPathBound.MidY);
            skPath.Transform(angle_matrix);
            skPathBound = skPath.Bounds;
            // These offsets put the rotated path's centre on the bound's top-left corner: with
            // bound.Left 10, path Left 2 and Width 4, the centre x is 4, so xOffset is 6.
            float xOffset = (float)(bound.Left - (skPathBound.Left + skPathBound.Width / 2.0));
            float yOffset = (float)(bound.Top - (skPathBound.Top + skPathBound.Height / 2.0));
            SKMatrix offsetMatrix = SKMatrix.CreateTranslation(xOffset, yOffset);
            skPath.Transform(offsetMatrix);
            return skPath;
        }

        private static SKPath MultiLineText2Path(SKFont skFont, SKPaint skFontPaint, string text, bool rightSideUp) {
            // Treats <br>, CRLF and lone CR as line breaks. Blank lines still keep their slot,
            // because the shift below uses the loop index.
            string[] lines = text.Replace("<br>", "\n").Replace("\r\n", "\n").Replace('\r', '\n').Split('\n', StringSplitOptions.None);
            if (lines.Length == 1) {
                return SingleLineText2Path(skFont, skFontPaint, lines[0], rightSideUp);
            }
            SKFontMetrics fontMetrics = skFont.Metrics;
            // Skia gives a negative Ascent and a positive Descent, so with Ascent -10 and Descent
            // 3, line j is shifted by -13j in y before Text2Path flips it.
            float followLine = -(fontMetrics.Descent - fontMetrics.Ascent);   //CAD的后一行距离前一行的垂直距离
            using SKPathBuilder path = new SKPathBuilder();
            for (int j = 0; j < lines.Length; j++) {
                using SKPath p = SingleLineText2Path(skFont, skFontPaint, lines[j], rightSideUp);
                SKMatrix vertical_matrix = SKMatrix.CreateTranslation(0, j * followLine);
                p.Transform(vertical_matrix);
                path.AddPath(p, SKPathAddMode.Append);
            }
            return path.Detach();
        }

        /// <summary>
        /// Empty or whitespace-only lines give an empty path. With rightSideUp, which Text2Path
        /// sets to true, quad and cubic segments become straight lines to their end points, and
        /// conic segments raise NotSupportedException.
        /// </summary>
        private static SKPath SingleLineText2Path(SKFont skfont, SKPaint skFontPaint, string text, bool rightSideUp) {
            if (string.IsNullOrWhiteSpace(text)) {
                using SKPathBuilder skgp1 = new SKPathBuilder();
                return skgp1.Detach();
            }

            using SKPath p = skfont.GetTextPath(text, SKPoint.Empty);

            using SKPathBuilder path = new SKPathBuilder();
            // Get an iterator for the text path.
            using var iter = p.CreateRawIterator();

            // The raw iterator writes up to four points per verb, with pts[0] holding the segment
            // start, so the end point is pts[1], pts[2] or pts[3] depending on the verb.
            SKPoint[] pts = new SKPoint[4];
            // Iterate over each verb in the text path.
            while (true) {
                SKPathVerb verb = iter.Next(pts);
                switch (verb) {
                    case SKPathVerb.Move:
                        path.MoveTo(pts[0]);
                        break;
                    case SKPathVerb.Line:
                        path.LineTo(pts[1]);
                        break;
                    case SKPathVerb.Quad:
                        if (rightSideUp) {
                            path.LineTo(pts[2]);
                        } else {
                            path.QuadTo(pts[1], pts[2]);
                        }
                        break;
                    case SKPathVerb.Conic:
                        if (rightSideUp) {
                            throw new NotSupportedException();
                        } else {
                            path.ConicTo(pts[1], pts[2], iter.ConicWeight());
                        }
                        break;
                    case SKPathVerb.Cubic:
                        if (rightSideUp) {
                            path.LineTo(pts[3]);
                        } else {
                            path.CubicTo(pts[1], pts[2], pts[3]);
                        }
                        break;
                    case SKPathVerb.Done:
                        return path.Detach();    // Reached the end of the shape.
                }
            }
        }

        /// <summary>
        /// Looks the exact name up among the executing assembly's embedded resources. The caller
        /// owns the returned stream, and a missing name raises a plain Exception.
        /// </summary>
        public static Stream GetFontStream(string resourceName) {
            var resStreamm = Assembly.GetExecutingAssembly()
                .GetManifestResourceStream(resourceName);

            if (resStreamm != null) {
                return resStreamm;
            }

            throw new Exception("Cannot find resource " + resourceName);
        }
    }
}
