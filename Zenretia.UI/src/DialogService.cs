using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Zenretia.Interface;
using Zenretia.Numerics;
using Zenretia.UI.Properties;
using Zenretia.UI.Views;

namespace Zenretia.UI;

/// <summary>
/// Provides services for a collection of <see cref="Window"/>.
/// </summary>
public class DialogService : IDialogService
{
    private readonly Dictionary<IContext, DialogWindow> _viewMap = [];
    private readonly HashSet<IContext> _activatedContents = [], _openedContents = [];

    /// <inheritdoc/>
    public bool? ShowDialog(IContext content) => ShowDialog(content, null, default, ResizeMode.NoResize, null, null);
    /// <inheritdoc/>
    public bool? ShowDialog(IContext content, Vector2d? location) => ShowDialog(content, null, location, ResizeMode.NoResize, null, null);
    /// <inheritdoc/>
    public bool? ShowDialog(IContext content, string? title) => ShowDialog(content, title, default, ResizeMode.NoResize, null, null);
    /// <inheritdoc/>
    public bool? ShowDialog(IContext content, string? title, Vector2d? location) => ShowDialog(content, title, location, ResizeMode.NoResize, null, null);
    /// <inheritdoc/>
    public bool? ShowDialog(IContext content, string? title, ResizeMode resizeMode) => ShowDialog(content, title, default, resizeMode, null, null);
    /// <inheritdoc/>
    public bool? ShowDialog(IContext content, string? title, Vector2d? location, ResizeMode resizeMode) => ShowDialog(content, title, location, resizeMode, null, null);
    /// <inheritdoc/>
    public bool? ShowDialog(IContext content, string? title, ResizeMode resizeMode, Size? size, Size? minSize) => ShowDialog(content, title, null, resizeMode, size, minSize);
    /// <inheritdoc/>
    public bool? ShowDialog(IContext content, string? title, ResizeMode resizeMode, Size? size, Size? minSize, bool isWindowStyle = false) => ShowDialog(content, title, null, resizeMode, size, minSize, isWindowStyle);
    /// <inheritdoc/>
    public bool? ShowDialog(IContext content, string? title, Vector2d? location, ResizeMode resizeMode, Size? size, Size? minSize) => ShowDialog(content, title, location, resizeMode, size, minSize, false);

    /// <inheritdoc/>
    public bool? ShowDialog(IContext content, string? title, Vector2d? location, ResizeMode resizeMode, Size? size, Size? minSize = default, bool isWindowStyle = false)
    {
        if (_viewMap.TryGetValue(content, out var dialogWindow))
            throw new NotSupportedException($"A DialogWindow for {content} already exists. Use Show() instead, or clean up first before showing another dialog dwindow.");
        var window = new DialogWindow { DataContext = content, Content = content };

        var ownerWindow = System.Windows.Application.Current.Windows.OfType<Window>().FirstOrDefault(x => x.IsActive, System.Windows.Application.Current.MainWindow);
        window.Owner = ownerWindow;

        _viewMap[content] = window;

        if (title is not null)
            window.Title = title;
        if (location.HasValue)
        {
            window.WindowStartupLocation = WindowStartupLocation.Manual;
            window.Left = location.Value.X;
            window.Top = location.Value.Y;
        }
        else
        {
            window.WindowStartupLocation = WindowStartupLocation.CenterOwner;
        }

        window.ResizeMode = resizeMode;

        if (resizeMode == ResizeMode.CanResize || resizeMode == ResizeMode.CanResizeWithGrip)
        {
            window.SizeToContent = SizeToContent.Manual;
            
            if (minSize.HasValue)
            {
                window.MinWidth = minSize.Value.Width;
                window.MinHeight = minSize.Value.Height;
            }
            else
            {
                window.MinWidth = 150;
                window.MinHeight = 150;
            }

            if (size.HasValue)
            {
                window.Width = size.Value.Width;
                window.Height = size.Value.Height;
            }
            else
            {
                window.Width = window.MinWidth;
                window.Height = window.MinHeight;
            }
        }

        if (isWindowStyle)
            window.Style = null;

        if (content is IWindowPlacement)
            window.RestoreWindowPlacement();
        
        if (content is ILoadedDialog loadedDialog)
            window.Loaded += (_, _) => loadedDialog.Loaded();
        if (content is IClosingDialog closingDialog)
            window.Closing += (_, e) => e.Cancel = !closingDialog.Closing();
        if (content is IClosedDialog closedDialog)
            window.Closed += (_, _) => closedDialog.Closed();
        if (content is IFirstActivated firstActivated)
            window.Activated += (s, e) => firstActivated.FirstActivated(s, e);

        window.Closing += OnClosing;
        window.Closed += OnClosed;

        Debug.WriteLine($"{content} shown as dialog: {title}", nameof(DialogService));
        _activatedContents.Add(content);

        return window.ShowDialog();
    }

    /// <inheritdoc/>
    public void Show(IContext content) => Show(content, null, default, ResizeMode.NoResize, null, null);
    /// <inheritdoc/>
    public void Show(IContext content, Vector2d? location) => Show(content, null, location, ResizeMode.NoResize, null, null);
    /// <inheritdoc/>
    public void Show(IContext content, string? title) => Show(content, title, default, ResizeMode.NoResize, null, null);
    /// <inheritdoc/>
    public void Show(IContext content, string? title, Vector2d? location) => Show(content, title, location, ResizeMode.NoResize, null, null);
    /// <inheritdoc/>
    public void Show(IContext content, string? title, ResizeMode resizeMode) => Show(content, title, default, resizeMode, null, null);
    /// <inheritdoc/>
    public void Show(IContext content, string? title, Vector2d? location, ResizeMode resizeMode) => Show(content, title, location, resizeMode, null, null);
    /// <inheritdoc/>
    public void Show(IContext content, string? title, ResizeMode resizeMode, Size? size, Size? minSize) => Show(content, title, null, resizeMode, size, minSize);

    /// <inheritdoc/>
    public void Show(IContext content, string? title, Vector2d? location, ResizeMode resizeMode, Size? size, Size? minSize = default)
    {
        if (_viewMap.TryGetValue(content, out var dialogWindow))
        {
            dialogWindow.Focus();
            return;
        }

        var window = new DialogWindow { DataContext = content, Content = content };

        var ownerWindow = System.Windows.Application.Current.Windows.OfType<Window>().SingleOrDefault(x => x.IsActive, System.Windows.Application.Current.MainWindow);
        window.Owner = ownerWindow;

        _viewMap[content] = window;

        if (title is not null)
            window.Title = title;
        if (location.HasValue)
        {
            window.WindowStartupLocation = WindowStartupLocation.Manual;
            window.Left = location.Value.X;
            window.Top = location.Value.Y;
        }
        else
        {
            window.WindowStartupLocation = WindowStartupLocation.CenterOwner;
        }

        window.ResizeMode = resizeMode;

        if (resizeMode == ResizeMode.CanResize || resizeMode == ResizeMode.CanResizeWithGrip)
        {
            if (size.HasValue)
            {
                window.Width = size.Value.Width;
                window.Height = size.Value.Height;
                window.SizeToContent = SizeToContent.Manual;
            }
            if (minSize.HasValue)
            {
                window.MinWidth = minSize.Value.Width;
                window.MinHeight = minSize.Value.Height;
            }
            else
            {
                window.MinWidth = 150;
                window.MinHeight = 150;
            }
            if (resizeMode == ResizeMode.CanResize)
                window.Style = null;
        }

        if (content is IWindowPlacement)
            window.RestoreWindowPlacement();
        
        if (content is ILoadedDialog loadedDialog)
            window.Loaded += (_, _) => loadedDialog.Loaded();
        if (content is IClosingDialog closingDialog)
            window.Closing += (_, e) => e.Cancel = !closingDialog.Closing();
        if (content is IClosedDialog closedDialog)
            window.Closed += (_, _) => closedDialog.Closed();
        if (content is IFirstActivated firstActivated)
            window.Activated += (s, e) => firstActivated.FirstActivated(s, e);

        window.Closed += OnClosed;

        Debug.WriteLine($"{content} shown as window: {title}", nameof(DialogService));
        _openedContents.Add(content);
        
        window.Show();
    }

    /// <inheritdoc/>
    public Size? GetSize(IContext content) => !_viewMap.TryGetValue(content, out var window) ? null : new(window.Width, window.Height);
    /// <inheritdoc/>
    public Vector2d? GetLocation(IContext content) => !_viewMap.TryGetValue(content, out var window) ? null : new(window.Left, window.Top);
    /// <inheritdoc/>
    public WindowState GetState(IContext content) => !_viewMap.TryGetValue(content, out var window) ? WindowState.Normal : window.WindowState;
    /// <inheritdoc/>
    public bool? GetResult(IContext content) => !_viewMap.TryGetValue(content, out var window) ? null : window.DialogResult;
    /// <inheritdoc/>
    public bool IsVisible(IContext content) => _viewMap.TryGetValue(content, out var window) && window.IsVisible;
    /// <inheritdoc/>
    public bool IsModal(IContext content) => _activatedContents.Contains(content);

    /// <inheritdoc/>
    public void SetSize(IContext context, Size size)
    {
        if (!_viewMap.TryGetValue(context, out var window))
            return;
        window.Width = size.Width;
        window.Height = size.Height;
    }

    /// <inheritdoc/>
    public void SetLocation(IContext content, Vector2d location)
    {
        if (!_viewMap.TryGetValue(content, out var window))
            return;

        if (location.X < 0 || location.Y < 0)
            window.WindowStartupLocation = WindowStartupLocation.CenterOwner;
        else
        {
            window.WindowStartupLocation = WindowStartupLocation.Manual;
            window.Left = location.X;
            window.Top = location.Y;
        }
    }

    /// <inheritdoc/>
    public void SetState(IContext content, WindowState state)
    {
        if (!_viewMap.TryGetValue(content, out var window))
            return;

        window.WindowState = state;
    }

    /// <inheritdoc/>
    public void SetTitle(IContext content, string? title)
    {
        if (!_viewMap.TryGetValue(content, out var window))
            return;

        window.Title = title;
    }

    /// <summary>
    /// Sets a dialog's result.
    /// </summary>
    /// <remarks>
    /// Does nothing unless visible and modal.
    /// </remarks>
    public void SetResult(IContext content, bool? result)
    {
        if (!_viewMap.TryGetValue(content, out var window))
            return;
        if (!window.IsVisible)
            return;
        if (!IsModal(content))
            return;

        window.DialogResult = result;
    }

    /// <inheritdoc/>
    public void FocusDefaultButton(IContext content)
    {
        if (!_viewMap.TryGetValue(content, out var window))
            return;

        var button = window.FindDefaultButton();
        if (button is null)
            return;

        button.Focus();
    }

    /// <inheritdoc/>
    public void Clear()
    {
        foreach (var window in _viewMap.Values)
            if (window.IsVisible)
                window.Close();
        _viewMap.Clear();
    }

    /// <inheritdoc/>
    public void Close(IContext content)
    {
        if (!_viewMap.TryGetValue(content, out var window))
            return;

        if (window.IsVisible)
            window.Close();
    }

    private void OnClosing(object? sender, CancelEventArgs e)
    {
        if (sender is not Window window)
            return;
        if (window.DataContext is not IContext content)
            return;
        if (!_viewMap.TryGetValue(content, out var dialogWindow))
            return;
        if (!IsModal(content))
            return;

        var result = dialogWindow.DialogResult;
        if (result is null)
            dialogWindow.DialogResult = false;
    }

    private void OnClosed(object? sender, EventArgs e)
    {
        if (sender is not Window window)
            return;
        if (window.DataContext is not IContext content)
            return;
        if (!_viewMap.TryGetValue(content, out var dialogWindow))
            return;

        _viewMap.Remove(content);

        if (IsModal(content))
            _activatedContents.Remove(content);
        else
        {
            System.Windows.Application.Current.MainWindow?.Focus();
            _openedContents.Remove(content);
        }
    }
}
