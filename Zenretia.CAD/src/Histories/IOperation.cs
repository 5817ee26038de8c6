/*
 * Execute performs the operation and returns an IMemento for it.
 */
namespace Zenretia.CAD.Histories;

public interface IOperation
{
    #region Public Methods

    IMemento Execute();

    #endregion Public Methods
}
