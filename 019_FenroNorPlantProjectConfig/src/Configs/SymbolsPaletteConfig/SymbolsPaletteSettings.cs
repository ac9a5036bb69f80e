/*
 * Holds the symbol palette's display options as one XML-serializable object: startup opening,
 * caption style, class and custom-class visibility, hidden-image opacity and image copying. It is
 * reached through the static Instance. XmlSerializer consults the ShouldSerialize methods, so most
 * options are written only when they differ from their defaults. Change tracking works by
 * snapshot: MakeSaveCopy stores a Clone in SaveCopy, and HasChanges compares the live object with
 * it through the overloaded != operator, which ends in the field-by-field Compare. Each
 * constructor call also takes over the static instance, which Clone hands back when it copied the
 * instance itself.
 */
using System.Xml.Serialization;
using FenroNor.PlantProjectConfig.Configs.SymbolsPalette.Enum;
using FenroNor.PlantToolLogger;
using Autodesk.ProcessPower.ProjectManager;
using log4net;
using System.Collections.Generic;

namespace FenroNor.PlantProjectConfig.Configs.SymbolsPaletteConfig
{   
    public class SymbolsPaletteSettings
    {
        /// <summary>
        /// Snapshot taken by MakeSaveCopy; while it is null, HasChanges reports true, because !=
        /// against null is true.
        /// </summary>
        private SymbolsPaletteSettings _saveCopy;
        /// <summary>
        /// Fetches the logger from LogHelper on each use; Clone and AssignFrom log through it
        /// before rethrowing.
        /// </summary>
        private static ILog Log => LogHelper.Log();
        public static readonly System.Guid _settingsId = new System.Guid("E52E87F0-2736-47BE-A3F8-2350C42D05A1");

        private static SymbolsPaletteSettings _instance = null;

        /// <summary>
        /// These defaults pair with the ShouldSerialize methods below: a value reaches the XML only
        /// when it differs from its initializer here, so changing a default also changes what an
        /// omitted entry means on load.
        /// </summary>
        public bool OpenOnStartup { get; set; } = true;
        public bool ShowOnlyGraphical { get; set; } = true;

        [XmlAttribute("showUserDefinedDisplayName")]
        public bool ShowUserDefinedDisplayName { get; set; } = true;

        /// <summary>
        /// Has no ShouldSerialize method, so it is written on every save; Compare checks it with
        /// exact double equality.
        /// </summary>
        public double ClassHiddenImageOpacity { get; set; } = 0.4;
        public bool ShowClassTypeSymbol { get; set; } = true;
        
        public bool ShowCustomClasses { get; set; } = true;

        /// <summary>
        /// Also has no ShouldSerialize method, so this attribute is always written.
        /// </summary>
        [XmlAttribute("copySymbolsImagesAlwaysToProject")]
        public bool CopySymbolsImagesAlwaysToProject { get; set; } = true;

        public SymbolsPaletteSettings()
        {
            // Every construction replaces the shared instance, including the temporary objects
            // made by Clone and MakeSaveCopy; only a clone of the shared instance gives it back
            // to Instance afterwards.
            _instance = this;
        }

        /// <summary>
        /// Returns whichever object was constructed last, because each constructor overwrites
        /// _instance; a new object is made only when none exists yet.
        /// </summary>
        public static SymbolsPaletteSettings Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new SymbolsPaletteSettings();
                }
                return _instance;
            }
        }

        /// <summary>
        /// XmlSerializer calls ShouldSerializeX before writing X; returning !OpenOnStartup writes
        /// the element only when it is false, e.g. the default true is omitted and a later load
        /// falls back to the initializer.
        /// </summary>
        public bool ShouldSerializeOpenOnStartup()
        {
            return !OpenOnStartup;
        }
        public bool ShouldSerializeShowOnlyGraphical()
        {
            return !ShowOnlyGraphical;
        }
        
        /// <summary>
        /// Defaults to false, so the paired method writes it only when it is true.
        /// </summary>
        public bool CloseToolPalette { get; set; }  = false;
        public bool ShouldSerializeCloseToolPalette()
        {
            return CloseToolPalette;
        }

        [XmlAttribute("symbolCaption")]
        public SymbolCaptionType SymbolCaption { get; set; } = SymbolCaptionType.None;
        /// <summary>
        /// Writes symbolCaption only for values other than None, which is the initializer.
        /// </summary>
        public bool ShouldSerializeSymbolCaption()
        {
            return SymbolCaption != SymbolCaptionType.None;
        }

        public bool ShouldSerializeShowUserDefinedDisplayName()
        {
            return !ShowUserDefinedDisplayName;
        }

        public bool ShouldSerializeShowClassTypeSymbol()
        {
            return !ShowClassTypeSymbol;
        }

        public bool ShouldSerializeShowCustomClasses()
        {
            return !ShowCustomClasses;
        } 

        [XmlAttribute("showPropertiesMigrated")]
        public bool ShowPropertiesMigrated { get; set; } = false;
        /// <summary>
        /// Written only when true, the reverse of the display flags above whose default is true.
        /// </summary>
        public bool ShouldSerializeShowPropertiesMigrated()
        {
            return ShowPropertiesMigrated;
        }
        
        /// <summary>
        /// The != operator routes through the static Equals to Compare, so a null SaveCopy yields
        /// true; AreTablesMissing is consulted only when the snapshot matches, and it returns
        /// false.
        /// </summary>
        public bool HasChanges()
        {
            bool res =  this != SaveCopy;
            if (!res)
            {
                res = AreTablesMissing();
            }
            return res;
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
        /// Stores a clone of the current values as the baseline for HasChanges; after this call
        /// HasChanges is false until a compared value changes.
        /// </summary>
        public void MakeSaveCopy()
        {
            SaveCopy = Clone(true);
        }
        public bool IsValid()
        {
            return true;
        }

        /// <summary>
        /// Returns a new object holding this object's ten values; any exception is logged and
        /// rethrown.
        /// </summary>
        public SymbolsPaletteSettings Clone(bool makeSaveCopy = false)
        {
            // Must be read before the first new SymbolsPaletteSettings() below, because that
            // construction would already make this comparison false.
            bool isInstance = ReferenceEquals(_instance, this);
            SymbolsPaletteSettings res = new SymbolsPaletteSettings();
            try
            {
                res.AssignFrom(this, makeSaveCopy);

                if (makeSaveCopy)
                {
                    // With makeSaveCopy, the clone gets its own snapshot holding the same values,
                    // so the clone's HasChanges starts out false.
                    res.SaveCopy = new SymbolsPaletteSettings();
                    res.SaveCopy.AssignFrom(this);
                }

                if (isInstance)
                {
                    _instance = this;
                }
                return res;
            }
            catch (System.Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }
        
        /// <summary>
        /// Copies each of the ten values that Compare checks, so after a.AssignFrom(b) the
        /// expression a == b holds; a setting added to the class has to be added here, in Compare
        /// and in GetHashCode together.
        /// </summary>
        public void AssignFrom(SymbolsPaletteSettings src, bool makeSaveCopy = false)
        {
            try
            {
                OpenOnStartup = src.OpenOnStartup;
                ShowOnlyGraphical = src.ShowOnlyGraphical;
                CloseToolPalette = src.CloseToolPalette;
                SymbolCaption = src.SymbolCaption;
                ShowUserDefinedDisplayName = src.ShowUserDefinedDisplayName;
                ShowClassTypeSymbol = src.ShowClassTypeSymbol;
                ShowCustomClasses = src.ShowCustomClasses;
                ShowPropertiesMigrated = src.ShowPropertiesMigrated;
                CopySymbolsImagesAlwaysToProject = src.CopySymbolsImagesAlwaysToProject;
                ClassHiddenImageOpacity = src.ClassHiddenImageOpacity;
            }
            catch (System.Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Reports HasChanges without writing anything; changedSettings is false, so prjDbChanges
        /// comes back with the value it had on entry.
        /// </summary>
        public bool ApplyChanges(Project prj, bool isLastPrj, ref bool prjDbChanges, Dictionary<string, object> valueSave)
        {
            bool hasChanges = HasChanges();
            bool changedSettings = false;
            prjDbChanges = prjDbChanges || changedSettings;
            return hasChanges;
        }

        /// <summary>
        /// Compares all ten settings, and a null argument gives false; the cast to object turns the
        /// null test into a plain reference check instead of a call into the overloaded ==.
        /// </summary>
        public bool Compare(SymbolsPaletteSettings second)
        {
            if ((object)second == null)
            {
                return false;
            }
            return OpenOnStartup == second.OpenOnStartup
                && ShowOnlyGraphical == second.ShowOnlyGraphical
                && SymbolCaption == second.SymbolCaption
                && ShowUserDefinedDisplayName == second.ShowUserDefinedDisplayName
                && ShowClassTypeSymbol == second.ShowClassTypeSymbol
                && ShowCustomClasses == second.ShowCustomClasses
                && ShowPropertiesMigrated == second.ShowPropertiesMigrated
                && CopySymbolsImagesAlwaysToProject == second.CopySymbolsImagesAlwaysToProject
                && CloseToolPalette == second.CloseToolPalette
                && ClassHiddenImageOpacity == second.ClassHiddenImageOpacity;
        }

        /// <summary>
        /// Hides object.Equals(object, object), so the operators below bind to this version: two
        /// nulls are equal, one null is not, and otherwise both arguments are cast and Compare
        /// decides.
        /// </summary>
        public static new bool Equals(object first, object second)
        {
            if (first == null && second == null)
            {
                return true;
            }
            if (first == null)
            {
                return false;
            }
            if (second == null)
            {
                return false;
            }
            return ((SymbolsPaletteSettings)first).Compare((SymbolsPaletteSettings)second);
        }

        public override bool Equals(object second)
        {
            if (second == null)
            {
                return false;
            }
            if (second is SymbolsPaletteSettings == false)
            {
                return false;
            }
            return Compare((SymbolsPaletteSettings)second);
        }

        public static bool operator ==(SymbolsPaletteSettings first, SymbolsPaletteSettings second)
        {
            return Equals(first, second);
        }

        public static bool operator !=(SymbolsPaletteSettings first, SymbolsPaletteSettings second)
        {
            return !Equals(first, second);
        }

        /// <summary>
        /// Mixes the same ten values that Compare checks, so equal settings give equal hashes; the
        /// seed is 21 (7 * 3), and each step multiplies by 3 and XORs in the next field's hash.
        /// </summary>
        public override int GetHashCode()
        {
            return (((((((((unchecked((7 * 3) ^ OpenOnStartup.GetHashCode())) * 3
                ^ ShowOnlyGraphical.GetHashCode()) * 3
                ^ CloseToolPalette.GetHashCode()) * 3
                ^ SymbolCaption.GetHashCode()) * 3
                ^ ShowUserDefinedDisplayName.GetHashCode()) * 3
                ^ ShowClassTypeSymbol.GetHashCode()) * 3
                ^ ShowCustomClasses.GetHashCode()) * 3
                ^ ShowPropertiesMigrated.GetHashCode()) * 3
                ^ CopySymbolsImagesAlwaysToProject.GetHashCode()) * 3
                ^ ClassHiddenImageOpacity.GetHashCode();
        }

        /// <summary>
        /// Excluded from the XML, so a saved file holds only the current values and not the
        /// snapshot.
        /// </summary>
        [XmlIgnore]
        public SymbolsPaletteSettings SaveCopy
        {
            get { return _saveCopy; }
            set { _saveCopy = value; }
        }
    }
}
