namespace Zenretia.UI;

using System;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Data;

/// <summary>
/// A slightly intelligent NumericUpDown Control That displays a unit that can be included in the control
/// </summary>
public class UnitTextBox : TextBox, ICommandSource
{
    public static readonly DependencyProperty ValueProperty = DependencyProperty.Register("Value", typeof(double?), typeof(UnitTextBox), new PropertyMetadata(null, ValuePropertyChanged));
    public static readonly DependencyProperty UnitTextProperty = DependencyProperty.Register("UnitText", typeof(string), typeof(UnitTextBox), new PropertyMetadata(""));
    public static readonly DependencyProperty UnitMinWidthProperty = DependencyProperty.Register("UnitMinWidth", typeof(double), typeof(UnitTextBox), new PropertyMetadata(0.0));
    public static readonly DependencyProperty IsPositiveOnlyProperty = DependencyProperty.Register("IsPositiveOnly", typeof(bool), typeof(UnitTextBox), new PropertyMetadata(false));
    public static readonly DependencyProperty MinValueProperty = DependencyProperty.Register("MinValue", typeof(double?), typeof(UnitTextBox), new PropertyMetadata(null, MinPropertyChanged));
    public static readonly DependencyProperty MaxValueProperty = DependencyProperty.Register("MaxValue", typeof(double?), typeof(UnitTextBox), new PropertyMetadata(null, MinPropertyChanged));
    public static readonly DependencyProperty DecimalPlacesProperty = DependencyProperty.Register("DecimalPlaces", typeof(int), typeof(UnitTextBox), new PropertyMetadata(0));
    public static readonly DependencyProperty AutoMaxUpdateProperty = DependencyProperty.Register("AutoMaxUpdate", typeof(bool), typeof(UnitTextBox), new PropertyMetadata(true));
    public static readonly DependencyProperty AutoMinUpdateProperty = DependencyProperty.Register("AutoMinUpdate", typeof(bool), typeof(UnitTextBox), new PropertyMetadata(false));
    public static readonly DependencyProperty IsNonZeroProperty = DependencyProperty.Register("IsNonZero", typeof(bool), typeof(UnitTextBox), new PropertyMetadata(false));
    public static readonly DependencyProperty AllowEmptyProperty = DependencyProperty.Register("AllowEmpty", typeof(bool), typeof(UnitTextBox), new PropertyMetadata(false, MinPropertyChanged));
    public static readonly DependencyProperty ClearOnNullProperty = DependencyProperty.Register("ClearOnNull", typeof(bool), typeof(UnitTextBox), new PropertyMetadata(false));
    public static readonly DependencyProperty UnitVisibilityProperty = DependencyProperty.Register("UnitVisibility", typeof(Visibility), typeof(UnitTextBox), new PropertyMetadata(Visibility.Visible));

    // Using a DependencyProperty as the backing store for Command.  This enables animation, styling, binding, etc...
    public static readonly DependencyProperty CommandProperty = DependencyProperty.Register("Command", typeof(ICommand), typeof(UnitTextBox), new PropertyMetadata(null, OnCommandChanged));

    // Using a DependencyProperty as the backing store for CommandParameter.  This enables animation, styling, binding, etc...
    public static readonly DependencyProperty CommandParameterProperty = DependencyProperty.Register("CommandParameter", typeof(object), typeof(UnitTextBox), new PropertyMetadata(null, OnCommandParameterChanged));

    // Using a DependencyProperty as the backing store for CommandTarget.  This enables animation, styling, binding, etc...
    public static readonly DependencyProperty CommandTargetProperty = DependencyProperty.Register("CommandTarget", typeof(IInputElement), typeof(UnitTextBox), new PropertyMetadata(null));

    public double? Value
    {
        get { return (double?)GetValue(ValueProperty); }
        set { SetValue(ValueProperty, value); }
    }

    public string UnitText
    {
        get { return (string)GetValue(UnitTextProperty); }
        set { SetValue(UnitTextProperty, value); }
    }

    public double UnitMinWidth
    {
        get { return (double)GetValue(UnitMinWidthProperty); }
        set { SetValue(UnitMinWidthProperty, value); }
    }

    public bool IsPositiveOnly
    {
        get { return (bool)GetValue(IsPositiveOnlyProperty); }
        set { SetValue(IsPositiveOnlyProperty, value); }
    }

    public double? MinValue
    {
        get { return (double?)GetValue(MinValueProperty); }
        set { SetValue(MinValueProperty, value); }
    }

    public double? MaxValue
    {
        get { return (double?)GetValue(MaxValueProperty); }
        set { SetValue(MaxValueProperty, value); }
    }

    public int DecimalPlaces
    {
        get { return (int)GetValue(DecimalPlacesProperty); }
        set { SetValue(DecimalPlacesProperty, value); }
    }

    public bool AutoMaxUpdate
    {
        get { return (bool)GetValue(AutoMaxUpdateProperty); }
        set { SetValue(AutoMaxUpdateProperty, value); }
    }

    public bool AutoMinUpdate
    {
        get { return (bool)GetValue(AutoMinUpdateProperty); }
        set { SetValue(AutoMinUpdateProperty, value); }
    }

    public bool IsNonZero
    {
        get { return (bool)GetValue(IsNonZeroProperty); }
        set { SetValue(IsNonZeroProperty, value); }
    }

    public bool AllowEmpty
    {
        get { return (bool)GetValue(AllowEmptyProperty); }
        set { SetValue(AllowEmptyProperty, value); }
    }

    public bool ClearOnNull
    {
        get { return (bool)GetValue(ClearOnNullProperty); }
        set { SetValue(ClearOnNullProperty, value); }
    }

    public Visibility UnitVisibility
    {
        get { return (Visibility)GetValue(UnitVisibilityProperty); }
        set { SetValue(UnitVisibilityProperty, value); }
    }

    public ICommand? Command
    {
        get { return (ICommand?)GetValue(CommandProperty); }
        set { SetValue(CommandProperty, value); }
    }

    public object? CommandParameter
    {
        get { return GetValue(CommandParameterProperty); }
        set { SetValue(CommandParameterProperty, value); }
    }

    public IInputElement? CommandTarget
    {
        get { return (IInputElement?)GetValue(CommandTargetProperty); }
        set { SetValue(CommandTargetProperty, value); }
    }

    public ICommand? EnterCommand {
        get => (ICommand?)GetValue(EnterCommandProperty);
        set => SetValue(EnterCommandProperty, value);
    }

    public static readonly DependencyProperty EnterCommandProperty =
        DependencyProperty.Register(nameof(EnterCommand), typeof(ICommand),
    typeof(UnitTextBox), new PropertyMetadata(null));

    public static readonly DependencyProperty CanEditProperty = DependencyProperty.Register("CanEdit", typeof(Func<bool>), typeof(UnitTextBox), new PropertyMetadata(null));

    public Func<bool>? CanEdit {
        get { return (Func<bool>?)GetValue(CanEditProperty); }
        set { SetValue(CanEditProperty, value); }
    }

    public static readonly DependencyProperty IsInErrorProperty = DependencyProperty.Register(nameof(IsInError), typeof(bool), typeof(UnitTextBox), new PropertyMetadata(false));

    public bool IsInError {
        get { return (bool)GetValue(IsInErrorProperty); }
        set { SetValue(IsInErrorProperty, value); }
    }

    private MinMaxValidationRule? minMax;
    private bool canExecute;

    private bool CanExecute
    {
        get { return canExecute; }
        set { canExecute = value; }
    }

    static UnitTextBox() {
        DefaultStyleKeyProperty.OverrideMetadata(typeof(UnitTextBox), new FrameworkPropertyMetadata(typeof(UnitTextBox)));
    }

    public UnitTextBox()
    {
        DataObject.AddPastingHandler(this, DataObject_Pasting);

        this.GotFocus += OnGotFocus;
        this.PreviewTextInput += OnPreviewTextInput;
        this.PreviewKeyDown += OnKeyDown;
        this.TextChanged += OnTextChanged;
        this.Unloaded += OnUnloaded;
    }
    protected override void OnInitialized(EventArgs e)
    {
        base.OnInitialized(e);

        // Establish MinMaxValidation and appeneded to the End of the ValidationRules Collection
        Binding? valueBinding = this.GetBindingExpression(ValueProperty)?.ParentBinding;

        if (valueBinding == null)
            return;

        Binding newBinding = BindingDeepCopy(valueBinding);

        minMax = new MinMaxValidationRule();
        minMax.Min = MinValue;
        minMax.Max = MaxValue;
        minMax.AllowNull = AllowEmpty;
        minMax.IsNonZero = IsNonZero;
        minMax.Error += OnMinMaxValidationFailed;
        newBinding.ValidationRules.Add(minMax);

        newBinding.NotifyOnValidationError = true;

        BindingOperations.ClearBinding(this, ValueProperty);
        SetBinding(ValueProperty, newBinding);
    }

    protected static Binding BindingDeepCopy(Binding oldBinding)
    {
        Binding newBinding = new Binding();

        if (oldBinding.Source != null)
            newBinding.Source = oldBinding.Source;

        if (oldBinding.ElementName != null)
            newBinding.ElementName = oldBinding.ElementName;

        if (oldBinding.RelativeSource != null)
            newBinding.RelativeSource = oldBinding.RelativeSource;

        newBinding.Path = oldBinding.Path;
        newBinding.AsyncState = oldBinding.AsyncState;
        newBinding.BindingGroupName = oldBinding.BindingGroupName;
        newBinding.BindsDirectlyToSource = oldBinding.BindsDirectlyToSource;
        newBinding.Converter = oldBinding.Converter;
        newBinding.ConverterCulture = oldBinding.ConverterCulture;
        newBinding.ConverterParameter = oldBinding.ConverterParameter;
        newBinding.FallbackValue = oldBinding.FallbackValue;
        newBinding.IsAsync = oldBinding.IsAsync;
        newBinding.Mode = oldBinding.Mode;
        newBinding.NotifyOnSourceUpdated = oldBinding.NotifyOnSourceUpdated;
        newBinding.NotifyOnTargetUpdated = oldBinding.NotifyOnTargetUpdated;
        newBinding.NotifyOnValidationError = oldBinding.NotifyOnValidationError;
        newBinding.StringFormat = oldBinding.StringFormat;
        newBinding.TargetNullValue = oldBinding.TargetNullValue;
        newBinding.UpdateSourceExceptionFilter = oldBinding.UpdateSourceExceptionFilter;
        newBinding.UpdateSourceTrigger = oldBinding.UpdateSourceTrigger;
        newBinding.ValidatesOnDataErrors = oldBinding.ValidatesOnDataErrors;
        newBinding.ValidatesOnExceptions = oldBinding.ValidatesOnExceptions;
        newBinding.ValidatesOnNotifyDataErrors = oldBinding.ValidatesOnNotifyDataErrors;
        newBinding.XPath = oldBinding.XPath;

        foreach (ValidationRule rule in oldBinding.ValidationRules)
        {
            newBinding.ValidationRules.Add(rule);
        }

        newBinding.Delay = oldBinding.Delay;

        return newBinding;
    }

    #region Property Changed
    private static void ValuePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        UnitTextBox _this = (UnitTextBox)d;

        if (_this.CanExecute)
        {
            _this.CanExecute = false;
            return;
        }

        if (e.NewValue is not double value)
        {
            if (_this.ClearOnNull)
            {
                if (_this.AllowEmpty == false && _this.Text.Length > 0)
                    _this.Text = "";
            }

            return;
        }

        var text = _this.GetString(value);
        if (_this.Text == text)
            return;
        _this.Text = text;
    }
    private static void MinPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        var _this = d as UnitTextBox;
        if(_this?.minMax == null)
            return;

        // Update the minmax as properties in here
        if (e.Property.Name == "MaxValue")
            _this.minMax.Max = e.NewValue as double?;

        if (e.Property.Name == "MinValue")
            _this.minMax.Min = e.NewValue as double?;

        if (e.Property.Name == "AllowEmpty")
            if (e.NewValue is bool nv)
                _this.minMax.AllowNull = nv;

        if (e.Property.Name == "IsNonZero")
            if (e.NewValue is bool nv)
                _this.minMax.IsNonZero = nv;
    }
    private static void OnCommandChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        UnitTextBox control = (UnitTextBox)d;

        if (e.OldValue is ICommand oldCommand)
        {
            oldCommand.CanExecuteChanged -= control.CommandCanExecuteChanged;
        }
        if (e.NewValue is ICommand newCommand)
        {
            newCommand.CanExecuteChanged += control.CommandCanExecuteChanged;
        }
        control.UpdateCanExecute();
    }
    private static void OnCommandParameterChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        ((UnitTextBox)d).UpdateCanExecute();
    }
    #endregion

    #region Text Handlers
    private void DataObject_Pasting(object sender, DataObjectPastingEventArgs e)
    {
        if (!e.DataObject.GetDataPresent(DataFormats.UnicodeText, true))
            return;

        string? data = e.DataObject.GetData(DataFormats.UnicodeText) as string;
        if (data == null)
        {
            e.Handled = true;
            e.CancelCommand();
            return;
        }

        if (!CheckString(GetNewText(data)))
        {
            e.Handled = true;
            e.CancelCommand();
        }

        CanExecute = !e.Handled;
    }
    private void OnKeyDown(object sender, KeyEventArgs e)
    {
        if (e.Key == Key.Return)
        {
            e.Handled = true;
        }

        CanExecute = !e.Handled;

        if (e.Key == Key.Return)
        {
            CanExecute = false;

            if (EnterCommand != null)
            {
                if (Value != null)
                {
                    if (EnterCommand.CanExecute(CommandParameter))
                        EnterCommand.Execute(CommandParameter);
                }
                e.Handled = true;
                return;
            }

            if (Value != null)
                ExcuteCommand();
        }
    }
    private void OnPreviewTextInput(object? sender, TextCompositionEventArgs e)
    {
        if (!CheckString(GetNewText(e.Text)))
        {
            e.Handled = true;
        }

        CanExecute = !e.Handled;
    }
    private void OnTextChanged(object? sender, TextChangedEventArgs e) {
        if (!CanExecute)
            return;

        double? newValue = GetDouble(Text);
        double? oldValue = Value;

        if (newValue == oldValue)
            return;

        if (Text.Contains('*'))
        {
            CanExecute = false;
        }

        Value = newValue;
        oldValue = Value; // In case the value gets modified in the update

        if(oldValue != null)
            ExcuteCommand();
    }
    private string GetNewText(string input)
    {
        if(string.IsNullOrEmpty(Text))
            return input;

        StringBuilder newText = new StringBuilder(Text);
        newText.Remove(SelectionStart, SelectionLength);
        return newText.Insert(SelectionStart, input).ToString();
    }
    #endregion

    #region Check Input
    protected virtual bool CheckString(string input) {
        if(CanEdit?.Invoke() == false) {
            return false;
        }

        double? oldValue = Value;

        var a = DecimalPlaces <= 0 ? "" : $"(\\.\\d{{0,{DecimalPlaces}}})?";
        const double min = 1.0;
        var b = oldValue >= min && IsPositiveOnly ? "" : "-?";

        return Regex.IsMatch(input, $"{b}\\d*{a}");
    }
    #endregion

    #region Accept Value
    protected internal virtual string GetString(double? value) {
        if(value == null)
            return Text;

        double x = Math.Round((double)value, DecimalPlaces);

        return ($"{x}");
    }
    protected virtual double? GetDouble(string input) {
        double result;
        if(double.TryParse(input, out result)) {
            return result;
        } else {
            return null;
        }
    }
    #endregion

    #region Get / Set Text (Singular Processes)
    private void UpdateText(string text)
    {
        string oldText = Text;

        this.Text = text;

        if(Text == oldText)
        {
            this.SelectionStart = oldText.Length;
            this.SelectionLength = Text.Length - oldText.Length;
            return;
        }

        this.SelectionStart = Text.Length;
    }

    private void OnGotFocus(object sender, RoutedEventArgs e)
    {
        SelectAll();
    }

    private void OnUnloaded(object sender, RoutedEventArgs e)
    {
        ICommand? command = Command;
        if (command == null)
            return;

        command.CanExecuteChanged -= CommandCanExecuteChanged;
    }
    #endregion

    #region Command Implementations
    private void CommandCanExecuteChanged(object? sender, EventArgs e)
    {
        UpdateCanExecute();
    }
    private void UpdateCanExecute()
    {
        IsEnabled = CanExecuteCommand();
    }
    private bool CanExecuteCommand()
    {
        if (Command == null)
        {
            return true;
        }

        if (Command is RoutedCommand command)
        {
            return command.CanExecute(CommandParameter, CommandTarget ?? this);
        }

        return Command.CanExecute(CommandParameter);
    }
    private void ExcuteCommand()
    {
        if ((Command == null) || !CanExecuteCommand())
        {
            return;
        }

        {
            if (Command is RoutedCommand command)
            {
                command.Execute(CommandParameter, CommandTarget ?? this);
            }
            else
            {
                Command.Execute(CommandParameter);
            }
        }
    }
    #endregion

    #region MinMax Handling
    private void OnMinMaxValidationFailed(double value)
    {
        if (value == 0.0 && AllowEmpty) {
            Value = null;
            return;
        }

        if (MinValue != null && value < MinValue)
        {
            if (AutoMinUpdate)
            {
                Value = MinValue;
                Text = GetString(MinValue);
                CanExecute = false;
                return;
            }

            Value = null;
            return;
        }

        if (MaxValue != null && value > MaxValue)
        {
            if (AutoMaxUpdate) {
                Value = MaxValue;
                Text = GetString(MaxValue);
                CanExecute = false;
                return;
            }

            Value = null;
        }
    }
    #endregion
}
