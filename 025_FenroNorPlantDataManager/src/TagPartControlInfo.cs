using System;
using FenroNor.ElriTor;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolsCommon;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using log4net;
using System.Collections.Generic;
using System.Windows.Forms;

namespace FenroNor.PlantDataManager
{
    /// <summary>
    ///     Contains information about controls which makes up the one tag part of control in
    ///     <see cref="PdmMainForm" /> form.
    /// </summary>
    public class TagPartControlInfo
    {
        /// <summary>
        /// Resolved on every access rather than cached in a field, so each call goes through
        /// LogHelper.
        /// </summary>
        private static ILog Log => LogHelper.Log();

        #region Properties

        /// <summary>
        ///     Gets or sets a reference to tag part control.
        /// </summary>
        /// <remarks>This is the main control (only one).</remarks>
        /// <value>The control.</value>
        public Control Control { get; set; }

        /// <summary>
        ///     Gets or sets index of tag part as entered by the user.
        ///     <remarks>If not set, this property will give index of 0.</remarks>
        /// </summary>
        /// <value>The index of the tag part.</value>
        public int TagPartIndex { get; set; }

        /// <summary>
        ///     Gets or sets a reference to the ellipsis button that is visible for this tag part.
        /// </summary>
        /// <value>The button.</value>
        public EditorButton Button { get; set; }

        /// <summary>
        ///     Gets or sets the type of the automatic generation value.
        /// </summary>
        /// <value>The type of the auto gen value.</value>
        public GenerateValueType AutoGenValueType { get; set; }

        /// <summary>
        ///     Gets or sets mode of this tag part's original acquisition.
        /// </summary>
        /// <value>The original acquisition mode.</value>
        public AcquisitionMode OriginalAcquisitionMode { get; set; }

        /// <summary>
        ///     Gets or sets mode of this tag part's acquisition at any moment of its lifetime.
        /// </summary>
        /// <value>The current acquisition mode.</value>
        public AcquisitionMode CurrentAcquisitionMode { get; set; }

        /// <summary>
        ///     Gets a value indicating whether the type of data in this control is of Tag content only, or is of another type
        ///     (horizontal and/or vertical strings within Tagging area and optionally also Report Content).
        /// </summary>
        public bool IsTagProperty => AutoGenValueType == GenerateValueType.TagEdit;

        /// <summary>
        ///     Gets or sets the source object property pairs.
        /// </summary>
        /// <value>The source data object property pairs.</value>
        public List<ObjectPropertyPair> SourceObjectPropertiesList { get; set; }

        #endregion Properties

        /// <summary>
        ///     Returns a <see cref="System.String" /> that represents this instance.
        /// </summary>
        public override string ToString()
        {
            // Every reference member is null-guarded, so this text can be written to the log for a
            // partly filled instance; a missing list is reported as a count of 0.
            return $"{base.ToString()} <{TagPartIndex}>, <{Control?.Name}>, <{Button?.Kind}>, <{AutoGenValueType}>, <{OriginalAcquisitionMode}>, <{CurrentAcquisitionMode}>, <{IsTagProperty}>, <{SourceObjectPropertiesList?.Count ?? 0}>";
        }
    }
}
