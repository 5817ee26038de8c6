/*
 * Flattens a mixed list of drawing entities into a new list made mostly of path entities, keeping
 * input order. Circles, arcs and conics are replaced by their ConvertPath results, and symbols
 * contribute their child entities unconverted. Non-blank text becomes glyph outlines through
 * FontHelper.Text2Path, and any other entity type is dropped.
 */
using SkiaSharp;
using Zenretia.CAD.Models;
using Zenretia.Geometrics;
using Zenretia.CAD.Models.Utils;

namespace Zenretia.CAD.Models.Utils {
    public static class EntityConverter {
        public static List<CEntity> ToCPathes(List<CEntity> entities) {
            SKPath p = null;
            List<CEntity> r = [];
            foreach (CEntity i in entities) {
                switch (i) {
                    case CPath path:
                        // Only paths of type Path have notches split out: each notch becomes its
                        // own polyline from its flattened points. DeleteNotch then strips them
                        // from the original path, which is changed in place and still added after
                        // those polylines.
                        if (path.PathType == CPathType.Path) {
                            foreach (CNotch k in path.Notches()) {
                                CPath newPath = CPath.CreatePolyline(k.GetFlattenPoints());
                                r.Add(newPath);
                            }
                            path.DeleteNotch();
                        }
                        r.Add(path);
                        break;
                    case CCircle circle:
                        r.Add(circle.ConvertPath());
                        break;
                    case Arc arc:
                        r.Add(arc.ConvertPath());
                        break;
                    case CConic pconic:
                        r.Add(pconic.ConvertPath());
                        break;
                    case CSymbol symbol:
                        List<CEntity> cs = symbol.Entities.ToList();
                        r.AddRange(cs);
                        break;
                    case CText text:
                        if (!string.IsNullOrWhiteSpace(text.Text)) {
                            p = FontHelper.Text2Path(text.Text, text.Bound, (int)text.Height, text.Angle);
                            r.AddRange(p.ToCPathes());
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
