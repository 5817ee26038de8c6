/*
 * Validates a bound value as a number against optional Min and Max bounds, an optional non-zero
 * rule and a null policy. It raises Error with the offending number when the zero rule or a range
 * check fails. Validate first unwraps a BindingExpression into the value its binding path points
 * at.
 */
using ReactiveUI.Primitives;
using Microsoft.Xaml.Behaviors;
using ReactiveUI;
using System.Windows.Data;
using System.Windows.Controls;
using System.Globalization;
using System.Reflection;

namespace System.Windows.Input;

public class MinMaxValidationRule : ValidationRule
{
	public delegate void MinMaxErrorHandler(double value);

	public MinMaxValidationRule()
	{
		// The step decides whether Validate receives the raw input or a BindingExpression.
		ValidationStep = (ValidationStep)EmbeddedResourceTables.GetIntTableValue(11);
	}

	public event MinMaxErrorHandler Error;

	public double? Min
	{
		get;
		set;
	}

	public double? Max
	{
		get;
		set;
	}

	public bool IsNonZero
	{
		get;
		set;
	}

	public bool AllowNull
	{
		get;
		set;
	}

	public override ValidationResult Validate(object value, CultureInfo cultureInfo)
	{
		value = GetRealBindingExpression(value);

		if(value == null)
		{
			// Null also covers a binding path that could not be fully resolved.
			return AllowNull ? ValidationResult.ValidResult : new ValidationResult(false, "");
		}

		double doubleValue;
		if(value is double)
		{
			doubleValue = (double)value;
		}
		else if(!Double.TryParse(value?.ToString(), out doubleValue))
		{
			return new ValidationResult(false, "");
		}

		if(doubleValue == 0 && IsNonZero)
		{
			Error?.Invoke(doubleValue);
			return new ValidationResult(false, "");
		}

		if(Max == null && Min == null)
			return ValidationResult.ValidResult;

		if(Max != null && doubleValue <= Max && Min == null)
			return ValidationResult.ValidResult;

		if(Min != null && doubleValue >= Min && Max == null)
			return ValidationResult.ValidResult;

		// Both bounds are set here; for example, with Min 1 and Max 10, the value 12 fails and
		// reaches Error.
		if(doubleValue >= Min && doubleValue <= Max)
			return ValidationResult.ValidResult;


		Error?.Invoke(doubleValue);

		return new ValidationResult(false, "");
	}

	object GetRealBindingExpression(object d)
	{
		if(d is BindingExpression be)
		{
			// A dotted path such as "A.B" is walked one property at a time from DataItem. A
			// missing property or a null step ends the walk with null.
			var paths = be.ParentBinding.Path.Path.Split('.');
			object node = be.DataItem;

			for(int i = 0; i < paths.Length; i++)
			{
				string pathPart = paths[i];
				var info = node.GetType().GetProperty(pathPart);
				node = info == null ? null : info.GetValue(node, null);
				if(node == null)
					return node;
			}
			return node;
		}

		return d;
	}
}
