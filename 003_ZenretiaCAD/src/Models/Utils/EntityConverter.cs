using SkiaSharp;
using Zenretia.CAD.Models;
using DxfEntityUtils = Zenretia.Dxf.Util.EntityUtils;
using Zenretia.Geometrics;
using SkiaEmulator = Zenretia.Compat.Compat_SkiaSharp.SkiaEmulator;
using Zenretia.CAD.Models.Utils;

namespace Zenretia.CAD.Models.Utils {
    public static class EntityConverter {
        public static List<CEntity> ToCPathes(List<CEntity> entities) {
            SKPath p = null;
            List<CEntity> r = [];
            foreach (CEntity i in entities) {
                switch (i) {
                    case CPath path:
                        if (path.PathType == CPath.ShapeType.P) {
                            foreach (CNotch k in path.Notches) {
                                CPath newPath = DxfEntityUtils.NotchToPath(k);
                                r.Add(newPath);
                            }
                            path.Notches = [];
                        }
                        r.Add(path);
                        break;
                    case CCircle circle:
                        r.Add(DxfEntityUtils.EntToPath(circle));
                        break;
                    case Arc arc:
                        r.Add(DxfEntityUtils.EntToPath(arc));
                        break;
                    case CConic pconic:
                        r.Add(DxfEntityUtils.EntToPath(pconic));
                        break;
                    case CSymbol symbol:
                        List<CEntity> cs = symbol.Entities.ToList();
                        r.AddRange(cs);
                        break;
                    case CText text:
                        if (!string.IsNullOrWhiteSpace(text.Text)) {
                            p = FontHelper.Text2Path(text.Text, text.Bound, (int)text.Height, text.Angle);
                            r.Add(ForAcad2.ToPath(p));
                        }
                        break;
                    default:
                        break;
                }
            }

            return r;
        }
    }
}
