namespace Zenretia.CAD.Models;

/// <summary>
/// One broken invariant: which rule, how grave, on which object, and a readable account of it.
/// </summary>
public sealed record InvariantViolation(InvariantRule Rule, InvariantSeverity Severity, CObject Object, string Message)
{
    public override string ToString() => $"{Severity} {Rule}: {Message}";
}
