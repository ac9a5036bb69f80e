using FenroNor.PlantProjectConfig.Utilities;
using FenroNor.PlantToolsCommon;
using log4net;
using System;
using System.Xml.Serialization;

namespace FenroNor.PlantProjectConfig.Configs.SymbolsPaletteConfig
{
    /// <summary>
    /// One argument of an insert option: a named value handed to the insert command, compared by
    /// Name and Value only.
    /// </summary>
    public class SymbolsPaletteCustomFolderInsertMethod
    {
        #region ### Properties ...

        private SymbolsPaletteCustomFolderInsertMethod _saveCopy;
        private static ILog Log => PlantToolLogger.LogHelper.Log();

        #endregion ### Properties ...

        #region ### .ctor ...

        /// <summary>
        /// Default constructor
        /// </summary>
        public SymbolsPaletteCustomFolderInsertMethod() { }

        public SymbolsPaletteCustomFolderInsertMethod(String name, String value)
        {
            Name = name;
            Value = value;
        }

        #endregion ### .ctor ...

        #region ### XML properties ...

        /// <summary>
        /// Unique name of argument property
        /// </summary>
        [XmlAttribute("name")]
        public String Name
        {
            get;
            set;
        }

        /// <summary>
        /// Value of argument property
        /// </summary>
        [XmlAttribute("value")]
        public String Value
        {
            get;
            set;
        }

        /// <summary>
        /// Should serialize value? -> use only matching properties
        /// </summary>
        /// <returns>Should serialize value?</returns>
        public Boolean ShouldSerializeValue()
        {
            // Blank values are left out of the XML, and the Basepoint argument never writes its
            // value, so it is always read back without one.
            var shouldSerialize = !String.IsNullOrWhiteSpace(Value);
            if (SymbolsPaletteCustomFolder.IsEqualKey(Name, "Basepoint"))
                shouldSerialize = false;
            return shouldSerialize;
        }

        #endregion ### XML properties ...

        #region ### additional properties ...

        /// <summary>
        /// Check properties for errors
        /// </summary>
        [XmlIgnore]
        public Boolean HasErrors => false;

        /// <summary>
        /// Stores save copy after reading database
        /// </summary>
        [XmlIgnore]
        public SymbolsPaletteCustomFolderInsertMethod SaveCopy
        {
            get => _saveCopy;
            set => _saveCopy = value;
        }

        /// <summary>
        /// Make save copy of data to use it later to compare with changes
        /// </summary>
        public void MakeSaveCopy()
        {
            // The copy is taken with makeSaveCopy set, but AssignFrom ignores that flag, so the
            // save copy holds no save copy of its own.
            SaveCopy = Clone(makeSaveCopy: true);
        }

        #endregion ### additional properties ...

        #region ### Copy functions ...

        /// <summary>
        /// Create a copy of CustomFolderInsertMethod instance with all subtables, too
        /// </summary>
        /// <returns>Copy</returns>
        public SymbolsPaletteCustomFolderInsertMethod Clone(Boolean makeSaveCopy = false)
        {
            var copy = new SymbolsPaletteCustomFolderInsertMethod();
            copy.AssignFrom(this, makeSaveCopy);
            return copy;
        }

        /// <summary>
        /// Assign properties with deep copy of CustomFolderInsertMethod
        /// </summary>
        /// <param name="src">Source with properties</param>
        /// <param name="makeSaveCopy">Save copy after creation?</param>
        public void AssignFrom(SymbolsPaletteCustomFolderInsertMethod src, Boolean makeSaveCopy = false)
        {
            // StringCopy is called on the source strings directly, so the source must be non-null
            // here.
            Name = src.Name.StringCopy();
            Value = src.Value.StringCopy();
        }

        #endregion ### Copy functions ...

        #region ### Override functions ...

        /// <summary>
        /// Override ToString()
        /// </summary>
        /// <returns>Textual instance description</returns>
        public override String ToString()
        {
            return $"{base.ToString()}: <{Name}>, <{Value}>";
        }

        /// <summary>
        /// Compare instance with another one
        /// </summary>
        /// <param name="second">The other one</param>
        /// <returns>Comparison result</returns>
        public Boolean Compare(SymbolsPaletteCustomFolderInsertMethod second)
        {
            if (second == null)
                return false;

            // Plain string comparison, so names differing only in case count as different, even
            // though IsEqualKey is used for the Basepoint check.
            if (Name != second.Name)
                return false;
            if (Value != second.Value)
                return false;

            return true;
        }

        #endregion ### Override functions ...

        #region ### == and != operators ...

        /// <summary>
        /// Hides object.Equals(Object, Object) for this type; both arguments are cast without a
        /// type check, so anything other than this type or null throws InvalidCastException.
        /// </summary>
        public static Boolean Equals(Object first, Object second)
        {
            if (first == null && second == null)
                return true;

            if (first == null)
                return false;
            if (second == null)
                return false;

            var firstInstance = (SymbolsPaletteCustomFolderInsertMethod)first;
            var secondInstance = (SymbolsPaletteCustomFolderInsertMethod)second;
            return firstInstance.Compare(secondInstance);
        }

        #endregion ### == and != operators ...

        #region ### equality functions ...

        /// <summary>
        /// Compare a object with the current one with checking its type
        /// </summary>
        /// <param name="second">Second object to compare</param>
        /// <returns>Comparison result</returns>
        public override Boolean Equals(Object second)
        {
            if (second == null)
                return false;

            return second is SymbolsPaletteCustomFolderInsertMethod && Compare((SymbolsPaletteCustomFolderInsertMethod)second);
        }

        #endregion ### equality functions ...

        #region ### == and != operators ...

        public static Boolean operator ==(SymbolsPaletteCustomFolderInsertMethod first, SymbolsPaletteCustomFolderInsertMethod second)
        {
            // Resolves to the static Equals above, so two nulls are equal and one null is unequal
            // without calling Compare.
            return Equals(first, second);
        }

        public static Boolean operator !=(SymbolsPaletteCustomFolderInsertMethod first, SymbolsPaletteCustomFolderInsertMethod second)
        {
            return !Equals(first, second);
        }

        #endregion ### == and != operators ...

        #region ### GetHashCode ...

        /// <summary>
        /// Get hash code of the instance
        /// </summary>
        /// <returns>Hash code</returns>
        public override Int32 GetHashCode()
        {
            var hash = 7;                               // use the specific class member to make the instance unique
            // Each step multiplies by 3 and XORs in one member; a null member adds 0, matching
            // Compare, which treats two nulls as equal.
            hash = hash * 3 ^ (Name     != null ? Name.GetHashCode()    : 0);
            hash = hash * 3 ^ (Value    != null ? Value.GetHashCode()   : 0);
            return hash;
        }

        #endregion ### GetHashCode ...
    }
}
