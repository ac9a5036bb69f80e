/*
 * Converts PropertyType values to a fixed name, to localized display text, and back from a name.
 * FromName first tries a few exact-case strings. It then upper-cases the input and compares it
 * with "NONE", "AUTOCAD", "DRAWING" and "PROPERTY", so the output of Name round-trips: "Autocad"
 * becomes "AUTOCAD" and maps back to Autocad. Blank input gives None, and unmatched text throws.
 * Name also throws for unknown values, while LocalizedName returns an empty string for them.
 */
using System;

namespace FenroNor.ElriTor.Enums
{
  public static class PropertyTypeExtension
  {
    private const string UnknownPropertyErrorFormat = "Unknown property type {0}";

    private const string PropertyType_None = "None";
    private const string PropertyType_Autocad = "Autocad";
    private const string PropertyType_Drawing = "Drawing";
    private const string PropertyType_Property = "Property";
    private const string PropertyType_None_Check = "NONE";

    public static string Name(this PropertyType property)
    {
      switch (property)
      {
        case PropertyType.None:
          return PropertyType_None;
        case PropertyType.Autocad:
          return PropertyType_Autocad;
        case PropertyType.Drawing:
          return PropertyType_Drawing;
        case PropertyType.Property:
          return PropertyType_Property;
        default:
          throw new Exception(string.Format(UnknownPropertyErrorFormat, property));
      }
    }

    public static PropertyType FromName(string name)
    {
      var ct = PropertyType.None;

      // Null, empty or whitespace-only input returns None without throwing.
      if (!string.IsNullOrWhiteSpace(name))
      {
        switch (name)
        {
          case PropertyType_None_Check:
            ct = PropertyType.None;
            break;

          case "PnId":
            ct = PropertyType.Autocad;
            break;

          case "Piping":
            ct = PropertyType.Drawing;
            break;


          case "Ortho":
            ct = PropertyType.Property;
            break;

          default:
            switch (name.ToUpper())
            {
              case PropertyType_None_Check:
                ct = PropertyType.None;
                break;

              case "AUTOCAD":
                ct = PropertyType.Autocad;
                break;

              case "DRAWING":
                ct = PropertyType.Drawing;
                break;


              case "PROPERTY":
                ct = PropertyType.Property;
                break;

              default:
                throw new Exception(string.Format(UnknownPropertyErrorFormat, name));
            }
            break;
        }

      }
      return ct;
    }

    /// <summary>
    /// The texts come from the resource class, so they follow that class's current culture. None
    /// gives an empty string.
    /// </summary>
    public static string LocalizedName(this PropertyType property)
    {
      switch (property)
      {
        case PropertyType.None:
          return string.Empty;
        case PropertyType.Autocad:
          return PlantToolResources.Resources.PlantToolsResources.PropertyType_Autocad;
        case PropertyType.Drawing:
          return PlantToolResources.Resources.PlantToolsResources.PropertyType_Drawing;

        case PropertyType.Property:
          return PlantToolResources.Resources.PlantToolsResources.PropertyType_Property;

        default:
          return string.Empty;
      }
    }
  }
}
