/*
 * Execute returns an IMemento, which can itself be executed in turn.
 */
namespace Zenretia.CAD.Histories;

public interface IMemento
{
    #region Public Methods

    IMemento Execute();

    #endregion Public Methods
}
