/*
 * Holds a numeric constant shared across the nesting code.
 */
namespace Zenretia.Nesting {
    public static class NestConst {

        public const double SequenceSideFactor = 0.4;
    }
}
