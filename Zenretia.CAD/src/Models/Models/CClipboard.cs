/*
 * Creates a clipboard design, reloaded from the source design's clone when one is given.
 */
using Zenretia.Geometrics;
using Zenretia.Numerics;

namespace Zenretia.CAD.Models.Models
{
    public class CClipboard : CDesign
    {
        public CClipboard(CDesign design = null)
        {
            // With a null design, nothing is loaded.
            if (design != null)
            {
                Reload(design.Clone());
            }
        }
    }
}
