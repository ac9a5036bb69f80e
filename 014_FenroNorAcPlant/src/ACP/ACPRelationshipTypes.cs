using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using Autodesk.ProcessPower.DataObjects;
using FenroNor.AcPlant.Project;
using FenroNor.ElriTor;
using FenroNor.ElriTor.ACP;
using FenroNor.PlantToolsCommon;

namespace FenroNor.AcPlant.ACP
{
    /// <summary>
    /// The owner/owned class pairs that a project part allows to relate (XML file
    /// <see cref="CalcFileName"/> in the project's PlantTools.zip, or the ACPRelationshipTypes table of an ACP database).
    /// </summary>
    [XmlRoot("ACPRelationshipTypes")]
    public class ACPRelationshipTypes : IACPRelationshipTypes
    {
        public const string TableName = "ACPRelationshipTypes";

        private List<ACPRelationshipType> _saved = new List<ACPRelationshipType>();

        private static string _projectFolderPath;

        /// <summary>The shared instance that loads the relationship types of the parts.</summary>
        public static ACPRelationshipTypes Instance { get; } = new ACPRelationshipTypes();

        public ACPRelationshipTypes()
        {
        }

        public ACPRelationshipTypes(ProjectPartType partType)
        {
            PartType = partType;
        }

        /// <summary>A copy of <paramref name="source"/> (its part, file and types) to edit apart from it.</summary>
        public ACPRelationshipTypes(IACPRelationshipTypes source)
        {
            PartType = source.PartType;
            CalcFileName = source.CalcFileName;
            RelationshipTypes = new List<ACPRelationshipType>(source.RelationshipTypes);
            TakeSavedState();
        }

        /// <summary>The folder of the project whose relationship types file is read or saved: the one set around a use, else the current project's.</summary>
        [XmlIgnore]
        public static string ProjectFolderPath
        {
            get => _projectFolderPath ?? PlantProject_.ProjectFolderPath;
            set => _projectFolderPath = value;
        }

        /// <summary>The P&amp;ID relationship types file of the project in <see cref="ProjectFolderPath"/>.</summary>
        [XmlIgnore]
        public string ProjectPIidRelationshipTypesFileName => ProjectRelationshipTypesFileName(ProjectPartType.PnId);

        /// <summary>
        /// The relationship types file of a part of the project in <see cref="ProjectFolderPath"/>: ACPlantTools/PlantDataManager/<c>&lt;part&gt;RelationshipTypes.xml</c>,
        /// named as the shipped templates for P&amp;ID (PID) and piping (P3D); kept in the project's PlantTools.zip.
        /// </summary>
        public string ProjectRelationshipTypesFileName(ProjectPartType partType) =>
            Path.Combine(ProjectFolderPath ?? string.Empty, StringConstants.ACPlantToolsFolderName, StringConstants.PlantDataManagerFolderName,
                (partType == ProjectPartType.PnId ? "PID" : partType == ProjectPartType.Piping ? "P3D" : partType.ToString()) + "RelationshipTypes.xml");

        /// <summary>
        /// The project's own relationship types file of the part, used as the template of a new ACP database when the project has one; else null:
        /// a temporary copy of the part's file in the project's PlantTools.zip (one file a part, overwritten each time), or the loose file of a project whose tools are not in a zip.
        /// </summary>
        public string ProjectRelationshipTypesTemplateFile(ProjectPartType partType)
        {
            string file = ProjectFolderPath == null ? null : ProjectRelationshipTypesFileName(partType);
            byte[] saved = file == null ? null : new PTZipFileManager(ProjectFolderPath).ReadFileBytesFromZip(file);
            if (saved == null)
            {
                return file != null && File.Exists(file) ? file : null;
            }

            string copy = Path.Combine(Path.GetTempPath(), "PlantTools_" + Path.GetFileName(file));
            File.WriteAllBytes(copy, saved);
            return copy;
        }

        /// <summary>The P&amp;ID relationship types template shipped beside the assemblies.</summary>
        [XmlIgnore]
        public string TemplatePidRelationshipTypesFileName => Path.Combine(Path.GetDirectoryName(typeof(ACPRelationshipTypes).Assembly.Location) ?? string.Empty, "PIDRelationshipTypes.xml");

        /// <summary>The 3D piping relationship types template shipped beside the assemblies.</summary>
        [XmlIgnore]
        public string TemplateP3dRelationshipTypesFileName => Path.Combine(Path.GetDirectoryName(typeof(ACPRelationshipTypes).Assembly.Location) ?? string.Empty, "P3DRelationshipTypes.xml");

        /// <summary>Takes the current relationship types as the saved state, so that Save writes them to the current project's file.</summary>
        public void MakeSaveCopy()
        {
            CalcFileName = ProjectPIidRelationshipTypesFileName;
            TakeSavedState();
        }

        public ProjectPartType PartType { get; set; }

        [XmlElement("ACPRelationshipType")]
        public List<ACPRelationshipType> RelationshipTypes { get; set; } = new List<ACPRelationshipType>();

        [XmlIgnore]
        public bool HasRelationshipTypes => RelationshipTypes.Count > 0;

        [XmlIgnore]
        public string CalcFileName { get; set; }

        /// <summary>
        /// The relationship types of the part: those the project in <see cref="ProjectFolderPath"/> saved (its file in PlantTools.zip, which the
        /// editors and PlantSync write), else those held in the ACPRelationshipTypes table (Owner, Owned, ReadOnly) of the database; none without either.
        /// </summary>
        public IACPRelationshipTypes Load(ProjectPartType partType, PnPDatabase database)
        {
            ACPRelationshipTypes saved = ReadSaved(ProjectRelationshipTypesFileName(partType));
            var result = saved ?? new ACPRelationshipTypes();
            result.PartType = partType;
            PnPTable table = saved == null ? database?.Tables[TableName] : null;
            if (table != null)
            {
                foreach (PnPRow row in table.Select())
                {
                    bool readOnly = table.Columns.Contains("ReadOnly") && row["ReadOnly"] is object value && value != DBNull.Value && Convert.ToBoolean(value);
                    result.RelationshipTypes.Add(new ACPRelationshipType(Convert.ToString(row["Owner"]), Convert.ToString(row["Owned"]), readOnly, row.RowId));
                }
            }

            result.TakeSavedState();
            return result;
        }

        // The types saved as the file in the PlantTools.zip of the project in ProjectFolderPath; null without the file or a project.
        private static ACPRelationshipTypes ReadSaved(string file) =>
            file == null || ProjectFolderPath == null ? null : new PTZipFileManager(ProjectFolderPath).ReadXmlFromZip<ACPRelationshipTypes>(file);

        public bool HasChanges() => !Same(_saved, RelationshipTypes);

        /// <summary>Writes the types into the PlantTools.zip of the project in <see cref="ProjectFolderPath"/>, as <see cref="CalcFileName"/> (by default the part's file).</summary>
        public bool Save(bool forceSave = false)
        {
            CalcFileName = FileName;
            if (CalcFileName == null || (!forceSave && !HasChanges()))
            {
                return false;
            }

            new PTZipFileManager(ProjectFolderPath).WriteXmlToZip(CalcFileName, this);
            return TakeSavedState();
        }

        /// <summary>
        /// Keeps the edited types. When they changed, the listeners are told first (a plug-in's project manager checks the file out, saves it and
        /// checks it in on a collaboration project); <see cref="Save"/> saves them into the project's PlantTools.zip where none did; then they are the saved state.
        /// </summary>
        public bool AcceptChanges()
        {
            CalcFileName = FileName;
            if (HasChanges())
            {
                ACPDatabase.RaiseACPRelationshipTypesChanged(this, ACPRelationshipTypesChangedArgs.CollaborationMode.CheckOutCheckInAfterChanges, PartType);
            }

            return Save() || TakeSavedState();
        }

        /// <summary><see cref="CalcFileName"/>, by default the part's file of the project in <see cref="ProjectFolderPath"/>; null without a project.</summary>
        private string FileName => CalcFileName ?? (ProjectFolderPath == null ? null : ProjectRelationshipTypesFileName(PartType));

        private bool TakeSavedState()
        {
            _saved = RelationshipTypes.Select(t => new ACPRelationshipType(t.Owner, t.Owned, t.ReadOnly)).ToList();
            return true;
        }

        public void RejectChanges()
        {
            RelationshipTypes = _saved.Select(t => new ACPRelationshipType(t.Owner, t.Owned, t.ReadOnly)).ToList();
        }

        /// <summary>Reads the file <see cref="CalcFileName"/> again from the project's PlantTools.zip (when it is there).</summary>
        public void Refresh()
        {
            ACPRelationshipTypes saved = ReadSaved(CalcFileName);
            if (saved != null)
            {
                RelationshipTypes = saved.RelationshipTypes;
                TakeSavedState();
            }
        }

        public bool IsRelationshipTypeDefined(string ownerClass, string ownedClass) => Find(ownerClass, ownedClass) != null;

        public ACPRelationshipType AddRelationshipType(string ownerClass, string ownedClass, bool readOnly)
        {
            ACPRelationshipType relType = Find(ownerClass, ownedClass);
            if (relType == null)
            {
                relType = new ACPRelationshipType(ownerClass, ownedClass, readOnly);
                RelationshipTypes.Add(relType);
            }

            return relType;
        }

        public void RemoveRelationshipType(string ownerClass, string ownedClass)
        {
            RelationshipTypes.RemoveAll(t => t.Owner == ownerClass && t.Owned == ownedClass);
        }

        public void EditRelationshipType(ref ACPRelationshipType relType, string newOwnerClass, string newOwnedClass)
        {
            relType.Owner = newOwnerClass;
            relType.Owned = newOwnedClass;
        }

        private ACPRelationshipType Find(string ownerClass, string ownedClass) =>
            RelationshipTypes.FirstOrDefault(t => t.Owner == ownerClass && t.Owned == ownedClass);

        private static bool Same(List<ACPRelationshipType> a, List<ACPRelationshipType> b) =>
            a.Count == b.Count && a.Zip(b, (x, y) => x.Owner == y.Owner && x.Owned == y.Owned && x.ReadOnly == y.ReadOnly).All(s => s);
    }
}
