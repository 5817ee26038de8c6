namespace Zenretia.Nest
{
    internal static class ExceptionExtensions
    {
        /// <summary>The text that the error box shows for an exception.</summary>
        public static string GetLocalizedString(this Exception ex) => ex.Message;
    }
}
