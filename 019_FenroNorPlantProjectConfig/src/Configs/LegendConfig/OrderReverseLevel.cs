/*
 * Holds one ordering level of a legend: the name to order by and a Windows Forms SortOrder, both
 * written as XML attributes. SortOrderAsString converts the enum to and from the localized
 * resource texts so the level can be edited as text. Like the other legend settings, it keeps a
 * SaveCopy snapshot from MakeSaveCopy and reports HasChanges by comparing contents through the
 * overloaded operators.
 */
using System.Xml.Serialization;
using log4net;
using FenroNor.PlantProjectConfig.Utilities;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;
using System;
using System.Collections.Generic;

namespace FenroNor.PlantProjectConfig.Configs.LegendConfig
{
    public class OrderReverseLevel
    {
        private static ILog Log => LogHelper.Log();

        #region Constructors + Methods

        /// <summary>
        /// XmlSerializer needs a parameterless constructor to create instances while reading.
        /// </summary>
        public OrderReverseLevel() { }

        public OrderReverseLevel(string orderBy, System.Windows.Forms.SortOrder sortOrder)
        {
            OrderBy = orderBy;
            SortOrder = sortOrder;
        }

        #endregion Constructors + Methods

        [XmlAttribute]
        public string OrderBy { get; set; }

        private OrderReverseLevel _saveCopy;

        private System.Windows.Forms.SortOrder _sortOrder;

        [XmlAttribute]
        public System.Windows.Forms.SortOrder SortOrder
        {
            get => _sortOrder;
            set => _sortOrder = value;
        }

		/// <summary>
		/// Not serialized; SortOrder is the stored value and this only translates it.
		/// </summary>
		[XmlIgnore]
        public string SortOrderAsString
        {
            get
            {
                // The None text is trimmed of trailing whitespace, and any value outside the three
                // members gives an empty string.
                switch (SortOrder)
                {
                    case System.Windows.Forms.SortOrder.None:
                        return PlantToolsResources.SortOrder_None.TrimEnd();

                    case System.Windows.Forms.SortOrder.Ascending:
                        return PlantToolsResources.SortOrder_Ascending;

                    case System.Windows.Forms.SortOrder.Descending:
                        return PlantToolsResources.SortOrder_Descending;

                    default:
                        return string.Empty;
                }
            }
            set
            {
                // Blank input, or the trimmed None text matched case-sensitively, means None.
                if (string.IsNullOrWhiteSpace(value) ||
                    value == PlantToolsResources.SortOrder_None.TrimEnd())
                {
                    SortOrder = System.Windows.Forms.SortOrder.None;
                    return;
                }

                // The Ascending and Descending texts match ignoring case; anything unrecognized
                // falls back to None, so the setter never throws and never keeps the old value.
                if (PlantToolsResources.SortOrder_Ascending.Equals(value, StringComparison.InvariantCultureIgnoreCase))
                {
                    SortOrder = System.Windows.Forms.SortOrder.Ascending;
                    return;
                }

                if (PlantToolsResources.SortOrder_Descending.Equals(value, StringComparison.InvariantCultureIgnoreCase))
                {
                    SortOrder = System.Windows.Forms.SortOrder.Descending;
                    return;
                }

                SortOrder = System.Windows.Forms.SortOrder.None;
            }
        }

        #region ISettings<OrderReverseLevel>

        [XmlIgnore]
        public OrderReverseLevel SaveCopy
        {
            get => _saveCopy;
            set => _saveCopy = value;
        }
        
        public bool HasChanges()
        {
            // The overloaded != makes a null SaveCopy count as a change; when the objects are
            // equal, the result comes from AreTablesMissing, which returns false here.
            var hasChanges = this != SaveCopy;
            return hasChanges == false ? AreTablesMissing() : hasChanges;
        }
        
        public bool AreTablesMissing()
        {
            return false;
        }
        
        public bool HasErrors()
        {
            return false;
        }
        
        public void MakeSaveCopy()
        {
            SaveCopy = Clone(true);
        }

        public bool IsValid()
        {
            return true;
        }

        public OrderReverseLevel Clone(bool makeSaveCopy = false)
        {
            var clone = new OrderReverseLevel();
            clone.AssignFrom(this, makeSaveCopy);
            return clone;
        }

        /// <summary>
        /// src must not be null, because its members are read directly; the name goes through
        /// StringCopy and the order value is assigned as is.
        /// </summary>
        public void AssignFrom(OrderReverseLevel src, bool makeSaveCopy = false)
        {
            OrderBy =  src.OrderBy.StringCopy();
            SortOrder = src.SortOrder;
        }
        
        public bool Compare(OrderReverseLevel second)
        {
            if (second is null)
                return false;

            // OrderBy uses string equality, so case matters: "Tag" and "tag" differ.
            if (OrderBy != second.OrderBy ||
                SortOrder != second.SortOrder
                )
                return false;

            return true;
        }

        public static bool Equals(object first, object second)
        {
            // Uses 'is null' so the overloaded operators, which call this method, are not
            // re-entered; non-null arguments must be OrderReverseLevel because of the casts.
            if (first is null && second is null)
                return true;
            if (first is null)
                return false;
            if (second is null)
                return false;

            return ((OrderReverseLevel)first).Compare((OrderReverseLevel)second);
        }

        public override bool Equals(object second)
        {
            if (second is null)
                return false;
        
            return second is OrderReverseLevel && Compare((OrderReverseLevel)second);
        }

        public static bool operator ==(OrderReverseLevel first, OrderReverseLevel second)
        {
            return Equals(first, second);
        }

        public static bool operator !=(OrderReverseLevel first, OrderReverseLevel second)
        {
            return !Equals(first, second);
        }



        public override int GetHashCode()
        {
            // Overflow is fine, just wrap
            unchecked
            {
                // Example: OrderBy null and SortOrder None (value 0) give 7*3 XOR 0 = 21, then
                // 21*3 XOR 0 = 63.
                var hash = 7;

                hash = hash * 3 ^ (OrderBy is not null ? OrderBy.GetHashCode() : 0);
                hash = hash * 3 ^ SortOrder.GetHashCode();

                return hash;
            }
        }

        public bool GetAdditionalSettingFiles(ref List<string> additionalSettingFiles)
        {
            // A level refers to no files, so nothing is added and false is returned.
            return false;
        }

        #endregion ISettings<OrderReverseLevel>
    }
}
