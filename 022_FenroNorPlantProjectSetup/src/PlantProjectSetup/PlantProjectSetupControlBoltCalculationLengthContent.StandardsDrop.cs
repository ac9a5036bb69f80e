/*
 * Handles dropping bolt length sizes onto a standards tree list, and defines the payload that
 * carries those sizes through the drag. The payload is built from a list of sizes, which also
 * supply its unit, standard and bolt-class details. The drop handler reads the payload back from
 * the drag data and finds the standard under the cursor. It then copies the sizes into that
 * standard, or moves them there by also deleting them from the standard they came from.
 */
using FenroNor.PlantProjectConfig.Configs.BoltCalculationConfig.BoltLengthStandards;
using FenroNor.PlantToolsCommon;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Runtime.Serialization;
using System.Windows.Forms;

namespace FenroNor.PlantProjectSetup.PlantProjectSetup
{
    public partial class PlantProjectSetupControlBoltCalculationLengthContent : XtraFormWithHelpButton
    {
        private void OnStandards_DragDrop(object sender, DragEventArgs e)
        {
            BoltLengthStandardsSizeDragInfo dragInfo = e.Data.GetData(typeof(BoltLengthStandardsSizeDragInfo)) as BoltLengthStandardsSizeDragInfo;
            // Drop coordinates arrive in screen space, so they are converted to tree-list client
            // coordinates before hit testing.
            DevExpress.XtraTreeList.TreeListHitInfo hitInfo = (sender as DevExpress.XtraTreeList.TreeList).CalcHitInfo((sender as DevExpress.XtraTreeList.TreeList).PointToClient(new Point(e.X, e.Y)));
            // Drops that land outside a cell, such as on empty space or a header, are ignored.
            if (hitInfo.HitInfoType != DevExpress.XtraTreeList.HitInfoType.Cell) return;
            // Only nodes whose Tag holds a standard accept sizes; other nodes fall through and
            // nothing happens.
            BoltLengthStandardsStandard standard = hitInfo.Node.Tag as BoltLengthStandardsStandard;
            if (standard != null)
            {
                if (e.Effect == DragDropEffects.Copy)
                {
                    standard.AddLengthRange(dragInfo.Sizes);
                }
                else if (e.Effect == DragDropEffects.Move)
                {
                    // A move adds to the target before deleting from the source, then refreshes
                    // the grid so the source no longer shows the moved sizes.
                    standard.AddLengthRange(dragInfo.Sizes);
                    dragInfo.Standard.DeleteLengthRange(dragInfo.Sizes);
                    UpdateGridData();
                }
            }
        }
    }

    [Serializable]
    public class BoltLengthStandardsSizeDragInfo : ISerializable
    {
        public BoltLengthStandardsSizeDragInfo()
        {
        }

        /// <summary>
        /// All metadata comes from the first size, so the list is treated as belonging to one
        /// standard. A null or empty list leaves the strings and Standard null and IsBoltClass
        /// false.
        /// </summary>
        public BoltLengthStandardsSizeDragInfo(List<BoltLengthStandardsSize> sizes)
        {
            this.Sizes = sizes;
            if (sizes != null && sizes.Count > 0)
            {
                var size = sizes.First();
                this.IsBoltClass = size.IsBoltClass;
                this.LengthUnit = size.Parent.LengtUnit;
                this.WeightUnit = size.Parent.WeightUnit;
                this.StandardName = size.Standard;
                this.Standard = size.Parent;
            }
        }

        /// <summary>
        /// Deserialization constructor; it reads back each key written by GetObjectData, so keys
        /// and types must stay in step across both methods.
        /// </summary>
        public BoltLengthStandardsSizeDragInfo(SerializationInfo info, StreamingContext context)
        {
            this.Sizes = (List<BoltLengthStandardsSize>)info.GetValue(SizesKey, typeof(List<BoltLengthStandardsSize>));
            this.IsBoltClass = Convert.ToBoolean(info.GetValue(IsBoltClassKey, typeof(bool)));
            this.LengthUnit = (string)info.GetValue(LengthUnitKey, typeof(string));
            this.WeightUnit = (string)info.GetValue(WeightUnitKey, typeof(string));
            this.StandardName = (string)info.GetValue(StandardNameKey, typeof(string));
            this.Standard = (BoltLengthStandardsStandard)info.GetValue(StandardKey, typeof(BoltLengthStandardsStandard));
        }

        /// <summary>
        /// Holds the payload type's full name as a string.
        /// </summary>
        public static readonly string Name = typeof(BoltLengthStandardsSizeDragInfo).ToString();
        public static readonly string SizesKey = "Sizes";
        public static readonly string IsBoltClassKey = "IsBoltClass";
        public static readonly string LengthUnitKey = "LengthUnit";
        public static readonly string WeightUnitKey = "WeightUnit";
        public static readonly string StandardNameKey = "StandardName";
        public static readonly string StandardKey = "Standard";

        public List<BoltLengthStandardsSize> Sizes { get; set; }
        public bool IsBoltClass { get; set; }
        public string LengthUnit { get; set; }
        public string WeightUnit { get; set; }
        public string StandardName { get; set; }
        public BoltLengthStandardsStandard Standard { get; set; }

        /// <summary>
        /// Writes every property under its key constant; the deserialization constructor relies on
        /// these exact keys.
        /// </summary>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue(SizesKey, Sizes, typeof(List<BoltLengthStandardsSize>));
            info.AddValue(IsBoltClassKey, this.IsBoltClass, typeof(bool));
            info.AddValue(LengthUnitKey, this.LengthUnit, typeof(string));
            info.AddValue(WeightUnitKey, this.WeightUnit, typeof(string));
            info.AddValue(StandardNameKey, this.StandardName, typeof(string));
            info.AddValue(StandardKey, this.Standard, typeof(BoltLengthStandardsStandard));
        }
    }
}
