/*
 * Lists placement kinds; None is zero, the default for unset values.
 */
namespace Zenretia.Nesting {
    public enum NestPlaceType {
        None,
        Inside,
        Outside,
        End
    }
}
