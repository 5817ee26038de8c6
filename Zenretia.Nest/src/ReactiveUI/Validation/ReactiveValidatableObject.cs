/*
 * Exposes an IObjectValidator's results through INotifyDataErrorInfo on a ReactiveObject.
 * Assigning Validator disposes the previous validator and revalidates the new one. Error queries
 * read that validator's messages, and OnPropertyMessagesChanged raises ErrorsChanged for one
 * property.
 */
using System;
using System.Collections;
using System.ComponentModel;
using ReactiveUI;
using ReactiveValidation;

namespace ReactiveUI.Validation;

public abstract class ReactiveValidatableObject : ReactiveObject, IValidatableObject, INotifyPropertyChanged, INotifyDataErrorInfo
{
	public IObjectValidator? Validator
	{
		get
		{
			return validator;
		}
		set
		{
			// The outgoing validator is disposed before the new one is stored; assigning null only
			// clears it.
			IObjectValidator? objectValidator = validator;
			if (objectValidator != null)
			{
				objectValidator.Dispose();
			}
			validator = value;
			IObjectValidator? objectValidator2 = validator;
			if (objectValidator2 != null)
			{
				// Revalidating at once makes HasErrors and GetErrors reflect the new validator
				// without waiting for a property change.
				objectValidator2.Revalidate();
			}
		}
	}

	private IObjectValidator? validator;

	public virtual void OnPropertyMessagesChanged(string propertyName)
	{
		EventHandler<DataErrorsChangedEventArgs>? shouldNotify = ErrorsChanged;
		shouldNotify?.Invoke(this, new DataErrorsChangedEventArgs(propertyName));
	}

	bool INotifyDataErrorInfo.HasErrors
	{
		get
		{
			// Reports errors when the validator is invalid or holds any messages; with no
			// validator the result is false.
			if (Validator != null && !Validator.IsValid)
			{
				return true;
			}
			return Validator?.HasAnyMessages ?? false;
		}
	}

	IEnumerable INotifyDataErrorInfo.GetErrors(string? propertyName)
	{
		if (Validator == null)
		{
			return Array.Empty<ValidationMessage>();
		}
		// A null, empty or whitespace name returns messages for the whole object.
		if (!string.IsNullOrWhiteSpace(propertyName))
		{
			return Validator.GetMessages(propertyName);
		}
		return Validator.GetMessages();
	}

	public event EventHandler<DataErrorsChangedEventArgs>? ErrorsChanged;
}
