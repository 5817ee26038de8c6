/*
 * Ten skip causes valued 0 to 9 in order, so an unset field reads as NoSamplePiece.
 */
namespace Zenretia.CAD.Models;

/// <summary>
/// 多尺码合并时某个尺码被跳过的原因。
/// </summary>
public enum SizeMergeSkipReason
{
    NoSamplePiece,
    UnknownSize,
    DuplicateSamplePiece,
    PieceCountMismatch,
    EntityCountMismatch,
    EntityOrderMismatch,
    GradingCountMismatch,
    BoundaryMismatch,
    SampleSizeMissing,
    TranslationLimit,
}
