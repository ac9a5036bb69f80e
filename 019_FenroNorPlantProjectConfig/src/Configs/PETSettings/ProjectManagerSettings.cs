/*
 * Gathers the project manager switches, the three drawing property names with their previous
 * values, and nested UI and collaboration settings. The name getters fall back to fixed default
 * names when the stored value is null or empty. Change detection combines a sticky _hasChanges
 * flag, a value comparison with the snapshot in SaveCopy, and a check of each current name against
 * its previous one. Clone and AssignFrom copy every member, clone the nested settings so that no
 * nested objects are shared, and log then rethrow failures.
 */
using FenroNor.PlantToolLogger;
using System;
using System.Collections.Generic;
using Autodesk.ProcessPower.ProjectManager;
using FenroNor.PlantToolsCommon;

namespace FenroNor.PlantProjectConfig.Configs.PETSettings
{
    public class ProjectManagerSettings
    {
        string _drawingPropertyCategory;
        string _drawingPropertVersion;
        string _drawingPropertyRevision;

        /// <summary>
        /// Sticky marker: once HasChanges finds a renamed property, this stays true until a caller
        /// sets HasChanges to false.
        /// </summary>
        private bool _hasChanges;

        static log4net.ILog Log { get { return LogHelper.Log(); } }

        /// <summary>
        /// The three Default names below are the fallbacks returned by the name properties.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public string DefaultDrawingPropertyGroup { get; } = "PlantTools";
        [System.Xml.Serialization.XmlIgnore]
        public string DrawingPropertyNodeDisplay { get; } = "PlantTools_PPM_NodeDisplay";
        [System.Xml.Serialization.XmlIgnore]
        public string DefaultDrawingPropertyCategory { get; } = "PlantTools_PPM_Category";
        [System.Xml.Serialization.XmlIgnore]
        public string DefaultDrawingPropertVersion { get; } = "PlantTools_PPM_Version";
        [System.Xml.Serialization.XmlIgnore]
        public string DefaultDrawingPropertyRevision { get; } = "PlantTools_PPM_Revision";

        public bool PlantProjectManagerOpen { get; set; } = true;

        public bool ADSKProjectManagerClose { get; set; }
        public bool ShowSettingFiles { get; set; }
        public bool AlwaysSaveAndCloseEditDrawing { get; set; }
        public ProjectManagerUiSettings UiSettings { get; set; } = new ProjectManagerUiSettings();

        public ProjectManagerCollaborationSettings CollaborationSettings { get; set; } = new ProjectManagerCollaborationSettings();

        /// <summary>
        /// Never returns null or empty: when nothing is stored, for example after assigning null or
        /// "", the getter yields DefaultDrawingPropertyCategory. The version and revision names
        /// work the same way.
        /// </summary>
        public string DrawingPropertyCategory
        {
            get
            {
                if (!String.IsNullOrEmpty(_drawingPropertyCategory)) return _drawingPropertyCategory;
                return DefaultDrawingPropertyCategory;
            }
            set { _drawingPropertyCategory = value; }
        }
        /// <summary>
        /// Raw stored value with no fallback, so a null here differs from the current name, which
        /// is never null.
        /// </summary>
        public string PreviousDrawingPropertyCategory { get; set; }

        public string DrawingPropertVersion
        {
            get
            {
              if (!String.IsNullOrEmpty(_drawingPropertVersion)) return _drawingPropertVersion;
              return DefaultDrawingPropertVersion;
            }
            set { _drawingPropertVersion = value; }
        }
        public string PreviousDrawingPropertVersion { get; set; }

        public string DrawingPropertyRevision
        {
            get
            {
                if (!String.IsNullOrEmpty(_drawingPropertyRevision)) return _drawingPropertyRevision;
                return DefaultDrawingPropertyRevision;
            }
            set { _drawingPropertyRevision = value; }
        }
        public string PreviousDrawingPropertyRevision { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public bool HasChanges
        {
            // With no snapshot and the flag unset, the result is false, while the nested settings
            // classes report true without a snapshot.
            get
            {
                // Taken only when the flag is unset and the values equal the snapshot; == gives
                // false when SaveCopy is null.
                if (_hasChanges == false && this == SaveCopy)
                {
                    // Compares the current names, defaults included, with the previous ones.
                    // Example: on a fresh object whose previous names are all null,
                    // DrawingPropertyCategory returns the default, which differs from null, so
                    // true is returned.
                    if (this.DrawingPropertyCategory != this.PreviousDrawingPropertyCategory ||
                        this.DrawingPropertVersion != this.PreviousDrawingPropertVersion ||
                        this.DrawingPropertyRevision != this.PreviousDrawingPropertyRevision)
                    {
                        // Assigning inside the return makes the result stick for later calls, even
                        // after the names are brought back in line.
                        return _hasChanges = true;
                    }

                    return AreTablesMissing();
                }
                else
                {
                    // Also reached when values differ from the saved copy or no copy exists; with
                    // the flag unset, an existing saved copy means the values differ from it, which
                    // counts as a change without setting the flag.
                    return _hasChanges || (object)SaveCopy != null;
                }
            }
            // Setting false clears the sticky flag but leaves SaveCopy alone, so differences from
            // the snapshot still count.
            set { _hasChanges = value; }
        }

        public bool AreTablesMissing()
        {
            return false;
        }

        public bool HasErrors()
        {
            return false;
        }
        /// <summary>
        /// The snapshot carries its own snapshot from Clone(true), so HasChanges on it finds equal
        /// values and goes on to the name check.
        /// </summary>
        public void MakeSaveCopy()
        {
            SaveCopy = Clone(true);
        }
        public bool IsValid()
        {
            return true;
        }

        public ProjectManagerSettings Clone(bool makeSaveCopy = false)
        {
            var clone = new ProjectManagerSettings();
            try
            {
                clone.AssignFrom(this, makeSaveCopy);
                if (makeSaveCopy)
                {
                    clone.SaveCopy = new ProjectManagerSettings();
                    clone.SaveCopy.AssignFrom(this);
                }
                return clone;
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }
        
        /// <summary>
        /// Nested settings are cloned rather than shared, and null stays null; the clones have no
        /// SaveCopy of their own. Names are read through the getters, so an unset current name is
        /// written as its default. The sticky flag and SaveCopy are not copied.
        /// </summary>
        public void AssignFrom(ProjectManagerSettings src, bool makeSaveCopy = false)
        {
            try
            {
                PlantProjectManagerOpen = src.PlantProjectManagerOpen;
                ADSKProjectManagerClose = src.ADSKProjectManagerClose;
                ShowSettingFiles = src.ShowSettingFiles;
                AlwaysSaveAndCloseEditDrawing = src.AlwaysSaveAndCloseEditDrawing;
                UiSettings = src.UiSettings != null ? src.UiSettings.Clone() : null;
                CollaborationSettings = src.CollaborationSettings != null ? src.CollaborationSettings.Clone() : null;
                DrawingPropertyCategory =  src.DrawingPropertyCategory.StringCopy();
                PreviousDrawingPropertyCategory = src.PreviousDrawingPropertyCategory.StringCopy();
                DrawingPropertVersion = src.DrawingPropertVersion.StringCopy();
                PreviousDrawingPropertVersion = src.PreviousDrawingPropertVersion.StringCopy();
                DrawingPropertyRevision = src.DrawingPropertyRevision.StringCopy();
                PreviousDrawingPropertyRevision = src.PreviousDrawingPropertyRevision.StringCopy();
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Reads the HasChanges property, which can set the sticky flag as a side effect;
        /// prjDbChanges keeps its incoming value.
        /// </summary>
        public bool ApplyChanges(Project prj, bool isLastPrj, ref bool prjDbChanges, Dictionary<string, object> valueSave)
        {
            var needsRefresh = HasChanges;
            var prjChanges = false;
            prjDbChanges |= prjChanges;
            return needsRefresh;
        }

        /// <summary>
        /// Nested settings go through their own == operators, which give false for a null left
        /// side, so two objects whose UiSettings are both null compare unequal. Current names
        /// compare through the getters, so a null name and the default name count as equal.
        /// </summary>
        public bool Compare(ProjectManagerSettings second)
        {
            if ((object)second == null) return false;

            return PlantProjectManagerOpen == second.PlantProjectManagerOpen &&
                ADSKProjectManagerClose == second.ADSKProjectManagerClose &&
                ShowSettingFiles == second.ShowSettingFiles &&
                AlwaysSaveAndCloseEditDrawing == second.AlwaysSaveAndCloseEditDrawing &&
                UiSettings == second.UiSettings && 
                CollaborationSettings == second.CollaborationSettings &&
                DrawingPropertyCategory == second.DrawingPropertyCategory &&
                PreviousDrawingPropertyCategory == second.PreviousDrawingPropertyCategory &&
                DrawingPropertVersion == second.DrawingPropertVersion && 
                PreviousDrawingPropertVersion == second.PreviousDrawingPropertVersion &&
                DrawingPropertyRevision == second.DrawingPropertyRevision &&
                PreviousDrawingPropertyRevision == second.PreviousDrawingPropertyRevision;
        }
        /// <summary>
        /// Null-aware: two nulls are equal, one null is not. The operators route through here, so
        /// this == SaveCopy is false when there is no snapshot.
        /// </summary>
        public static new bool Equals(object first, object second)
        {
            if (first == null && second == null) return true;
            if (first == null) return false;
            if (second == null) return false;
            return ((ProjectManagerSettings)first).Compare((ProjectManagerSettings)second);
        }
        public override bool Equals(object second)
        {
            if (second == null) return false;
            return second is ProjectManagerSettings && this.Compare((ProjectManagerSettings)second);
        }
        public static bool operator ==(ProjectManagerSettings first, ProjectManagerSettings second)
        {
            return ProjectManagerSettings.Equals((object)first, (object)second);
        }
        public static bool operator !=(ProjectManagerSettings first, ProjectManagerSettings second)
        {
            return !ProjectManagerSettings.Equals((object)first, (object)second);
        }
        /// <summary>
        /// Uses the same twelve members as Compare, so equal objects hash alike. The current-name
        /// getters cannot return null, so only the previous names and nested settings can take the
        /// 0 branch.
        /// </summary>
        public override int GetHashCode()
        {
            return (((((((((((7 * 3 ^ this.PlantProjectManagerOpen.GetHashCode()) * 3 ^ this.ADSKProjectManagerClose.GetHashCode()) * 3 ^ this.ShowSettingFiles.GetHashCode()) * 3 ^
                this.AlwaysSaveAndCloseEditDrawing.GetHashCode()) * 3 ^ (this.UiSettings != null ?  this.UiSettings.GetHashCode() : 0)) * 3 ^ 
                (this.CollaborationSettings != null ? this.CollaborationSettings.GetHashCode() : 0)) * 3 ^ (this.DrawingPropertyCategory != null ? this.DrawingPropertyCategory.GetHashCode() : 0)) * 3 ^
                (this.PreviousDrawingPropertyCategory != null ? this.PreviousDrawingPropertyCategory.GetHashCode() : 0)) * 3 ^ (this.DrawingPropertVersion != null ? this.DrawingPropertVersion.GetHashCode() : 0)) * 3 ^
                (this.PreviousDrawingPropertVersion != null ? this.PreviousDrawingPropertVersion.GetHashCode() : 0)) * 3 ^ (this.DrawingPropertyRevision != null ? this.DrawingPropertyRevision.GetHashCode() : 0)) * 3 ^
                (this.PreviousDrawingPropertyRevision != null ? this.PreviousDrawingPropertyRevision.GetHashCode() : 0);
        }

        /// <summary>
        /// Kept out of XML, so a deserialized object starts without a snapshot, and HasChanges is
        /// false until MakeSaveCopy runs or a caller sets it.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public ProjectManagerSettings SaveCopy { get; set; }
    }
}
