using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using ActiproSoftware.Products.Shared;
using ActiproSoftware.Windows.Controls;

namespace Zenretia.Actipro.Localization
{
    public static partial class SharedLocalizer
    {
        const string ResourceBaseName = "Shared";

        public static void Translate(string ietfLanguageTag)
        {
            var assembly = typeof(SharedLocalizer).Assembly;
            var resourceName = $"{assembly.GetName().Name}.Localization.{ResourceBaseName}.{ietfLanguageTag}.properties";
            var dictionary = ReadResource(assembly, resourceName);
            if (dictionary is null)
            {
                return;
            }
            var enumValues = Enum.GetNames<SRName>();
            foreach (var name in enumValues)
            {
                if (dictionary.TryGetValue(name, out var value))
                {
                    if (string.IsNullOrEmpty(value))
                    {
                        continue;
                    }
                    SR.SetCustomString(name, value);
                }
            }
            foreach (var window in Application.Current.Windows)
            {
                foreach (var prompt in GetVisualDescendants<UserPromptControl>((DependencyObject)window))
                {
                    LocalizeButtons(prompt);
                }
            }
        }

        static void LocalizeButtons(DependencyObject dependencyObject)
        {
            if (dependencyObject is FrameworkElement frameworkElement)
            {
                frameworkElement.ApplyTemplate();
            }
            var okString = SR.GetString(SRName.Button_OK);
            var cancelString = SR.GetString(SRName.Button_Cancel);
            var yesString = SR.GetString(SRName.Button_Yes);
            var noString = SR.GetString(SRName.Button_No);
            foreach (var button in GetVisualDescendants<ButtonBase>(dependencyObject))
            {
                LocalizeButton(button, okString, cancelString, yesString, noString);
            }
            if (dependencyObject is UIElement uiElement)
            {
                uiElement.InvalidateMeasure();
                uiElement.InvalidateArrange();
                uiElement.InvalidateVisual();
            }
        }

        static void LocalizeButton(ButtonBase button, string okString, string cancelString, string yesString, string noString)
        {
            button.ApplyTemplate();
            if (TryGetButtonType(button, out var type))
            {
                var localizedString = type switch
                {
                    TextSlot.Title => okString,
                    TextSlot.Description => cancelString,
                    TextSlot.Tooltip => yesString,
                    TextSlot.Label => noString,
                    _ => string.Empty,
                };
                if (!string.IsNullOrEmpty(localizedString))
                {
                    button.Content = localizedString;
                    AutomationProperties.SetName(button, localizedString);
                }
            }
        }

        static bool TryGetButtonType(ButtonBase button, out TextSlot type)
        {
            if (button.Command == System.Windows.Input.ApplicationCommands.Close)
            {
                type = TextSlot.Description;
                return true;
            }
            if (button.Command == System.Windows.Input.ApplicationCommands.Save)
            {
                type = TextSlot.Title;
                return true;
            }
            if (button.Command == System.Windows.Input.ApplicationCommands.Delete)
            {
                type = TextSlot.Label;
                return true;
            }
            if (button.Command == System.Windows.Input.ApplicationCommands.Replace)
            {
                type = TextSlot.Tooltip;
                return true;
            }
            if (IsCommandBindingButton(button, TextSlot.Title))
            {
                type = TextSlot.Title;
                return true;
            }
            if (IsCommandBindingButton(button, TextSlot.Description))
            {
                type = TextSlot.Description;
                return true;
            }
            if (IsCommandBindingButton(button, TextSlot.Tooltip))
            {
                type = TextSlot.Tooltip;
                return true;
            }
            if (IsCommandBindingButton(button, TextSlot.Label))
            {
                type = TextSlot.Label;
                return true;
            }
            type = TextSlot.Title;
            return false;
        }

        static bool IsCommandBindingButton(FrameworkElement frameworkElement, TextSlot buttonType)
        {
            string[] keywords;
            switch (buttonType)
            {
                case TextSlot.Title:
                    keywords = ["Apply", "Add"];
                    break;
                case TextSlot.Description:
                    keywords = ["Discard", "Cancel", "Close"];
                    break;
                case TextSlot.Tooltip:
                    keywords = ["Save", "Accept"];
                    break;
                case TextSlot.Label:
                    keywords = ["Remove", "Delete"];
                    break;
                default:
                    keywords = [];
                    break;
            }
            if (frameworkElement is ButtonBase { Command: RoutedCommand command } && command.Name.ContainsAny(keywords))
            {
                return true;
            }
            var name = frameworkElement.Name;
            if (name is not null && name.ContainsAny(keywords))
            {
                return true;
            }
            var automationName = AutomationProperties.GetName(frameworkElement);
            if (automationName is not null && automationName.ContainsAny(keywords))
            {
                return true;
            }
            var automationHelpText = AutomationProperties.GetHelpText(frameworkElement);
            if (automationHelpText is not null && automationHelpText.ContainsAny(keywords))
            {
                return true;
            }
            return false;
        }

        static bool ContainsAny(this string source, params string[] values)
        {
            foreach (var value in values)
            {
                if (source.IndexOf(value, StringComparison.OrdinalIgnoreCase) >= 0)
                {
                    return true;
                }
            }
            return false;
        }

        static IEnumerable<T> GetVisualDescendants<T>(DependencyObject dependencyObject) where T : DependencyObject
        {
            Debug.Assert(dependencyObject is not null);
            var count = VisualTreeHelper.GetChildrenCount(dependencyObject);
            for (var i = 0; i < count; i++)
            {
                var child = VisualTreeHelper.GetChild(dependencyObject, i);
                if (child is null)
                {
                    yield break;
                }
                if (child is T typedChild)
                {
                    yield return typedChild;
                }
                foreach (var nestedChild in GetVisualDescendants<T>(child))
                {
                    yield return nestedChild;
                }
            }
        }

        internal enum TextSlot
        {
            Title,
            Description,
            Tooltip,
            Label,
        }
    }
}
