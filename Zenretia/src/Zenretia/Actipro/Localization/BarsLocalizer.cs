using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Threading;
using ActiproSoftware.Products.Bars;
using ActiproSoftware.Windows.Controls.Bars;

namespace Zenretia.Actipro.Localization;

public static partial class BarsLocalizer {
    private const string Prefix = "Bars";

    public static void Translate(string ietfLanguageTag) {
        Assembly assembly = typeof(BarsLocalizer).Assembly;
        string resourceName = $"Zenretia.Actipro.Resources.Locale.{ietfLanguageTag}.yml";
        IDictionary<string, string>? dictionary = YamlLoader.LoadFromEmbeddedYaml(assembly, resourceName);
        if (dictionary == null) {
            return;
        }
        foreach (string name in Enum.GetNames<SRName>()) {
            if (dictionary.TryGetValue(name, out string? value) && !String.IsNullOrWhiteSpace(value)) {
                ResourceOverrides.Add(name, value);
            }
        }
        Application? app = Application.Current;
        if (app != null) {
            app.Dispatcher.BeginInvoke(DispatcherPriority.Loaded, new Action(TranslateOpenWindows));
        }
    }

    private static void ApplyToVisualTree(DependencyObject root) {
        string tooltipSuffix = ResourceOverrides.GetString(SRName.ToolTipTextSuffix);
        string tourTitleSuffix = ResourceOverrides.GetString(SRName.TourEndPointTitleChevronSuffix);
        string tourContentSuffix = ResourceOverrides.GetString(SRName.TourEndPointContentChevronSuffix);
        string qatSuffix = ResourceOverrides.GetString(SRName.QuickAccessToolBarToolTipSuffix);
        if (root is FrameworkElement rootElement) {
            rootElement.ApplyTemplate();
        }
        foreach (var ribbon in FindVisualDescendantsOrSelf<Ribbon>(root)) {
            TranslateRibbon(ribbon, tourTitleSuffix, tourContentSuffix);
        }
        foreach (var qat in FindVisualDescendantsOrSelf<RibbonQuickAccessToolBar>(root)) {
            TranslateQuickAccessToolBar(qat, qatSuffix);
        }
        foreach (var ele in FindVisualDescendantsOrSelf<FrameworkElement>(root)) {
            TranslateElement(ele, tooltipSuffix, tourTitleSuffix, tourContentSuffix);
        }
    }

    private static void TranslateRibbon(Ribbon ribbon, string tourTitleSuffix, string tourContentSuffix) {
        ribbon.ApplyTemplate();
        if (!String.IsNullOrEmpty(tourTitleSuffix)) {
            ribbon.ApplicationButtonLabel = tourTitleSuffix;
        }
        if (!String.IsNullOrEmpty(tourContentSuffix)) {
            ribbon.CollapseButtonToolTip = tourContentSuffix;
        }
        if (ribbon.IsMinimized) {
            ribbon.IsMinimized = false;
            ribbon.IsMinimized = true;
        }
        ribbon.InvalidateMeasure();
        ribbon.InvalidateArrange();
        ribbon.UpdateLayout();
    }

    private static void TranslateQuickAccessToolBar(RibbonQuickAccessToolBar qat, string qatSuffix) {
        qat.ApplyTemplate();
        if (!String.IsNullOrEmpty(qatSuffix)) {
            qat.CustomizeButtonToolTip = qatSuffix;
        }
        if (qat.IsCustomizeButtonVisible) {
            qat.IsCustomizeButtonVisible = false;
            qat.IsCustomizeButtonVisible = true;
        }
        qat.InvalidateMeasure();
        qat.InvalidateArrange();
        qat.UpdateLayout();
    }

    private static void TranslateElement(FrameworkElement element, string? keyTooltip, string? keyTourTitle, string? keyTourContent) {
        if (MatchesScope(element, LocalizationScope.None) && !String.IsNullOrEmpty(keyTooltip)) {
            element.ApplyTemplate();
            SetText(element, keyTooltip);
        }
        if (MatchesScope(element, LocalizationScope.Ribbon)) {
            element.ApplyTemplate();
            if (!String.IsNullOrEmpty(keyTourTitle)) {
                SetText(element, keyTourTitle);
                element.ToolTip = keyTourTitle;
            }
            if (element is ButtonBase btn && !String.IsNullOrEmpty(keyTourContent)) {
                AutomationProperties.SetName(btn, keyTourContent);
            }
        }
        if (MatchesScope(element, LocalizationScope.QuickAccessToolBar) && !String.IsNullOrEmpty(keyTourContent)) {
            element.ApplyTemplate();
            SetText(element, keyTourContent);
        }
    }

    private static void SetText(FrameworkElement element, string text) {
        switch (element) {
            case TextBlock textBlock:
                textBlock.Text = text;
                break;
            case HeaderedContentControl headeredContentControl:
                headeredContentControl.Header = text;
                break;
            case ContentControl contentControl:
                contentControl.Content = text;
                break;
        }
    }

    private static bool MatchesScope(FrameworkElement element, LocalizationScope scope) {
        string[] tokens;
        switch (scope) {
            case LocalizationScope.None:
                tokens = new string[] { "NoneToken1", "NoneToken2", "NoneToken3", "NoneToken4" };
                break;
            case LocalizationScope.Ribbon:
                tokens = new string[] { "RibbonToken1", "RibbonToken2", "RibbonToken3", "RibbonToken4" };
                break;
            case LocalizationScope.QuickAccessToolBar:
                tokens = new string[] { "QuickAccessToolBarToken1", "QuickAccessToolBarToken2", "QuickAccessToolBarToken3" };
                break;
            default:
                tokens = Array.Empty<string>();
                break;
        }
        if (!String.IsNullOrEmpty(element.Name) && ContainsAny(element.Name, tokens)) {
            return true;
        }
        string uid = element.Uid;
        if (!String.IsNullOrEmpty(uid) && ContainsAny(uid, tokens)) {
            return true;
        }
        string automationId = AutomationProperties.GetAutomationId(element);
        if (!String.IsNullOrEmpty(automationId) && ContainsAny(automationId, tokens)) {
            return true;
        }
        string typeName = element.GetType().Name;
        if (!String.IsNullOrEmpty(typeName) && ContainsAny(typeName, tokens)) {
            return true;
        }
        return false;
    }

    private static bool ContainsAny(string text, params string[] tokens) {
        foreach (string token in tokens) {
            if (text.IndexOf(token, StringComparison.Ordinal) >= 0) {
                return true;
            }
        }
        return false;
    }

    private static IEnumerable<T> FindVisualDescendantsOrSelf<T>(DependencyObject obj) where T : DependencyObject {
        if (obj is T self) {
            yield return self;
        }
        int count = VisualTreeHelper.GetChildrenCount(obj);
        for (int i = 0; i < count; i++) {
            foreach (T desc in FindVisualDescendantsOrSelf<T>(VisualTreeHelper.GetChild(obj, i))) {
                yield return desc;
            }
        }
    }

    internal enum LocalizationScope {
        None = 0,
        Ribbon = 1,
        QuickAccessToolBar = 2,
    }
}
