/*
 * Holds the settings used when formatting comparison output: the value display parameters, the
 * compare mode, the field selection mode and the colors for added, deleted, changed, positive and
 * negative values. Every property is set once in the constructor and has a private setter, so an
 * instance does not change after creation.
 */
using System.Drawing;
using FenroNor.PlantReporterCommon.Revisions;

namespace FenroNor.PlantReporter.Revisions
{
    /// <summary>
    /// Formatting options, used to keep and give the fresh information for created graphs.
    /// </summary>
    public class FormattingOptions
    {
        public FormattingOptions(ShowValueParameters parameters, CompareMode compareMode, Color colorAdded, Color colorDeleted, Color colorChanged, Color colorPositive, Color colorNegative, FieldsSelectionModes fieldsSelectionMode)
        {
            Parameters = parameters;
            CompareMode = compareMode;
            ColorAdded = colorAdded;
            ColorDeleted = colorDeleted;
            ColorChanged = colorChanged;
            ColorPositive = colorPositive;
            ColorNegative = colorNegative;
            // Not a constructor argument: this is always Color.Transparent.
            ColorTransparent = Color.Transparent;
            FieldsSelectionMode = fieldsSelectionMode;
        }

        public ShowValueParameters Parameters { get; private set; }
        public CompareMode CompareMode { get; private set; }
        public FieldsSelectionModes FieldsSelectionMode { get; private set; }

        public Color ColorAdded { get; private set; }
        public Color ColorDeleted { get; private set; }
        public Color ColorChanged { get; private set; }
        public Color ColorPositive { get; private set; }
        public Color ColorNegative { get; private set; }
        public Color ColorTransparent { get; private set; }
    }
}
