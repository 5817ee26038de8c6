using Zenretia.Nest.Nesting;

namespace Zenretia.Nest.Messages;

/// <summary>
/// Message to notify that nesting result has been applied
/// </summary>
public class ApplyNestingResult(NestProfile profile)
{
    public NestProfile Profile { get; } = profile;
}
