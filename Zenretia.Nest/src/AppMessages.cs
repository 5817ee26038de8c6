namespace Zenretia.Nest
{
    /// <summary>The messages of the program's own faults.</summary>
    internal static class AppMessages
    {
        public const string NestingBusyStateMismatch = "A nesting run is already going on.";
        public const string NestingBusyExitMismatch = "No nesting run is going on.";
    }
}
