/*
 * Hands out UI fonts per language, choosing a Japanese-capable family for Japanese and Segoe UI
 * otherwise, and caches each Font by family, size and style so repeated requests return the same
 * instance.
 */
using System.Drawing;
using System.Globalization;
using Lordetec.Ft847.Settings;

namespace Lordetec.Ft847.App;

internal static class UiFonts
{
    private static readonly Dictionary<string, Font> Cache = new(StringComparer.Ordinal);

    public static Font Create(UiLanguage language, float size, FontStyle style = FontStyle.Regular)
    {
        var family = language == UiLanguage.Japanese ? JapaneseFamily() : "Segoe UI";
        // The key joins family, invariant-culture size and numeric style; for example, Segoe UI at
        // 9.5 in bold gives "Segoe UI|9.5|1".
        var key = family + "|" + size.ToString(CultureInfo.InvariantCulture) + "|" + ((int)style).ToString();
        if (Cache.TryGetValue(key, out var cached))
        {
            return cached;
        }

        Font font;
        try
        {
            font = new Font(family, size, style, GraphicsUnit.Point);
        }
        catch (ArgumentException)
        {
            // If the family cannot be created, the generic sans-serif family is used and cached
            // under the same key.
            font = new Font(FontFamily.GenericSansSerif, size, style, GraphicsUnit.Point);
        }
        Cache[key] = font;
        return font;
    }

    private static string JapaneseFamily()
    {
        // The first installed candidate in this order wins, and Segoe UI is returned if none is
        // found.
        string[] candidates = ["Yu Gothic UI", "Meiryo UI", "Meiryo", "Yu Gothic", "MS Gothic", "Segoe UI"];
        foreach (var candidate in candidates)
        {
            if (Installed(candidate))
            {
                return candidate;
            }
        }
        return "Segoe UI";
    }

    private static bool Installed(string name)
    {
        try
        {
            foreach (var family in FontFamily.Families)
            {
                if (string.Equals(family.Name, name, StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }
            }
        }
        catch (ArgumentException)
        {
        }
        return false;
    }
}
