/*
 * Extension methods that turn the ExtraProperties enum into string keys and back, and answer
 * questions about each property: its localized display name, its value type, and whether it is a
 * drawing property, read-only or a default-value entry. Name and ExtraProperty are exact inverses
 * over the twenty-two keys defined here. Both throw for anything else, as do DisplayName and
 * DataType. The boolean helpers instead fall back to false for unknown input, or to true in
 * IsReadOnlyProperty.
 */
using System;
using FenroNor.PlantToolResources.Resources;

namespace FenroNor.PlantProjectConfig.Configs.CalculationConfig.Enums;

public static class ExtraPropertiesExtension
{
    #region CONSTANTS

    /// <summary>
    /// {0} receives the enum value or the unmatched string, so "Acad_Colour" gives "Unknown extra
    /// property Acad_Colour".
    /// </summary>
    private const string UnknownPropertyErrorFormat               = "Unknown extra property {0}";

    /// <summary>
    /// Keys of drawing properties carry the Acad_ prefix, except GraphicalStyleName. ExtraProperty
    /// parses these exact strings back, so changing one stops any text that holds the old key from
    /// matching.
    /// </summary>
    public const string ColorIndex_Key            = "Acad_ColorIndex";
    public const string Layer_Key                 = "Acad_Layer";
    public const string LineType_Key              = "Acad_LineType";
    public const string LineWeight_Key            = "Acad_LineWeight";
    public const string ScaleX_Key                = "Acad_ScaleX";
    public const string ScaleY_Key                = "Acad_ScaleY";
    public const string ScaleZ_Key                = "Acad_ScaleZ";
    public const string HyperlinkUrl_Key          = "Acad_HyperlinkUrl";
    public const string HyperlinkText_Key         = "Acad_HyperlinkText";
    public const string Transparency_Key          = "Acad_Transparency";
    public const string LineTypeScale_Key         = "Acad_LineTypeScale";
    public const string GraphicalStyleName_Key    = "GraphicalStyleName";

    /// <summary>
    /// Default-value keys all start with '#', and DisplayName returns them unchanged instead of a
    /// resource text.
    /// </summary>
    public const string ObjectColorIndexDefaultValue_Key    = "#ObjectColorIndex_DefaultValue";
    public const string ObjectLayerDefaultValue_Key         = "#ObjectLayer_DefaultValue";
    public const string ObjectLineTypeDefaultValue_Key      = "#ObjectLineType_DefaultValue";
    public const string ObjectLineWeightDefaultValue_Key    = "#ObjectLineWeight_DefaultValue";
    public const string ObjectScaleFactorDefaultValue_Key   = "#ObjectScaleFactor_DefaultValue";
    public const string ObjectLineTypeScaleDefaultValue_Key = "#ObjectLineTypeScale_DefaultValue";

    /// <summary>
    /// Layer state flags: IsAcadProperty accepts them, but IsReadOnlyProperty reports them
    /// read-only.
    /// </summary>
    public const string LayerIsVisible_Key        = "Acad_Layer_IsVisible";
    public const string LayerIsOff_Key            = "Acad_Layer_IsOff";
    public const string LayerIsFrozen_Key         = "Acad_Layer_IsFrozen";
    public const string LayerIsLocked_Key         = "Acad_Layer_IsLocked";

    #endregion

    #region PROPERTIES

    /// <summary>
    /// Read only by the string overload of IsAcadProperty.
    /// </summary>
    private static log4net.ILog Log => PlantToolLogger.LogHelper.Log();

    #endregion

    #region METHODS

    /// <summary>
    /// Covers the twenty-two listed members; any other value, such as an int cast to the enum,
    /// throws.
    /// </summary>
    public static string Name(this ExtraProperties property, bool throwException = true)
    {
        return property switch {
            ExtraProperties.ColorIndex                => ColorIndex_Key,
            ExtraProperties.Layer                     => Layer_Key,
            ExtraProperties.LineType                  => LineType_Key,
            ExtraProperties.LineWeight                => LineWeight_Key,
            ExtraProperties.ScaleX                    => ScaleX_Key,
            ExtraProperties.ScaleY                    => ScaleY_Key,
            ExtraProperties.ScaleZ                    => ScaleZ_Key,
            ExtraProperties.HyperlinkUrl              => HyperlinkUrl_Key,
            ExtraProperties.HyperlinkText             => HyperlinkText_Key,
            ExtraProperties.Transparency              => Transparency_Key,
            ExtraProperties.LineTypeScale             => LineTypeScale_Key,
            ExtraProperties.GraphicalStyleName        => GraphicalStyleName_Key,

            ExtraProperties.ObjectColorIndexDefaultValue    => ObjectColorIndexDefaultValue_Key,
            ExtraProperties.ObjectLayerDefaultValue         => ObjectLayerDefaultValue_Key,
            ExtraProperties.ObjectLineTypeDefaultValue      => ObjectLineTypeDefaultValue_Key,
            ExtraProperties.ObjectLineWeightDefaultValue    => ObjectLineWeightDefaultValue_Key,
            ExtraProperties.ObjectScaleFactorDefaultValue   => ObjectScaleFactorDefaultValue_Key,
            ExtraProperties.ObjectLineTypeScaleDefaultValue => ObjectLineTypeScaleDefaultValue_Key,

            ExtraProperties.LayerIsVisible            => LayerIsVisible_Key,
            ExtraProperties.LayerIsOff                => LayerIsOff_Key,
            ExtraProperties.LayerIsFrozen             => LayerIsFrozen_Key,
            ExtraProperties.LayerIsLocked             => LayerIsLocked_Key,
            _ => throw new Exception(string.Format(UnknownPropertyErrorFormat, property))
        };
    }

    /// <summary>
    /// Matching is ordinal and case-sensitive, so "acad_layer" throws. Null also reaches the
    /// default arm and throws, with an empty name in the message.
    /// </summary>
    public static ExtraProperties ExtraProperty(this string property)
    {
        return property switch {
            ColorIndex_Key                  => ExtraProperties.ColorIndex,
            Layer_Key                       => ExtraProperties.Layer,
            LineType_Key                    => ExtraProperties.LineType,
            LineWeight_Key                  => ExtraProperties.LineWeight,
            ScaleX_Key                      => ExtraProperties.ScaleX,
            ScaleY_Key                      => ExtraProperties.ScaleY,
            ScaleZ_Key                      => ExtraProperties.ScaleZ,
            HyperlinkUrl_Key                => ExtraProperties.HyperlinkUrl,
            HyperlinkText_Key               => ExtraProperties.HyperlinkText,
            Transparency_Key                => ExtraProperties.Transparency,
            LineTypeScale_Key               => ExtraProperties.LineTypeScale,
            GraphicalStyleName_Key          => ExtraProperties.GraphicalStyleName,

            ObjectColorIndexDefaultValue_Key    => ExtraProperties.ObjectColorIndexDefaultValue,
            ObjectLayerDefaultValue_Key         => ExtraProperties.ObjectLayerDefaultValue,
            ObjectLineTypeDefaultValue_Key      => ExtraProperties.ObjectLineTypeDefaultValue,
            ObjectLineWeightDefaultValue_Key    => ExtraProperties.ObjectLineWeightDefaultValue,
            ObjectScaleFactorDefaultValue_Key   => ExtraProperties.ObjectScaleFactorDefaultValue,
            ObjectLineTypeScaleDefaultValue_Key => ExtraProperties.ObjectLineTypeScaleDefaultValue,

            LayerIsVisible_Key              => ExtraProperties.LayerIsVisible,
            LayerIsOff_Key                  => ExtraProperties.LayerIsOff,
            LayerIsFrozen_Key               => ExtraProperties.LayerIsFrozen,
            LayerIsLocked_Key               => ExtraProperties.LayerIsLocked,
            _ => throw new Exception(string.Format(UnknownPropertyErrorFormat, property))
        };
    }

    /// <summary>
    /// Resource text for the sixteen drawing properties. The six default-value members return their
    /// '#' key as is, so ObjectLayerDefaultValue shows as #ObjectLayer_DefaultValue.
    /// </summary>
    public static string DisplayName(this ExtraProperties property)
    {
        return property switch {
            ExtraProperties.ColorIndex                    => PlantToolsResources.AcProperty_ColorIndex,
            ExtraProperties.Layer                         => PlantToolsResources.AcProperty_Layer,
            ExtraProperties.LineType                      => PlantToolsResources.AcProperty_Linetype,
            ExtraProperties.LineWeight                    => PlantToolsResources.AcProperty_Lineweight,
            ExtraProperties.ScaleX                        => PlantToolsResources.AcProperty_ScaleX,
            ExtraProperties.ScaleY                        => PlantToolsResources.AcProperty_ScaleY,
            ExtraProperties.ScaleZ                        => PlantToolsResources.AcProperty_ScaleZ,
            ExtraProperties.HyperlinkUrl                  => PlantToolsResources.AcProperty_HyperlinkUrl,
            ExtraProperties.HyperlinkText                 => PlantToolsResources.AcProperty_HyperlinkText,
            ExtraProperties.Transparency                  => PlantToolsResources.AcProperty_Transparency,
            ExtraProperties.LineTypeScale                 => PlantToolsResources.AcProperty_LineTypeScale,
            ExtraProperties.GraphicalStyleName            => PlantToolsResources.GraphicalStyleName,

            ExtraProperties.ObjectColorIndexDefaultValue    => ObjectColorIndexDefaultValue_Key,
            ExtraProperties.ObjectLayerDefaultValue         => ObjectLayerDefaultValue_Key,
            ExtraProperties.ObjectLineTypeDefaultValue      => ObjectLineTypeDefaultValue_Key,
            ExtraProperties.ObjectLineWeightDefaultValue    => ObjectLineWeightDefaultValue_Key,
            ExtraProperties.ObjectScaleFactorDefaultValue   => ObjectScaleFactorDefaultValue_Key,
            ExtraProperties.ObjectLineTypeScaleDefaultValue => ObjectLineTypeScaleDefaultValue_Key,

            ExtraProperties.LayerIsVisible                => PlantToolsResources.AcProperty_Layer_IsVisible,
            ExtraProperties.LayerIsOff                    => PlantToolsResources.AcProperty_Layer_IsOff,
            ExtraProperties.LayerIsFrozen                 => PlantToolsResources.AcProperty_Layer_IsFrozen,
            ExtraProperties.LayerIsLocked                 => PlantToolsResources.AcProperty_Layer_IsLocked,
            _ => throw new Exception(string.Format(UnknownPropertyErrorFormat, property))
        };
    }

    /// <summary>
    /// Each default-value member has the same type as its matching drawing property, so
    /// ObjectLineWeightDefaultValue and LineWeight are both double. ColorIndex is an int,
    /// Transparency a byte and the four layer state flags bool; unknown values throw.
    /// </summary>
    public static Type DataType(this ExtraProperties property)
    {
        return property switch {
            ExtraProperties.ColorIndex         => typeof(int),
            ExtraProperties.Layer              => typeof(string),
            ExtraProperties.LineType           => typeof(string),
            ExtraProperties.LineWeight         => typeof(double),
            ExtraProperties.ScaleX             => typeof(double),
            ExtraProperties.ScaleY             => typeof(double),
            ExtraProperties.ScaleZ             => typeof(double),
            ExtraProperties.HyperlinkUrl       => typeof(string),
            ExtraProperties.HyperlinkText      => typeof(string),
            ExtraProperties.Transparency       => typeof(byte),
            ExtraProperties.LineTypeScale      => typeof(double),
            ExtraProperties.GraphicalStyleName => typeof(string),

            ExtraProperties.ObjectColorIndexDefaultValue    => typeof(int),
            ExtraProperties.ObjectLayerDefaultValue         => typeof(string),
            ExtraProperties.ObjectLineTypeDefaultValue      => typeof(string),
            ExtraProperties.ObjectLineWeightDefaultValue    => typeof(double),
            ExtraProperties.ObjectScaleFactorDefaultValue   => typeof(double),
            ExtraProperties.ObjectLineTypeScaleDefaultValue => typeof(double),

            ExtraProperties.LayerIsVisible     => typeof(bool),
            ExtraProperties.LayerIsOff         => typeof(bool),
            ExtraProperties.LayerIsFrozen      => typeof(bool),
            ExtraProperties.LayerIsLocked      => typeof (bool),
            _ => throw new Exception(string.Format(UnknownPropertyErrorFormat, property))
        };
    }

    /// <summary>
    /// True for the sixteen members that are not default-value entries, including the four layer
    /// state flags. The six default-value members and any unknown value give false.
    /// </summary>
    public static bool IsAcadProperty(this ExtraProperties property)
    {
        switch (property) {
            case ExtraProperties.GraphicalStyleName:
            case ExtraProperties.ColorIndex:
            case ExtraProperties.Layer:
            case ExtraProperties.LayerIsVisible:
            case ExtraProperties.LayerIsOff:
            case ExtraProperties.LayerIsFrozen:
            case ExtraProperties.LayerIsLocked:
            case ExtraProperties.LineType:
            case ExtraProperties.LineTypeScale:
            case ExtraProperties.LineWeight:
            case ExtraProperties.ScaleX:
            case ExtraProperties.ScaleY:
            case ExtraProperties.ScaleZ:
            case ExtraProperties.Transparency:
            case ExtraProperties.HyperlinkUrl:
            case ExtraProperties.HyperlinkText:
                return true;
            default:
                return false;
        }
    }

    /// <summary>
    /// String counterpart of the enum overload over the same sixteen keys. Unknown keys, null and
    /// the '#' default-value keys return false.
    /// </summary>
    public static bool IsAcadProperty(this string property)
    {
        var res = false;
        try {
            switch (property) {
                case ColorIndex_Key:
                case LineWeight_Key:
                case Layer_Key:
                case LineType_Key:
                case ScaleX_Key:
                case ScaleY_Key:
                case ScaleZ_Key:
                case HyperlinkUrl_Key:
                case Transparency_Key:
                case HyperlinkText_Key:
                case LineTypeScale_Key:
                case GraphicalStyleName_Key:
                case LayerIsVisible_Key:
                case LayerIsOff_Key:
                case LayerIsFrozen_Key:
                case LayerIsLocked_Key:
                    res = true;
                    break;
                default:
                    res = false;
                    break;
            }
            return res;
        } catch (Exception e) {
            // Only logs and rethrows, so a caller sees the same exception as without the handler.
            Log.Error(e.Message, e);
            throw;
        }
    }

    /// <summary>
    /// Only twelve members are editable. Everything else reports read-only, including the four
    /// layer state flags that IsAcadProperty accepts, the six default-value entries and any unknown
    /// value.
    /// </summary>
    public static bool IsReadOnlyProperty(this ExtraProperties property)
    {
        return property switch {
            ExtraProperties.GraphicalStyleName => false,
            ExtraProperties.ColorIndex         => false,
            ExtraProperties.Layer              => false,
            ExtraProperties.LineType           => false,
            ExtraProperties.LineTypeScale      => false,
            ExtraProperties.LineWeight         => false,
            ExtraProperties.ScaleX             => false,
            ExtraProperties.ScaleY             => false,
            ExtraProperties.ScaleZ             => false,
            ExtraProperties.Transparency       => false,
            ExtraProperties.HyperlinkUrl       => false,
            ExtraProperties.HyperlinkText      => false,
            _ => true
        };
    }

    /// <summary>
    /// True for exactly the six members whose keys start with '#', and false for everything else,
    /// including unknown values.
    /// </summary>
    public static bool IsDefaultValueProperty(this ExtraProperties property)
    {
        return property switch {
            ExtraProperties.ObjectColorIndexDefaultValue    => true,
            ExtraProperties.ObjectLayerDefaultValue         => true,
            ExtraProperties.ObjectLineTypeDefaultValue      => true,
            ExtraProperties.ObjectLineWeightDefaultValue    => true,
            ExtraProperties.ObjectScaleFactorDefaultValue   => true,
            ExtraProperties.ObjectLineTypeScaleDefaultValue => true,
            _ => false
        };
    }

    #endregion
}
