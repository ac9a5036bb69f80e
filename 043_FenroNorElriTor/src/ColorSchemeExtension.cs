/*
 * Extension methods that map a ColorScheme to a skin name, a dark flag, a name and the colors of
 * UI elements, and map a skin name back to a scheme. Each color method is a switch with per-scheme
 * cases and a default. None and any unlisted member take the default branch, which mostly repeats
 * the Dark palette. A few methods ignore the scheme and return one fixed color. GetSkinName and
 * GetColorSchemeFromSkinName share the skin-name constants, so both directions use the same
 * strings.
 */
using System.Drawing;

namespace FenroNor.ElriTor
{
  public static class ColorSchemeExtension
  {
    public const string  DevExpressDarkStyle = "DevExpress Dark Style";
    public const string DevExpressStyle = "DevExpress Style";
    public const string DarkSkin2020 = "DarkSkin2020";

    /// <summary>
    /// True for Dark, Dark2020 and DevExpressDark; every other member, including None, counts as
    /// light.
    /// </summary>
    public static bool IsDark(this ColorScheme colorScheme)
    {
      switch (colorScheme)
      {
        case ColorScheme.Dark:
        case ColorScheme.Dark2020:
        case ColorScheme.DevExpressDark:
          return true;
        default:
          return false;
      }
    }

    /// <summary>
    /// Returns the member's identifier text for None, Dark, Light and Dark2020. Any other member,
    /// such as DevExpressDark, gives an empty string rather than a name.
    /// </summary>
    public static string Name(this ColorScheme colorScheme)
    {
      switch (colorScheme)
      {
        case ColorScheme.None:
          return nameof(ColorScheme.None);
        case ColorScheme.Dark:
          return nameof(ColorScheme.Dark);
        case ColorScheme.Light:
          return nameof(ColorScheme.Light);
        case ColorScheme.Dark2020:
          return nameof(ColorScheme.Dark2020);
        default:
          return string.Empty;
      }
    }

    /// <summary>
    /// None and any unlisted member fall back to the light skin name, so passing the result to
    /// GetColorSchemeFromSkinName gives Light, not None.
    /// </summary>
    public static string GetSkinName(this ColorScheme scheme)
    {
      switch (scheme)
      {
        case ColorScheme.Dark:
          return DevExpressDarkStyle;
        case ColorScheme.Light:
          return DevExpressStyle;
        case ColorScheme.Dark2020:
          return DarkSkin2020;
        case ColorScheme.None:
        default:
          return DevExpressStyle;
      }
    }

    /// <summary>
    /// Matching is an exact, case-sensitive switch on the string, and an unknown name or null maps
    /// to Light. For example, "DarkSkin2020" gives Dark2020, while "darkskin2020" gives Light.
    /// </summary>
    public static ColorScheme GetColorSchemeFromSkinName(this string skinName)
    {
      switch (skinName)
      {
        case DevExpressDarkStyle:
          return ColorScheme.Dark;
        case DevExpressStyle:
          return ColorScheme.Light;
        case DarkSkin2020:
          return ColorScheme.Dark2020;
        default:
          return ColorScheme.Light;
      }
    }

    /// <summary>
    /// Dark2020 gets its own background, while None and unlisted members share the Dark gray of 92
    /// on each channel.
    /// </summary>
    public static Color BackColor(this ColorScheme colorScheme)
    {
      switch (colorScheme)
      {
        case ColorScheme.Dark:
          return Color.FromArgb(92, 92, 92);
        case ColorScheme.Light:
          return Color.FromArgb(240, 240, 240);
        case ColorScheme.Dark2020:
          return Color.FromArgb(59, 68, 83);
        case ColorScheme.None:
        default:
          return Color.FromArgb(92, 92, 92);
      }
    }

    /// <summary>
    /// Unlike most methods here, the default (None) does not match Dark: it returns 92 on each
    /// channel, the Dark background value, rather than 130.
    /// </summary>
    public static Color TreeFocusedRowBackColor(this ColorScheme colorScheme)
    {
      switch (colorScheme)
      {
        case ColorScheme.Dark:
          return Color.FromArgb(130, 130, 130);
        case ColorScheme.Light:
          return Color.FromArgb(200, 220, 255);
        case ColorScheme.Dark2020:
          return Color.FromArgb(120, 124, 146);
        case ColorScheme.None:
        default:
          return Color.FromArgb(92, 92, 92);
      }
    }

    /// <summary>
    /// Follows the pattern of TreeFocusedRowBackColor: Dark and Dark2020 differ slightly, and None
    /// falls back to the 92 gray.
    /// </summary>
    public static Color TreeSelectedRowBackColor(this ColorScheme colorScheme)
    {
      switch (colorScheme)
      {
        case ColorScheme.Dark:
          return Color.FromArgb(85, 85, 85);
        case ColorScheme.Light:
          return Color.FromArgb(226, 234, 253);
        case ColorScheme.Dark2020:
          return Color.FromArgb(85, 88, 106);
        case ColorScheme.None:
        default:
          return Color.FromArgb(92, 92, 92);
      }
    }

    /// <summary>
    /// Only Light gets black text; all other schemes use white.
    /// </summary>
    public static Color ForeColor(this ColorScheme colorScheme)
    {
      switch (colorScheme)
      {
        case ColorScheme.Dark:
          return Color.White;
        case ColorScheme.Light:
          return Color.Black;
        case ColorScheme.Dark2020:
          return Color.White;
        case ColorScheme.None:
        default:
          return Color.White;
      }
    }

    /// <summary>
    /// Light uses a gray of 120 for group headers; every other scheme uses white.
    /// </summary>
    public static Color GroupForeColor(this ColorScheme colorScheme)
    {
      switch (colorScheme)
      {
        case ColorScheme.Dark:
          return Color.White;
        case ColorScheme.Light:
          return Color.FromArgb(120, 120, 120);
        case ColorScheme.Dark2020:
          return Color.White;
        case ColorScheme.None:
        default:
          return Color.White;
      }
    }

    /// <summary>
    /// Dark, Dark2020 and None share 74 on each channel; only Light differs, with 222.
    /// </summary>
    public static Color GroupBackColor(this ColorScheme colorScheme)
    {
      switch (colorScheme)
      {
        case ColorScheme.Dark:
          return Color.FromArgb(74, 74, 74);
        case ColorScheme.Light:
          return Color.FromArgb(222, 222, 222);
        case ColorScheme.Dark2020:
          return Color.FromArgb(74, 74, 74);
        case ColorScheme.None:
        default:
          return Color.FromArgb(74, 74, 74);
      }
    }

    /// <summary>
    /// Read-only text uses Gray on Light and LightGray on every other scheme.
    /// </summary>
    public static Color ReadOnlyForeColor(this ColorScheme colorScheme)
    {
      switch (colorScheme)
      {
        case ColorScheme.Dark:
          return Color.LightGray;
        case ColorScheme.Light:
          return Color.Gray;
        case ColorScheme.Dark2020:
          return Color.LightGray;
        case ColorScheme.None:
        default:
          return Color.LightGray;
      }
    }

    /// <summary>
    /// Borders sit at 82 on each channel for every scheme but Light, which uses 230.
    /// </summary>
    public static Color BorderColor(this ColorScheme colorScheme)
    {
      switch (colorScheme)
      {
        case ColorScheme.Dark:
          return Color.FromArgb(82, 82, 82);
        case ColorScheme.Light:
          return Color.FromArgb(230, 230, 230);
        case ColorScheme.Dark2020:
          return Color.FromArgb(82, 82, 82);
        case ColorScheme.None:
        default:
          return Color.FromArgb(82, 82, 82);
      }
    }

    /// <summary>
    /// Light draws splitters gray; the others draw them black.
    /// </summary>
    public static Color SplitterColor(this ColorScheme colorScheme)
    {
      switch (colorScheme)
      {
        case ColorScheme.Dark:
          return Color.Black;
        case ColorScheme.Light:
          return Color.Gray;
        case ColorScheme.Dark2020:
          return Color.Black;
        case ColorScheme.None:
        default:
          return Color.Black;
      }
    }

    /// <summary>
    /// DefaultLineColor, TextColor and SeparatorColor return the same values per scheme: 245 on
    /// each channel, except black for Light.
    /// </summary>
    public static Color DefaultLineColor(this ColorScheme colorScheme)
    {
      switch (colorScheme)
      {
        case ColorScheme.Dark:
          return Color.FromArgb(245, 245, 245);
        case ColorScheme.Light:
          return Color.Black;
        case ColorScheme.Dark2020:
          return Color.FromArgb(245, 245, 245);
        case ColorScheme.None:
        default:
          return Color.FromArgb(245, 245, 245);
      }
    }

    /// <summary>
    /// Split containers use 50 on each channel, except on Light, which uses 200.
    /// </summary>
    public static Color SplitContainerBackColor(this ColorScheme colorScheme)
    {
      switch (colorScheme)
      {
        case ColorScheme.Dark:
          return Color.FromArgb(50, 50, 50);
        case ColorScheme.Light:
          return Color.FromArgb(200, 200, 200);
        case ColorScheme.Dark2020:
          return Color.FromArgb(50, 50, 50);
        case ColorScheme.None:
        default:
          return Color.FromArgb(50, 50, 50);
      }
    }

    public static Color TextColor(this ColorScheme colorScheme)
    {
      switch (colorScheme)
      {
        case ColorScheme.Dark:
          return Color.FromArgb(245, 245, 245); // .WhiteSmoke;
        case ColorScheme.Light:
          return Color.Black;
        case ColorScheme.Dark2020:
          return Color.FromArgb(245, 245, 245); // .WhiteSmoke;
        case ColorScheme.None:
        default:
          return Color.FromArgb(245, 245, 245); ;
      }
    }

    public static Color SeparatorColor(this ColorScheme colorScheme)
    {
      switch (colorScheme)
      {
        case ColorScheme.Dark:
          return Color.FromArgb(245, 245, 245); // .WhiteSmoke;
        case ColorScheme.Light:
          return Color.Black;
        case ColorScheme.Dark2020:
          return Color.FromArgb(245, 245, 245); // .WhiteSmoke;
        case ColorScheme.None:
        default:
          return Color.FromArgb(245, 245, 245); ;
      }
    }

    /// <summary>
    /// The hover color is DarkGray except on Light, where it is LightGray.
    /// </summary>
    public static Color MouseHoverColor(this ColorScheme colorScheme)
    {
      switch (colorScheme)
      {
        case ColorScheme.Dark:
          return Color.DarkGray;
        case ColorScheme.Light:
          return Color.LightGray;
        case ColorScheme.Dark2020:
          return Color.DarkGray;
        case ColorScheme.None:
        default:
          return Color.DarkGray;
      }
    }

    /// <summary>
    /// Hidden items use 230 on each channel for every scheme but Light, which uses 90.
    /// </summary>
    public static Color HiddenColor(this ColorScheme colorScheme)
    {
      switch (colorScheme)
      {
        case ColorScheme.Dark:
          return Color.FromArgb(230, 230, 230);
        case ColorScheme.Light:
          return Color.FromArgb(90, 90, 90);
        case ColorScheme.Dark2020:
          return Color.FromArgb(230, 230, 230);
        case ColorScheme.None:
        default:
          return Color.FromArgb(230, 230, 230);
      }
    }

    /// <summary>
    /// Every case returns LightBlue; the switch keeps the shape of the other methods but does not
    /// vary by scheme.
    /// </summary>
    public static Color SelectedColor(this ColorScheme colorScheme)
    {
      switch (colorScheme)
      {
        case ColorScheme.Dark:
          return Color.LightBlue;
        case ColorScheme.Light:
          return Color.LightBlue;
        case ColorScheme.Dark2020:
          return Color.LightBlue;
        case ColorScheme.None:
        default:
          return Color.LightBlue;
      }
    }

    /// <summary>
    /// Every case returns the same color: red 128, green 128, blue 255.
    /// </summary>
    public static Color MouseHoverSelectedColor(this ColorScheme colorScheme)
    {
      switch (colorScheme)
      {
        case ColorScheme.Dark:
          return Color.FromArgb(128, 128, 255);
        case ColorScheme.Light:
          return Color.FromArgb(128, 128, 255);
        case ColorScheme.Dark2020:
          return Color.FromArgb(128, 128, 255);
        case ColorScheme.None:
        default:
          return Color.FromArgb(128, 128, 255);
      }
    }

    /// <summary>
    /// Ignores the scheme and returns one selection background for all schemes.
    /// </summary>
    public static Color SelectionBackColor(this ColorScheme colorScheme)
    {
      return Color.FromArgb(0, 120, 222);
    }

    /// <summary>
    /// Ignores the scheme; white selection text pairs with the fixed SelectionBackColor.
    /// </summary>
    public static Color SelectionForeColor(this ColorScheme colorScheme)
    {
      return Color.White;
    }

    /// <summary>
    /// Ignores the scheme and returns a single gray of 175 on each channel.
    /// </summary>
    public static Color ToolbarBackColor(this ColorScheme colorScheme)
    {
      return Color.FromArgb(175, 175, 175);
    }

    /// <summary>
    /// The four-argument FromArgb sets alpha to 255 explicitly, so the Dark value is as opaque as
    /// the three-argument ones. Here None follows Light rather than Dark, unlike the other methods.
    /// </summary>
    public static Color ToolbarCheckedButtonBackColor(this ColorScheme colorScheme)
    {
      switch (colorScheme)
      {
        case ColorScheme.Dark:
          return Color.FromArgb(255, 130, 149, 201);
        case ColorScheme.Light:
          return Color.FromArgb(192, 220, 243);
        case ColorScheme.Dark2020:
          return Color.FromArgb(255, 130, 149, 201);
        case ColorScheme.None:
        default:
          return Color.FromArgb(192, 220, 243);
      }
    }

  }
}
