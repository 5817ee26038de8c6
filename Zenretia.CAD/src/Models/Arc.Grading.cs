/*
 * Marks the handle as a grading point and, while it stays marked, shifts the center by the grading
 * rule at the given size index.
 */
namespace Zenretia.CAD.Models;

public partial class Arc
{
    public override CEntity InitializeGradingPositions()
    {
        Handle.IsGrading = true;

        return this;
    }

    public override void UpdateGrading(int sizeID)
    {
        if (!Handle.IsGrading)
            return;

        // A size index past the last rule leaves the arc unchanged.
        if (Handle.GRules.Count <= sizeID)
            return;

        Center = Center + Handle.GRules[sizeID].Y;
    }

    public override void UpdateGRules(CPosition position, int sampleIndex = -1)
    {
    }
}
