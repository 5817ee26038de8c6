namespace Zenretia.CAD.Histories
{
    public static class Memento
    {
        /// <summary>
        /// Accessor to no operation memento.
        /// </summary>
        public static IMemento Nothing => _nothing;

        private static readonly IMemento _nothing = new SelfMemento();

        /// <summary>
        /// A memento is an undo token (no operation).
        /// </summary>
        internal class SelfMemento : IMemento
        {
            public IMemento Execute()
            {
                // Doing nothing is undone by doing nothing, so this step is its own inverse.
                return this;
            }
        }
    }
}
