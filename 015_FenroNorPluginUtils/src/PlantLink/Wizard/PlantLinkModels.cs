/*
 * Wraps three enums in small display objects for binding lists or combo boxes. Each object exposes
 * the raw Value and a localized DisplayName. Static strings give the names of those two
 * properties, for use as a binding's value member and display member. DisplayName is worked out
 * again from the resource class on every read, so a changed resource value shows up the next time
 * it is read. Enum members that aren't listed give an empty name in SyncModeValue and
 * AcadPropertyValue, while OperatorEnumValue falls back to the member's own text.
 */
using FenroNor.ElriTor.Enums;
using FenroNor.PlantProjectConfig.Configs.Enums;
using FenroNor.PlantToolResources;
using FenroNor.PlantToolResources.Resources;

namespace FenroNor.PluginUtils.PlantLink.Wizard
{
    #region PlantLink

    internal class SyncModeValue
    {
        /// <summary>
        /// Must match the name of the Value property. Because it is a literal string, renaming
        /// Value does not update it.
        /// </summary>
        public static string ValueProperty => "Value";

        public SyncMode Value { get; }

        /// <summary>
        /// Must match the DisplayName property. This literal, like the one above, does not follow a
        /// rename.
        /// </summary>
        public static string DisplayNameProperty => "DisplayName";

        public string DisplayName
        {
            get
            {
                switch (Value)
                {
                    case SyncMode.Never:
                        return PlantToolsResources.SyncMode_Never;
                    case SyncMode.OnDrawingOpen:
                        return PlantToolsResources.SyncMode_OnDrawingOpen;
                    case SyncMode.OnDrawingSave:
                        return PlantToolsResources.SyncMode_OnDrawingSave;
                    default:
                        // A SyncMode value without a mapping shows as an empty entry in a bound
                        // list.
                        return string.Empty;
                }
            }
        }

        /// <summary>
        /// Value is set only here, so each instance stands for one fixed enum member.
        /// </summary>
        public SyncModeValue(SyncMode syncMode)
        {
            Value = syncMode;
        }
    }

    internal class AcadPropertyValue
    {
        public static string ValueProperty => nameof(Value);

        public AcProperty Value { get; }

        public static string DisplayNameProperty => "DisplayName";

        public string DisplayName
        {
            get
            {
                switch (Value)
                {
                    // Listing default first does not change matching. It still applies only when
                    // no other case matches.
                    default:
                        return string.Empty;
                    case AcProperty.None:
                        return PlantToolsResources.AcProperty_None;
                    case AcProperty.ColorIndex:
                        return PlantToolsResources.AcProperty_ColorIndex;
                    case AcProperty.ColorRgb:
                        return PlantToolsResources.AcProperty_ColorRgb;
                    case AcProperty.Layer:
                        return PlantToolsResources.AcProperty_Layer;
                    case AcProperty.SlineType:
                        return PlantToolsResources.AcProperty_SlineType;
                    case AcProperty.Linetype:
                        return PlantToolsResources.AcProperty_Linetype;
                    case AcProperty.LineTypeScale:
                        return PlantToolsResources.AcProperty_LineTypeScale;
                    case AcProperty.LineWeight:
                        return PlantToolsResources.AcProperty_Lineweight;
                    case AcProperty.ScaleX:
                        return PlantToolsResources.AcProperty_ScaleX;
                    case AcProperty.ScaleY:
                        return PlantToolsResources.AcProperty_ScaleY;
                    case AcProperty.ScaleZ:
                        return PlantToolsResources.AcProperty_ScaleZ;
                    case AcProperty.HyperlinkUrl:
                        return PlantToolsResources.AcProperty_HyperlinkUrl;
                    case AcProperty.HyperlinkText:
                        return PlantToolsResources.AcProperty_HyperlinkText;
                    case AcProperty.Transparency:
                        return PlantToolsResources.AcProperty_Transparency;
                    case AcProperty.Layer_ColorIndex:
                        // Layer-based entries join the Layer resource and the base property text
                        // with a space. Layer_ColorIndex, for example, shows the Layer text, a
                        // space, and then the ColorIndex text.
                        return PlantToolsResources.Layer + " " + PlantToolsResources.AcProperty_ColorIndex;
                    case AcProperty.Layer_ColorRgb:
                        return PlantToolsResources.Layer + " " + PlantToolsResources.AcProperty_ColorRgb;
                    case AcProperty.Layer_Linetype:
                        return PlantToolsResources.Layer + " " + PlantToolsResources.AcProperty_Linetype;
                    case AcProperty.Layer_LineWeight:
                        return PlantToolsResources.Layer + " " + PlantToolsResources.AcProperty_Lineweight;
                    case AcProperty.Layer_Transparency:
                        return PlantToolsResources.Layer + " " + PlantToolsResources.AcProperty_Transparency;
                }
            }
        }

        public AcadPropertyValue(AcProperty acProp)
        {
            Value = acProp;
        }
    }

    internal class OperatorEnumValue
    {
        public static string ValueProperty => nameof(Value);

        /// <summary>
        /// Written with its namespace path, so the type is unambiguous next to the ElriTor.Enums
        /// import.
        /// </summary>
        public PlantProjectConfig.Configs.Enums.Operator Value { get; }

        public static string DisplayNameProperty => "DisplayName";

        public string DisplayName
        {
            get
            {
                switch (Value)
                {
                    case PlantProjectConfig.Configs.Enums.Operator.Equal:
                        return PlantToolsResources.Operator_Equal;
                    case PlantProjectConfig.Configs.Enums.Operator.NotEqual:
                        return PlantToolsResources.Operator_NotEqual;
                    case PlantProjectConfig.Configs.Enums.Operator.Greater:
                        return PlantToolsResources.Operator_Greater;
                    case PlantProjectConfig.Configs.Enums.Operator.GreaterOrEqual:
                        return PlantToolsResources.Operator_GreaterOrEqual;
                    case PlantProjectConfig.Configs.Enums.Operator.Less:
                        return PlantToolsResources.Operator_Less;
                    case PlantProjectConfig.Configs.Enums.Operator.LessOrEqual:
                        return PlantToolsResources.Operator_LessOrEqual;
                    default:
                        // An unmapped operator shows the member's identifier. A value that isn't a
                        // defined member shows as its number, for example "42".
                        return Value.ToString();
                }
            }
        }

        /// <summary>
        /// Value is set only here, the same way as in the other two wrappers.
        /// </summary>
        public OperatorEnumValue(PlantProjectConfig.Configs.Enums.Operator op)
        {
            Value = op;
        }
    }

    #endregion
}
