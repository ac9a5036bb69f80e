/*
 * Describes one insert option for a custom symbol folder: a lowercased file extension, the command
 * that inserts files with that extension, and an ordered list of
 * SymbolsPaletteCustomFolderInsertMethod arguments written as Arguments/Method XML elements. The
 * Arguments getter keeps any Basepoint argument last, so reading, serializing, copying or printing
 * the list all see that order. Clone and AssignFrom build deep copies down to each argument, and
 * MakeSaveCopy keeps one such copy as SaveCopy for later change detection. Compare is the single
 * comparison that the instance Equals, the static Equals and the == and != operators all rely on.
 */
using FenroNor.PlantToolsCommon;
using log4net;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace FenroNor.PlantProjectConfig.Configs.SymbolsPaletteConfig
{
    public class SymbolsPaletteCustomFolderInsertOption
    {
        #region ### Properties ...

        /// <summary>
        /// Deep copy taken by MakeSaveCopy; the copy's own SaveCopy is never set by Clone and stays
        /// null.
        /// </summary>
        private SymbolsPaletteCustomFolderInsertOption      _saveCopy;
        private String                                      _extension;
        /// <summary>
        /// Backing list for Arguments; HasArguments reads it directly, so checking for content does
        /// not trigger the Basepoint reordering done by the getter.
        /// </summary>
        private List<SymbolsPaletteCustomFolderInsertMethod> _arguments;
        private static ILog Log => PlantToolLogger.LogHelper.Log();

        #endregion ### Properties ...

        #region ### .ctor ...

        /// <summary>
        /// Default constructor
        /// </summary>
        public SymbolsPaletteCustomFolderInsertOption() { }

        /// <summary>
        /// Values go through the property setters, so the extension is lowercased, while the
        /// arguments list is stored as the given reference and is not copied.
        /// </summary>
        public SymbolsPaletteCustomFolderInsertOption(String extension, String command, List<SymbolsPaletteCustomFolderInsertMethod> arguments)
        {
            Extension = extension;
            Command = command;
            Arguments = arguments;
        }

        #endregion ### .ctor ...

        #region ### XML properties ...

        /// <summary>
        /// Processable extension
        /// </summary>
        [XmlAttribute("extension")]
        public String Extension
        {
            get => _extension;
            // Lowercased on every assignment, including XML deserialization, so Compare and
            // GetHashCode treat "DWG" and "dwg" alike; null stays null.
            set => _extension = value?.ToLower();
        }

        /// <summary>
        /// Command to insert custom object
        /// </summary>
        public String Command
        {
            get;
            set;
        }

        /// <summary>
        /// Arguments for the insert command
        /// </summary>
        [XmlArray("Arguments")]
        [XmlArrayItem(typeof(SymbolsPaletteCustomFolderInsertMethod), ElementName = "Method")]
        public List<SymbolsPaletteCustomFolderInsertMethod> Arguments
        {
            get
            {
                // Null or empty lists are returned unchanged.
                if (HasArguments)
                {
                    // Only the first entry whose name matches Basepoint per
                    // SymbolsPaletteCustomFolder.IsEqualKey is moved. Example: [Basepoint, Scale,
                    // Rotation] has the match at index 0, and 0 + 1 != 3, so the list becomes
                    // [Scale, Rotation, Basepoint]; a list that already ends with it is left as
                    // is.
                    var baseSymbol = _arguments.FirstOrDefault(o => SymbolsPaletteCustomFolder.IsEqualKey(o.Name, "Basepoint"));
                    if (baseSymbol != null && _arguments.IndexOf(baseSymbol) + 1 != _arguments.Count)
                    {
                        // A new list replaces _arguments, so a reference obtained before the
                        // reorder no longer reflects the property.
                        var normal = new List<SymbolsPaletteCustomFolderInsertMethod>();
                        foreach (var argument in _arguments)
                            if (argument != baseSymbol)
                                normal.Add(argument);
                        normal.Add(baseSymbol);
                        _arguments = normal;
                    }
                }
                return _arguments;
            }
            set => _arguments = value;
        }

        #endregion ### XML properties ...

        #region ### additional properties ...

        /// <summary>
        /// Is CustomFolder instance "with value"?
        /// </summary>
        [XmlIgnore]
        public Boolean HasArguments => _arguments != null && _arguments.Count > 0;

        /// <summary>
        /// Check properties for errors
        /// </summary>
        [XmlIgnore]
        public Boolean HasErrors => false;

        /// <summary>
        /// Stores save copy after reading database
        /// </summary>
        [XmlIgnore]
        public SymbolsPaletteCustomFolderInsertOption SaveCopy
        {
            get => _saveCopy;
            set => _saveCopy = value;
        }

        /// <summary>
        /// Make save copy of data to use it later to compare with changes
        /// </summary>
        public void MakeSaveCopy()
        {
            SaveCopy = Clone(makeSaveCopy: true);
        }

        #endregion ### additional properties ...

        #region ### Copy functions ...

        /// <summary>
        /// Create a copy of CustomFolderInsertOption instance with all subtables, too
        /// </summary>
        /// <returns>Copy</returns>
        public SymbolsPaletteCustomFolderInsertOption Clone(Boolean makeSaveCopy = false)
        {
            var copy = new SymbolsPaletteCustomFolderInsertOption();
            copy.AssignFrom(this, makeSaveCopy);
            return copy;
        }

        /// <summary>
        /// Assign properties with deep copy of CustomFolderInsertOption
        /// </summary>
        /// <param name="src">Source with properties</param>
        /// <param name="makeSaveCopy">Save copy after creation?</param>
        public void AssignFrom(SymbolsPaletteCustomFolderInsertOption src, Boolean makeSaveCopy = false)
        {
            Extension = src.Extension.StringCopy();
            Command = src.Command.StringCopy();

            // Reading src.Arguments may reorder the source first, so the copy receives Basepoint
            // last; an empty source list leaves Arguments null on the copy.
            Arguments = null;
            if (src.Arguments != null && src.Arguments.Count > 0)
            {
                Arguments = new List<SymbolsPaletteCustomFolderInsertMethod>();
                // Every argument is cloned with makeSaveCopy passed down, so the two lists share
                // no elements.
                foreach (var method in src.Arguments)
                    Arguments.Add(method.Clone(makeSaveCopy));
            }
        }

        #endregion ### Copy functions ...

        #region ### Override functions ...

        /// <summary>
        /// Override ToString()
        /// </summary>
        /// <returns>Textual instance description</returns>
        public override String ToString()
        {
            return $"{base.ToString()}: <{Extension}>, <{Command}>, Arguments: {Arguments?.Count ?? 0}";
        }

        /// <summary>
        /// Compare instance with another one
        /// </summary>
        /// <param name="second">The other one</param>
        /// <returns>Comparison result</returns>
        public Boolean Compare(SymbolsPaletteCustomFolderInsertOption second)
        {
            if (second == null)
                return false;

            // String != is an ordinal, case-sensitive comparison; the extension is already
            // lowercase from its setter.
            if (Extension != second.Extension)
                return false;
            if (Command != second.Command)
                return false;
            // A null list and an empty list both give HasArguments false and skip the block below,
            // so they count as equal.
            if (HasArguments != second.HasArguments)
                return false;

            if (Arguments != null && second.Arguments != null)
            {
                if (Arguments.Count != second.Arguments.Count)
                    return false;
                // Order is ignored: with equal counts, each argument of second must be found in
                // this list through the Equals of SymbolsPaletteCustomFolderInsertMethod, which
                // compares Name and Value.
                foreach (var method in second.Arguments)
                    if (!Arguments.Contains(method))
                        return false;
            }
            return true;
        }

        #endregion ### Override functions ...

        #region ### == and != operators ...

        /// <summary>
        /// Static helper behind == and !=; its null checks run on Object, so they do not recurse
        /// into the overloaded operators. Non-null arguments are cast directly and throw
        /// InvalidCastException if they are not SymbolsPaletteCustomFolderInsertOption instances.
        /// </summary>
        public static Boolean Equals(Object first, Object second)
        {
            if (first == null && second == null)
                return true;

            if (first == null)
                return false;
            if (second == null)
                return false;

            var firstInstance = (SymbolsPaletteCustomFolderInsertOption)first;
            var secondInstance = (SymbolsPaletteCustomFolderInsertOption)second;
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

            // The is check rejects other types with false instead of throwing, unlike the static
            // Equals.
            return second is SymbolsPaletteCustomFolderInsertOption && Compare((SymbolsPaletteCustomFolderInsertOption)second);
        }

        #endregion ### equality functions ...

        #region ### == and != operators ...

        public static Boolean operator ==(SymbolsPaletteCustomFolderInsertOption first, SymbolsPaletteCustomFolderInsertOption second)
        {
            return Equals(first, second);
        }

        public static Boolean operator !=(SymbolsPaletteCustomFolderInsertOption first, SymbolsPaletteCustomFolderInsertOption second)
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
            // Multiplication binds tighter than ^, so each step is (hash * 3) ^ memberHash; with
            // both strings null and no arguments the result is 7 * 3 = 21, then 21 * 3 = 63.
            hash = hash * 3 ^ (Extension    != null ? Extension.GetHashCode() : 0);
            hash = hash * 3 ^ (Command      != null ? Command.GetHashCode()   : 0);
            // Arguments are folded in list order, after the Basepoint reordering done by the
            // getter.
            if (Arguments != null)
                foreach (var method in Arguments)
                    hash = hash * 3 ^ (method   != null ? method.GetHashCode()  : 0);
            return hash;
        }

        #endregion ### GetHashCode ...
    }
}
