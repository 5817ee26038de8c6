/*
 * Defines CGrainType as an enum with three values: None, Start, End.
 */
using Zenretia.CAD.IO;
using Topten.RichTextKit.Editor;
using Zenretia.Geometrics;

namespace Zenretia.CAD.Models;

public enum CGrainType
{ 
    /// <summary>
    /// None is zero, so it is the default.
    /// </summary>
    None,
    Start,
    End,
}
