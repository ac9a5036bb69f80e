/*
 * Holds the project manager window layout: two panel widths, a collapsed state, a base width, a
 * reset option and, in a nested class, a palette position and size. Both classes track edits
 * against a snapshot in SaveCopy through operators that take object on the right and treat a null
 * left side as unequal. Copies made by Clone, AssignFrom or the copy constructors get a fresh
 * palette object, so changing a copy's palette leaves the source's untouched.
 */
using FenroNor.PlantToolLogger;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Autodesk.ProcessPower.ProjectManager;

namespace FenroNor.PlantProjectConfig.Configs.PETSettings
{
    public class ProjectManagerUiSettings
    {
        ProjectManagerUiSettings _saveCopy;
        int _treePanelWidth;
        int _tabsPanelWidth;
        bool _collapsed;
        int _baseWidth;
        bool _useResetExtended;
        ProjectManagerUiPaletteSettings _paletteSettings;

        /// <summary>
        /// Widths start at -1 and the palette at zero location and size; UseResetExtended keeps its
        /// default of false.
        /// </summary>
        public ProjectManagerUiSettings()
        {
            this._treePanelWidth = -1;
            this._tabsPanelWidth = -1;
            this._collapsed = false;
            this._baseWidth = -1;
            this._paletteSettings = new ProjectManagerUiPaletteSettings();
        }

        /// <summary>
        /// Copies the values directly and builds a new palette from the source's; a null source or
        /// a null source palette throws NullReferenceException.
        /// </summary>
        public ProjectManagerUiSettings(ProjectManagerUiSettings srcProjectManagerUiSettings)
        {
            this._treePanelWidth = srcProjectManagerUiSettings.TreePanelWidth;
            this._tabsPanelWidth = srcProjectManagerUiSettings.TabsPanelWidth;
            this._collapsed = srcProjectManagerUiSettings.Collapsed;
            this._baseWidth = srcProjectManagerUiSettings.BaseWidth;
            this._useResetExtended = srcProjectManagerUiSettings.UseResetExtended;
            this._paletteSettings = new ProjectManagerUiPaletteSettings(srcProjectManagerUiSettings.PaletteSettings);
        }

        public int TreePanelWidth { get => _treePanelWidth; set { _treePanelWidth = value; } }
        public int TabsPanelWidth { get => _tabsPanelWidth; set { _tabsPanelWidth = value; } }
        public bool Collapsed { get => _collapsed; set { _collapsed = value; } }
        public int BaseWidth { get => _baseWidth; set { _baseWidth = value; } }

        public ProjectManagerUiPaletteSettings PaletteSettings { get => _paletteSettings; set => _paletteSettings = value; }
        public bool UseResetExtended { get => _useResetExtended; set => _useResetExtended = value; }

        /// <summary>
        /// True when there is no snapshot or any value, palette included, differs from it.
        /// </summary>
        public bool HasChanges()
        {
            var changed = this != SaveCopy;
            if (changed == false)
            {
                return AreTablesMissing();
            }
            return changed;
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

        /// <summary>
        /// The clone gets no SaveCopy even with makeSaveCopy, so its HasChanges is true; the
        /// snapshot stored by MakeSaveCopy therefore reports true when asked directly.
        /// </summary>
        public ProjectManagerUiSettings Clone(bool makeSaveCopy = false)
        {
            var clone = new ProjectManagerUiSettings();
            clone.AssignFrom(this, makeSaveCopy);
            return clone;
        }

        /// <summary>
        /// Needs a non-null src palette, since Clone is called on it; assigning a clone keeps the
        /// two objects from sharing one palette. SaveCopy is left as it was.
        /// </summary>
        public void AssignFrom(ProjectManagerUiSettings src, bool makeSaveCopy = false)
        {
            this.TreePanelWidth = src.TreePanelWidth;
            this.TabsPanelWidth = src.TabsPanelWidth;
            this.Collapsed = src.Collapsed;
            this.PaletteSettings = src.PaletteSettings.Clone();
            BaseWidth = src.BaseWidth;
            UseResetExtended = src.UseResetExtended;
        }

        public bool ApplyChanges(Project prj, bool isLastPrj, ref bool prjDbChanges, Dictionary<string, object> valueSave)
        {
            var refreshProject = HasChanges();
            var prjChanges = false;
            prjDbChanges |= prjChanges;
            return refreshProject;
        }

        /// <summary>
        /// Palettes compare through the palette's == operator, which is false when this object's
        /// palette is null.
        /// </summary>
        public bool Compare(ProjectManagerUiSettings second)
        {
            if ((object)second == null) return false;

            return TreePanelWidth == second.TreePanelWidth &&
                TabsPanelWidth == second.TabsPanelWidth &&
                Collapsed == second.Collapsed &&
                PaletteSettings == second.PaletteSettings &&
                BaseWidth == second.BaseWidth &&
                UseResetExtended == second.UseResetExtended;
        }
        /// <summary>
        /// False whenever either argument is null, including when both are; the operators use the
        /// instance Equals instead.
        /// </summary>
        public static new bool Equals(object first, object second)
        {
            if (first == null) return false;
            if (second == null) return false;
            return ((ProjectManagerUiSettings)first).Compare((ProjectManagerUiSettings)second);
        }
        public override bool Equals(object second)
        {
            if (second == null) return false;
            return second is ProjectManagerUiSettings && this.Compare((ProjectManagerUiSettings)second);
        }
        /// <summary>
        /// A null left operand gives false even against null. Otherwise the instance Equals checks
        /// type and values, so a right operand of another type gives false.
        /// </summary>
        public static bool operator ==(ProjectManagerUiSettings first, object second)
        {
            if ((object)first == null) return false;
            return first.Equals(second);
        }
        public static bool operator !=(ProjectManagerUiSettings first, object second)
        {
            if ((object)first == null) return true;
            return !first.Equals(second);
        }
        /// <summary>
        /// Calls PaletteSettings.GetHashCode, so a null palette throws here. The same six members
        /// as Compare feed the hash in a different order. With the defaults, the first steps are
        /// (21 ^ -1) * 3 ^ -1 = -66 ^ -1 = 65.
        /// </summary>
        public override int GetHashCode()
        {
            return (((((7 * 3 ^ this.TreePanelWidth.GetHashCode()) * 3 ^ this.TabsPanelWidth.GetHashCode()) * 3 ^
                this.Collapsed.GetHashCode()) * 3 ^ this.BaseWidth.GetHashCode()) * 3 ^ this.PaletteSettings.GetHashCode()) * 3 ^ this.UseResetExtended.GetHashCode();
        }

        [XmlIgnore]
        public ProjectManagerUiSettings SaveCopy { get => _saveCopy; set => _saveCopy = value; }
    }
    /// <summary>
    /// Point and Size are structs, so every assignment and the copy constructor copy values and two
    /// palettes never share them.
    /// </summary>
    public class ProjectManagerUiPaletteSettings
    {
        ProjectManagerUiPaletteSettings _saveCopy;
        System.Drawing.Point _location;
        System.Drawing.Size _size;

        public ProjectManagerUiPaletteSettings()
        {
            this._location = new System.Drawing.Point();
            this._size = new System.Drawing.Size();
        }

        /// <summary>
        /// A null source throws NullReferenceException.
        /// </summary>
        public ProjectManagerUiPaletteSettings(ProjectManagerUiPaletteSettings srcProjectManagerUiPaletteSettings)
        {
            this._location = srcProjectManagerUiPaletteSettings.Location;
            this._size = srcProjectManagerUiPaletteSettings.Size;
        }

        public System.Drawing.Point Location { get => _location; set { _location = value; } }
        public System.Drawing.Size Size { get => _size; set { _size = value; } }

        public bool HasChanges()
        {
            var changed = this != SaveCopy;
            if (changed == false)
            {
                return AreTablesMissing();
            }
            return changed;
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

        /// <summary>
        /// Like the parent class, gives no nested snapshot, so the clone's HasChanges is true.
        /// </summary>
        public ProjectManagerUiPaletteSettings Clone(bool makeSaveCopy = false)
        {
            var clone = new ProjectManagerUiPaletteSettings();
            clone.AssignFrom(this, makeSaveCopy);
            return clone;
        }

        public void AssignFrom(ProjectManagerUiPaletteSettings src, bool makeSaveCopy = false)
        {
            this.Location = src.Location;
            this.Size = src.Size;
        }

        public bool ApplyChanges(Project prj, bool isLastPrj, ref bool prjDbChanges, Dictionary<string, object> valueSave)
        {
            var refreshProject = HasChanges();
            var prjChanges = false;
            prjDbChanges |= prjChanges;
            return refreshProject;
        }

        public bool Compare(ProjectManagerUiPaletteSettings second)
        {
            if ((object)second == null) return false;

            // Point and Size equality compare both coordinates and both dimensions.
            return Location == second.Location &&
                Size == second.Size;
        }
        public static new bool Equals(object first, object second)
        {
            if (first == null) return false;
            if (second == null) return false;
            return ((ProjectManagerUiPaletteSettings)first).Compare((ProjectManagerUiPaletteSettings)second);
        }
        public override bool Equals(object second)
        {
            if (second == null) return false;
            return second is ProjectManagerUiPaletteSettings && this.Compare((ProjectManagerUiPaletteSettings)second);
        }
        /// <summary>
        /// Same rules as the parent operators: a null left operand is false, otherwise type and
        /// values decide.
        /// </summary>
        public static bool operator ==(ProjectManagerUiPaletteSettings first, object second)
        {
            if ((object)first == null) return false;
            return first.Equals(second);
        }
        public static bool operator !=(ProjectManagerUiPaletteSettings first, object second)
        {
            if ((object)first == null) return true;
            return !first.Equals(second);
        }
        public override int GetHashCode()
        {
            // Uses the same two members as Compare, so equal palettes hash alike.
            return (7 * 3 ^ this.Location.GetHashCode()) * 3 ^
                this.Size.GetHashCode();
        }

        /// <summary>
        /// Kept out of XML, so a deserialized palette starts with no snapshot and HasChanges true.
        /// </summary>
        [XmlIgnore]
        public ProjectManagerUiPaletteSettings SaveCopy { get => _saveCopy; set => _saveCopy = value; }
    }
}
