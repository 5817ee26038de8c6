/*
 * Loads the Ribbon-{tag}.json resource from the assembly that holds ResourceMapLoader and adds
 * each non-blank value whose key names a Ribbon SRName member to SR. If the resource is missing,
 * it returns without changes. Unlike the docking localizer, it does not touch controls that are
 * already shown.
 */
using ActiproSoftware.Products.Ribbon;
using System.Text.Json;

namespace Zenretia.Actipro.Localization;

public static class RibbonLocalizer
{
    #region Fields

    private const string RESOURCE_KEY_PREFIX = "Ribbon";

    #endregion


    #region Public methods

    public static void Translate(string ietfLanguageTag)
    {
        var uiCulture = System.Globalization.CultureInfo.CurrentUICulture;

        var resourceAssembly = typeof(ResourceMapLoader).Assembly;
        var resourceName = $"{RESOURCE_KEY_PREFIX}-{ietfLanguageTag}.json";
        var values = resourceAssembly.LoadJsonResource(resourceName);
        if (values == null)
        {
            return;
        }

        var resourceKeys = Enum.GetNames<SRName>();
        for (int i = 0; i < resourceKeys.Length; i++)
        {
            var resourceKey = resourceKeys[i];
            // Extra JSON keys are ignored, and blank values keep the current string.
            if (values.TryGetValue(resourceKey, out var value))
            {
                if (!string.IsNullOrWhiteSpace(value))
                {
                    SR.AddString(resourceKey, value);
                }
            }
        }
    }

    #endregion

}
