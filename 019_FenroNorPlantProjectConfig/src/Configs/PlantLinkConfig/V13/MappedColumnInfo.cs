/*
 * Holds one mapped column of the V13 link configuration format: a class column paired with an
 * external column, plus write-back, sync mode, an optional new class property and a clear value
 * stored as text. The clear value goes through the CheckState converters, so "true", "false" and
 * "expression" stand for Checked, Unchecked and Indeterminate, and the IsClearValue checks read it
 * back the same way. CloneAs and AssignAs copy every field into the current-format
 * PlantLinkConfig.MappedColumnInfo, cloning the nested ClassNewColumnInfo as well.
 */
#region UsingDirectives

using System;
using System.Windows.Forms;
using FenroNor.ElriTor.Enums;
using FenroNor.PlantProjectConfig.Configs.Enums;
using FenroNor.PlantToolsCommon;

#endregion UsingDirectives

namespace FenroNor.PlantProjectConfig.Configs.PlantLinkConfig.V13
{
    public class MappedColumnInfo
    {
        public MappedColumnInfo()
        {
            WriteBack = false;
            // The default clear value is built through the converter, giving "true", which the
            // parser reads back as Checked.
            ClearValue = this.ConvertCheckStateToString(CheckState.Checked);
            ClearValueExpression = string.Empty;
            SyncMode = SyncMode.Front;
        }

        public string ClassColumn { get; set; }
        public string ExternalColumn { get; set; }
        public bool WriteBack { get; set; }
        public string ClearValue { get; set; }
        public string ClearValueExpression { get; set; }
        public SyncMode SyncMode { get; set; }
        public ClassNewColumnInfo ClassNewColumnInfo { get; set; }
        public bool OverrideAcquisitionMode { get; set; }

        /// <summary>
        /// True only when a ClassNewColumnInfo is attached; AssignAs keeps this, since a null
        /// nested info stays null in the clone.
        /// </summary>
        public bool IsNewClassProperty
        {
            get { return this.ClassNewColumnInfo != null; }
        }

        /// <summary>
        /// Convert a CheckState to a string respectively for clearValue
        /// </summary>
        /// <param name="chkBoxState">The check box state.</param>
        /// <returns></returns>
        public string ConvertCheckStateToString(CheckState chkBoxState)
        {
            switch (chkBoxState)
            {
                case CheckState.Unchecked:
                    return "false";
                case CheckState.Checked:
                    return "true";
                case CheckState.Indeterminate:
                    return "expression";
            }

            // Any CheckState outside the three cases falls back to "false".
            return "false";
        }

        /// <summary>
        /// Convert a string to a CheckState respectively for clearValue
        /// </summary>
        /// <param name="stringState">The string state.</param>
        /// <returns></returns>
        public CheckState ConvertStringToCheckState(string stringState)
        {
            // Lowercasing makes the match ignore case, so "TRUE" gives Checked; a null ClearValue
            // throws here, and so do the IsClearValue checks that call this.
            string stringStateLow = stringState.ToLower();
            switch (stringStateLow)
            {
                case "false":
                    return CheckState.Unchecked;
                case "true":
                    return CheckState.Checked;
                case "expression":
                    return CheckState.Indeterminate;
            }

            // Unknown text, including an empty string, reads as Unchecked, so IsClearValueFalse
            // returns true for it.
            return CheckState.Unchecked;
        }

        public bool IsClearValueTrue()
        {
            return ConvertStringToCheckState(ClearValue) == CheckState.Checked;
        }

        public bool IsClearValueFalse()
        {
            return ConvertStringToCheckState(ClearValue) == CheckState.Unchecked;
        }

        public bool IsClearValueExpression()
        {
            return ConvertStringToCheckState(ClearValue) == CheckState.Indeterminate;
        }


        /// <summary>
        /// Gets a clone of of <see cref="MappedColumnInfo"/> in the current format.
        /// </summary>
        /// <param name="makeSaveCopy">if set to <c>true</c> [make save copy].</param>
        /// <returns>the cloned new mappedColumnInfo</returns>
        public PlantLinkConfig.MappedColumnInfo CloneAs(bool makeSaveCopy = false)
        {
            PlantLinkConfig.MappedColumnInfo clone = new PlantLinkConfig.MappedColumnInfo();
            AssignAs(clone, makeSaveCopy);
            return clone;
        }

        /// <summary>
        /// Assigns the specified instance.
        /// </summary>
        /// <param name="clone">The clone.</param>
        /// <param name="makeSaveCopy">if set to <c>true</c> [make save copy].</param>
        public void AssignAs(PlantLinkConfig.MappedColumnInfo clone, bool makeSaveCopy = false)
        {
            clone.ClassColumn = this.ClassColumn.StringCopy();
            clone.ExternalColumn = this.ExternalColumn.StringCopy();
            clone.WriteBack = this.WriteBack;
            clone.ClearValue = this.ClearValue.StringCopy();
            clone.ClearValueExpression = this.ClearValueExpression.StringCopy();
            clone.SyncMode = this.SyncMode;
            clone.OverrideAcquisitionMode = this.OverrideAcquisitionMode;
            // A null nested info stays null instead of throwing; otherwise it is cloned with the
            // same makeSaveCopy flag.
            clone.ClassNewColumnInfo = this.ClassNewColumnInfo?.CloneAs(makeSaveCopy);
        }
    }
}
