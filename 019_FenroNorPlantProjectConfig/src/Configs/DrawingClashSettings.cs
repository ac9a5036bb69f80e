/*
 * Holds the clash detection settings for one drawing: its file name, kept in two path formats, and
 * a list of handle pairs whose clashes are ignored. Handle pairs match regardless of order, so (5,
 * 9) and (9, 5) count as the same clash when adding, removing, looking up and comparing. Change
 * tracking works like this: MakeSaveCopy stores a Clone, and HasChanges later compares the live
 * object with that copy through the overloaded != operator, the static Equals and Compare.
 * Equality and the hash code look only at the ignored clash list; the file name takes no part in
 * them.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using FenroNor.PlantProjectConfig.Utilities;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantProjectConfig.Configs.ClashSettings;

namespace FenroNor.PlantProjectConfig.Configs
{
    /// <summary>
    /// Settings for a specific drawing used in clash detection
    /// </summary>
    public class DrawingClashSettings
    {
        /// <summary>
        /// Passed by reference to PathVariablesUtilities on every read and write of the file name,
        /// so those helpers can update it.
        /// </summary>
        private bool _hasFilePathChanges = false;

        /// <summary>
        /// Internal-format file name. Its property is XmlIgnore, so only DrawingFileName is written
        /// to XML.
        /// </summary>
        private string _drawingFileNameInternal;

        private string _drawingFileName;

        private List<HandlePair> _ignoredClashes = new List<HandlePair>();

        public DrawingClashSettings()
        {
        }

        #region File Paths

        [XmlIgnore]
        public string DrawingFileNameInternal
        {
            get { return _drawingFileNameInternal; }
            // Both setters call the same helper, which fills both stored formats at once. The true
            // or false argument tells it which format the incoming value is in.
            set { PathVariablesUtilities.SetFileNameFormats(value, true, out _drawingFileName, out _drawingFileNameInternal, ref _hasFilePathChanges); }
        }

        public string DrawingFileName
        {
            // Each read passes the stored value through GetFileNameFormats instead of returning
            // the field directly.
            get { return PathVariablesUtilities.GetFileNameFormats(_drawingFileName, false, ref _hasFilePathChanges); }
            set { PathVariablesUtilities.SetFileNameFormats(value, false, out _drawingFileName, out _drawingFileNameInternal, ref _hasFilePathChanges); }
        }

        #endregion

        #region Ignored Clashes

        public List<HandlePair> IgnoredClashes
        {
            get { return _ignoredClashes; }
            // Null is replaced by an empty list, so _ignoredClashes is never null and the index
            // search needs no null check. A non-null list is kept by reference, not copied.
            set
            {
                if (value is null)
                    _ignoredClashes = new List<HandlePair>();
                else
                    _ignoredClashes = value;
            }
        }

        internal void AddIgnoredClash(long handle1, long handle2)
        {
            // Because the search ignores handle order, adding (9, 5) after (5, 9) adds nothing.
            if (GetClashIndex(handle1, handle2) == -1)  // Not already there
                _ignoredClashes.Add(new HandlePair(handle1, handle2));
        }

        internal void RemoveIgnoredClash(long handle1, long handle2)
        {
            // Removes only the first matching pair. A list built only through AddIgnoredClash
            // holds at most one match.
            var index = GetClashIndex(handle1, handle2);
            if (index >= 0)
                _ignoredClashes.RemoveAt(index);
        }

        internal bool IsClashIgnored(long handle1, long handle2)
        {
            return GetClashIndex(handle1, handle2) != -1;
        }

        /// <summary>
        /// Returns the index to the passed handles in the IgnoreClashes array, or -1 if not found
        /// </summary>
        /// <param name="handle1"></param>
        /// <param name="handle2"></param>
        /// <returns></returns>
        private int GetClashIndex(long handle1, long handle2)
        {
            // Linear scan, so each add, remove or lookup takes time proportional to the number of
            // ignored clashes.
            for (int i = 0; i < _ignoredClashes.Count; i++)
            {
                HandlePair entry = _ignoredClashes[i];
                if (entry.Handle1 == handle1 && entry.Handle2 == handle2 ||
                    entry.Handle1 == handle2 && entry.Handle2 == handle1)
                {
                    return i;
                }
            }

            return -1;  // Not there
        }

        #endregion

        #region Enhancements

        /// <summary>
        /// Snapshot used by HasChanges. Like IsLoaded, it is excluded from XML.
        /// </summary>
        [XmlIgnore]
        public DrawingClashSettings SaveCopy { get; set; } = null;

        [XmlIgnore]
        public bool IsLoaded { get; set; } = false;

        /// <summary>
        /// Returns true if there are changes to be saved
        /// </summary>
        /// <returns></returns>
        public bool HasChanges()
        {
            // Before any snapshot exists, SaveCopy is null and != against null yields true, so the
            // object reports changes until MakeSaveCopy has run.
            return this != SaveCopy || AreTablesMissing();
        }


        /// <summary>
        /// Returns true if any data is missing (as in assignment 'SomeSetting = null')
        /// </summary>
        /// <returns></returns>
        public bool AreTablesMissing()
        {
            // Test if any data is missing
            return false;
        }

        /// <summary>
        /// Returns true if not all data are valid (as in wrong data format). 
        /// This does not test First Validate by having signs in the wrong place, like removing an "=" from an equation.
        /// </summary>
        /// <returns></returns>
        public bool HasErrors()
        {
            // Extend for other variables
            return false;
        }

        public void MakeSaveCopy()
        {
            // Clone builds a separate instance with its own list, so later adds and removes here
            // do not alter the snapshot.
            SaveCopy = Clone(true);
        }

        public bool IsValid()
        {
            return true;
        }

        public DrawingClashSettings Clone(bool makeSaveCopy = false)
        {
            DrawingClashSettings newGeneralSettings = new DrawingClashSettings();
            newGeneralSettings.AssignFrom(this, makeSaveCopy);
            return newGeneralSettings;
        }

        /// <summary>
        /// Copies the file name and rebuilds the ignored list with one cloned entry per pair; null
        /// entries stay null. The target list is replaced only when the source list is non-null.
        /// </summary>
        public void AssignFrom(DrawingClashSettings src, bool makeSaveCopy = false)
        {
            // Going through the DrawingFileName getter and setter makes PathVariablesUtilities
            // recompute both stored formats.
            DrawingFileName = src.DrawingFileName.StringCopy();

            if (src.IgnoredClashes != null)
            {
                IgnoredClashes = new List<HandlePair>();
                foreach (var clashHandles in src.IgnoredClashes)
                {
                    IgnoredClashes.Add(clashHandles?.Clone());
                }
            }
        }


        public bool Compare(DrawingClashSettings second)
        {
            if (second is null)
                return false;

            // The lists must have the same count. Each entry here must then be found in the other
            // list in either handle order, and must also pass HandlePair's != test against the
            // entry found.
            if (IgnoredClashes != null && second.IgnoredClashes != null)
            {
                if (IgnoredClashes.Count != second.IgnoredClashes.Count)
                    return false;

                foreach (var baseHandlePair in IgnoredClashes)
                {
                    HandlePair retrivedEntry = second.IgnoredClashes
                        .FirstOrDefault(o => 
                            o.Handle1 == baseHandlePair.Handle1 && o.Handle2 == baseHandlePair.Handle2 ||
                            o.Handle1 == baseHandlePair.Handle2 && o.Handle2 == baseHandlePair.Handle1);

                    if (retrivedEntry == null || baseHandlePair != retrivedEntry)
                        return false;
                }
            }
            else if (IgnoredClashes is null && second.IgnoredClashes != null ||
                IgnoredClashes != null && second.IgnoredClashes is null)
            {
                return false;
            }
            return true;
        }


        /// <summary>
        /// Both null is equal and exactly one null is unequal. Otherwise both arguments are cast,
        /// so passing any other type throws InvalidCastException.
        /// </summary>
        public static bool Equals(object first, object second)
        {
            if (first is null)
            {
                if (second is null)
                    return true;
                // Else
                return false;
            }

            // first is not null
            return second != null && ((DrawingClashSettings)first).Compare((DrawingClashSettings)second);
        }

        /// <summary>
        /// Checks the type first, so unlike the static Equals it returns false for other types
        /// instead of throwing.
        /// </summary>
        public override bool Equals(object second)
        {
            if (second is null)
                return false;

            if (!(second is DrawingClashSettings))
                return false;

            return Compare(second as DrawingClashSettings);
        }

        /// <summary>
        /// Routes through the static Equals, which tests with "is null", so "x == null" does not
        /// call this operator again.
        /// </summary>
        public static bool operator ==(DrawingClashSettings first, DrawingClashSettings second)
        {
            return Equals(first, second);
        }

        public static bool operator !=(DrawingClashSettings first, DrawingClashSettings second)
        {
            return !Equals(first, second);
        }

        public override int GetHashCode()
        {
            // Starts at 7 and folds in each ignored pair's hash, multiplying by 3 before each XOR.
            // Only the list is used, in line with Compare.
            int hash = 7;

            if (IgnoredClashes != null)
            {
                foreach (HandlePair ignoredClash in IgnoredClashes)
                {
                    hash = hash * 3 ^ ignoredClash?.GetHashCode() ?? 0;
                }
            }

            return hash;
        }
        #endregion
    }
}
