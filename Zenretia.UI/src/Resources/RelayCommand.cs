using System;
using System.Windows.Input;

namespace Zenretia.UI.Resources
{
	/// <summary>
	/// A basic command that runs an Action
	/// </summary>
	public class RelayCommand : ICommand
	{

		/// <summary>
		/// create the command
		/// </summary>
		public RelayCommand(Action<object> action, Predicate<object> predicate=null)
		{
			_action = action;
			_canExecute = predicate;
		}

		public bool CanExecute(object parameter)
		{
			return _canExecute == null || _canExecute(parameter);
		}	//	function

		public event EventHandler CanExecuteChanged
		{
			add => CommandManager.RequerySuggested += value;
			remove => CommandManager.RequerySuggested -= value;
		}   //  event

		public void Execute(object parameter)
		{
			_action(parameter);
		}	//	function

		readonly Predicate<object> _canExecute = null;
		readonly Action<object> _action;


	}	//	class
}
