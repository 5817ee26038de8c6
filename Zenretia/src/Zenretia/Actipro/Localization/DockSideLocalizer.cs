/*
 * Loads a per-language JSON resource of Docking strings and adds each non-blank value whose key is
 * an SRName name to SR. It then walks the visual tree of every open window and resets the tooltips
 * of the auto-hide and dock buttons inside each ToolWindowContainer. Buttons are recognised when
 * their Name or current string tooltip contains one of a few English phrases, ignoring case.
 * Finally it asks WPF to requery commands. Because it reads Application.Current.Windows, Translate
 * has to run on the UI thread.
 */
using ActiproSoftware.Products.Docking;
using ActiproSoftware.Windows.Controls.Docking;
using System.Text.Json;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Media;

namespace Zenretia.Actipro.Localization;

public static class DockSideLocalizer
{
    #region Fields

    private const string RESOURCE_KEY_PREFIX = "DockSide";

    #endregion

    #region Methods

    private static void RetranslateDockSites()
    {
        // With no WPF Application there are no windows to walk, so only SR is updated.
        if (Application.Current == null)
        {
            return;
        }

        foreach (Window window in Application.Current.Windows)
        {
            foreach (var dockSite in window.GetVisualDescendants<DockSite>())
            {
                RetranslateDockSite(dockSite);
            }
        }
    }

    private static void RetranslateDockSite(DockSite dockSite)
    {
        // Read once per dock site, after Translate has added the new strings, and shared with
        // every container in it.
        string pinButtonText = SR.GetString(SRName.DockSite_AutoHide_PinButtonText);
        string unpinButtonText = SR.GetString(SRName.DockSite_AutoHide_UnpinButtonText);

        foreach (var tabControl in dockSite.GetVisualDescendants<ToolWindowContainer>())
        {
            RetranslateToolWindowContainer(tabControl, pinButtonText, unpinButtonText);
        }
    }

    private static void RetranslateToolWindowContainer(ToolWindowContainer tabControl, string pinButtonText, string unpinButtonText)
    {
        ArgumentNullException.ThrowIfNull(tabControl);

        foreach (var buttonBase in tabControl.GetVisualDescendants<ButtonBase>())
        {
            // A Primary match gets the unpin text and skips the Secondary test. If the unpin text
            // is blank, the button still falls through to the Secondary test.
            if (IsToolWindowContainerButton(buttonBase, ButtonKind.Primary))
            {
                if (!string.IsNullOrWhiteSpace(unpinButtonText))
                {
                    System.Windows.Controls.ToolTipService.SetToolTip(buttonBase, unpinButtonText);
                    continue;
                }
            }

            if (IsToolWindowContainerButton(buttonBase, ButtonKind.Secondary))
            {
                if (!string.IsNullOrWhiteSpace(pinButtonText))
                {
                    System.Windows.Controls.ToolTipService.SetToolTip(buttonBase, pinButtonText);
                }
            }
        }
    }

    private static bool IsToolWindowContainerButton(ButtonBase buttonBase, ButtonKind buttonPurpose)
    {
        // Any kind other than the two listed gets an empty array, so the method returns false.
        string[] compares = (buttonPurpose == ButtonKind.Primary
            ? ["Auto-hide dockable contents", "Auto-Hide"]
            : (buttonPurpose == ButtonKind.Secondary
                ? ["Dock dockable contents", "Dock"]
                : []));

        if (!string.IsNullOrWhiteSpace(buttonBase.Name))
        {
            if (StringContainsAny(buttonBase.Name, compares))
            {
                return true;
            }
        }

        // Only a plain string tooltip is compared. Once a tooltip has been replaced by translated
        // text, a later call matches that button only by Name or if the new text still contains a
        // listed phrase.
        var toolTip = System.Windows.Controls.ToolTipService.GetToolTip(buttonBase) as string;
        if (!string.IsNullOrWhiteSpace(toolTip))
        {
            if (StringContainsAny(toolTip, compares))
            {
                return true;
            }
        }

        return false;
    }

    private static bool StringContainsAny(string value, params string[] values)
    {
        foreach (var subValue in values)
        {
            // This is an ordinal, case-insensitive substring test, so the tooltip "Auto-hide"
            // matches "Auto-Hide".
            if (value.IndexOf(subValue, StringComparison.OrdinalIgnoreCase) >= 0)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Searches depth-first and yields lazily. A match's own children are still searched, so nested
    /// matches are also returned.
    /// </summary>
    private static IEnumerable<T> GetVisualDescendants<T>(this DependencyObject source) where T : DependencyObject
    {
        int childCount = VisualTreeHelper.GetChildrenCount(source);
        for (int i = 0; i < childCount; i++)
        {
            DependencyObject child = VisualTreeHelper.GetChild(source, i);
            if (child is T match)
            {
                yield return match;
            }

            foreach (var descendant in child.GetVisualDescendants<T>())
            {
                yield return descendant;
            }
        }
    }

    #endregion


    #region Public methods

    public static void Translate(string ietfLanguageTag)
    {
        var uiCulture = System.Globalization.CultureInfo.CurrentUICulture;

        var resourceAssembly = typeof(ResourceMapLoader).Assembly;
        // For example, the tag "de-DE" gives "DockSide-de-DE.json".
        var resourceName = $"{RESOURCE_KEY_PREFIX}-{ietfLanguageTag}.json";
        var values = resourceAssembly.LoadJsonResource(resourceName);
        if (values == null)
        {
            // With no resource, the existing strings and tooltips are left unchanged.
            return;
        }

        var resourceKeys = Enum.GetNames<SRName>();
        for (int i = 0; i < resourceKeys.Length; i++)
        {
            var resourceKey = resourceKeys[i];
            // Only JSON keys that name an SRName member are used. A blank value keeps the current
            // string.
            if (values.TryGetValue(resourceKey, out var value))
            {
                if (!string.IsNullOrWhiteSpace(value))
                {
                    SR.AddString(resourceKey, value);
                }
            }
        }

        RetranslateDockSites();
        // Makes command-bound UI re-evaluate CanExecute after the strings have changed.
        System.Windows.Input.CommandManager.InvalidateRequerySuggested();
    }

    #endregion


    internal enum ButtonKind
    {
        Primary = 0,
        Secondary = 1,
    }
}
