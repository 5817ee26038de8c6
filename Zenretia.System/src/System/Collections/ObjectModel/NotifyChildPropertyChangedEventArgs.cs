/*
 * Immutable event data: the four primary-constructor arguments are stored once in readonly fields
 * and returned unchanged by getter-only properties.
 */
namespace System.Collections.ObjectModel
{
	/// <summary>
	/// No argument is checked, so null references and negative index values pass through as given.
	/// </summary>
	public class NotifyChildPropertyChangedEventArgs(object parent, int index, object obj, string propertyName) : EventArgs()
	{
		private readonly object _parent = parent;

		private readonly int _index = index;

		private readonly object _obj = obj;

		private readonly string _propertyName = propertyName;

		public object Parent
		{
			get
			{
				return _parent;
			}
		}

		public int Index
		{
			get
			{
				return _index;
			}
		}

		public object Obj
		{
			get
			{
				return _obj;
			}
		}

		public string PropertyName
		{
			get
			{
				return _propertyName;
			}
		}
	}
}
