using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace System.Windows;

public static class DependencyObjectExtensions
{
    /// <summary>
    /// Gets the <see cref="DependencyProperty"/> of the given type and name.
    /// </summary>
    public static DependencyProperty? GetDependencyProperty(Type type, string propertyName)
    {
        DependencyProperty? dp = null;

        if (type != null)
        {
            var field = type.GetField(propertyName + "Property", BindingFlags.Static | BindingFlags.Public);

            if (field != null)
            {
                dp = field.GetValue(null) as DependencyProperty;
            }
        }

        return dp;
    }

    /// <summary>
    /// Gets the <see cref="DependencyProperty"/> of the given instance and name.
    /// </summary>
    public static DependencyProperty? GetDependencyProperty(this DependencyObject o, string propertyName)
    {
        DependencyProperty? dp = null;

        if (o != null)
        {
            dp = GetDependencyProperty(o.GetType(), propertyName);
        }

        return dp;
    }

    /// <summary>
    /// Allows the setting of the value of a dependency property only if no value has been yet set.
    /// </summary>
    public static bool SetIfDefault<T>(this DependencyObject o, DependencyProperty property, T value)
    {
        if (property.PropertyType != typeof(T))
        {
            throw new ArgumentException(nameof(T));
        }

        var source = DependencyPropertyHelper.GetValueSource(o, property);

        if (source.BaseValueSource == BaseValueSource.Default)
        {
            o.SetValue(property, value);

            return true;
        }

        return false;
    }

    /// <summary>
    /// Finds a child of a given item on the visual tree.
    /// </summary>
    /// <param name="parent">A direct parent of the queried item.</param>
    /// <param name="childName">x:Name or Name of child. </param>
    /// <returns>The first child item that matches the submitted type parameter. 
    /// If not matching item can be found, a null child is being returned.</returns>
    public static T? FindChild<T>(this DependencyObject parent, string? childName = null)
       where T : DependencyObject
    {
        if (parent == null)
        {
            return null;
        }

        T? dependencyObject = null;

        var childrenCount = VisualTreeHelper.GetChildrenCount(parent);

        for (var count = 0; count < childrenCount; count++)
        {
            var child = VisualTreeHelper.GetChild(parent, count);

            if (!(child is T))
            {
                if ((dependencyObject = FindChild<T>(child, childName)) != null)
                {
                    break;
                }

                continue;
            }

            if (childName != null)
            {
                if (child is FrameworkElement fe && fe.Name == childName)
                {
                    dependencyObject = (T)child;

                    break;
                }

                continue;
            }

            dependencyObject = (T)child;

            break;
        }

        return dependencyObject;
    }

    public static IEnumerable<T> FindChildren<T>(this DependencyObject parent)
       where T : DependencyObject
    {
        if (parent == null)
        {
            yield break;
        }

        var childrenCount = VisualTreeHelper.GetChildrenCount(parent);

        for (var i = 0; i < childrenCount; i++)
        {
            var child = VisualTreeHelper.GetChild(parent, i);

            if (child == null)
                continue;

            if (child is T)
                yield return (T)child;

            foreach (var descendent in FindChildren<T>(child))
            {
                yield return descendent;
            }
        }
    }

    public static Button? FindDefaultButton(this Window window)
    {
        return window
            .FindChildren<Button>()
            .FirstOrDefault(d => d.IsDefault);
    }
}
