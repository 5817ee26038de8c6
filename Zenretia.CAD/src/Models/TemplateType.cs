/*
 * Template kinds valued 0 to 4; WomenTop is the default.
 */
namespace Zenretia.CAD.Models;

public enum TemplateType
{
    WomenTop,
    Torso,
    Sleeve,
    Skirt,
    Slacks
}
