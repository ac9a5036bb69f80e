/*
 * Holds version and revision numbering settings: an enabled switch, one RevDeclaration for
 * versions and one for revisions, and whether revisions use a master version with a default value.
 * By default versions are numeric from 0 and revisions are upper-case letters. Both accessors make
 * each declaration's Parent point back to this object. Parent links and the Guid are excluded from
 * the XML. Equality compares every stored setting plus the Guid, and the == and != operators use
 * that same comparison.
 */
using FenroNor.PlantProjectConfig.Configs.CategoryConfig;
using FenroNor.PlantProjectConfig.Configs.VersionsRevisionsConfig;
using System;
using System.Xml.Serialization;

namespace FenroNor.PlantProjectConfig.Configs.RevDefinitionConfig
{
    [XmlRoot("RevDefinition")]
    public class RevDefinition
    {
        public bool Enabled { get; set; } = false;
        /// <summary>
        /// XmlSerializer writes Enabled only when it is true, so the false default stays out of the
        /// XML.
        /// </summary>
        public bool ShouldSerializeEnabled()
        {
            return Enabled;
        }

        /// <summary>
        /// Field initializers cannot refer to this, so the default declarations get their Parent
        /// later, in the Version and Revision getters.
        /// </summary>
        private RevDeclaration _version = new()
        {
            Numerical = true,
            NumberingMode = RevNumberingType.Numerical0
        };
        private RevDeclaration _revision = new()
        {
            Numerical = false,
            NumberingMode = RevNumberingType.AlphaUpperCase
        };
        public bool RevisionIsVersionMaster { get; set; }
        private string _revisionMasterVersionDefault = "0";
        public string RevisionMasterVersionDefault
        {
            get => _revisionMasterVersionDefault;
            set
            {
                // Null or empty input is stored as 0, so the getter never returns an empty value.
                if (string.IsNullOrEmpty(value))
                {
                    value = "0";
                }
                _revisionMasterVersionDefault = value;
            }
        }
        public RevDeclaration Version
        {
            get
            {
                // Sets the back-reference on first read of the default instance; a declaration
                // assigned through the setter already has it.
                if (_version.Parent == null)
                {
                    _version.Parent = this;
                }
                return _version;
            }
            set
            {
                _version = value;
                if (_version != null)
                {
                    _version.Parent = this;
                }
            }
        }
        public RevDeclaration Revision
        {
            get
            {
                if (_revision.Parent == null)
                {
                    _revision.Parent = this;
                }
                return _revision;
            }
            set
            {
                _revision = value;
                if (_revision != null)
                {
                    _revision.Parent = this;
                }
            }
        }

        [XmlIgnore]
        public Category? Parent { get; set; }
        [XmlIgnore]
        public Guid RevisionDefinitionGuid { get; set; } = Guid.NewGuid();
        [XmlIgnore]
        public VersionsRevisions? VersionsRevisionsParent { get; set; }

        /// <summary>
        /// With isForVersionRevisionMigration the copy is disabled; otherwise Enabled is copied.
        /// The cloned declarations get the copy as Parent through its setters. The Guid is kept,
        /// and Parent and VersionsRevisionsParent stay unset.
        /// </summary>
        public RevDefinition Clone(bool isForVersionRevisionMigration = false)
        {
            return new RevDefinition
            {
                Enabled = !isForVersionRevisionMigration && Enabled,
                Version = Version?.Clone(),
                Revision = Revision?.Clone(),
                RevisionIsVersionMaster = RevisionIsVersionMaster,
                RevisionMasterVersionDefault = RevisionMasterVersionDefault,
                RevisionDefinitionGuid = RevisionDefinitionGuid
            };
        }
        public override string ToString()
        {
            return "RevDefinition <'" + RevisionDefinitionGuid.ToString() + "' " + Enabled.ToString() + ">";
        }
        public bool Compare(RevDefinition? second)
        {
            if (second == null)
            {
                return false;
            }
            // The Guid takes part, so two definitions with identical settings but different Guids
            // compare unequal; Version and Revision use the RevDeclaration == operator.
            return (Enabled == second.Enabled) && (Version == second.Version) && (Revision == second.Revision) && (RevisionIsVersionMaster == second.RevisionIsVersionMaster) && (RevisionMasterVersionDefault == second.RevisionMasterVersionDefault) && (RevisionDefinitionGuid == second.RevisionDefinitionGuid);
        }
        /// <summary>
        /// Backs the == and != operators: two nulls are equal and one null is unequal. Otherwise
        /// both are cast to RevDefinition and compared with Compare.
        /// </summary>
        public static bool Equals(object? first, object? second)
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
            return ((RevDefinition)first).Compare((RevDefinition)second);
        }
        public override bool Equals(object? second)
        {
            if (second == null)
            {
                return false;
            }
            if (second is not RevDefinition)
            {
                return false;
            }
            return Compare((RevDefinition)second);
        }
        public static bool operator ==(RevDefinition? first, RevDefinition? second)
        {
            return Equals(first, second);
        }
        public static bool operator !=(RevDefinition? first, RevDefinition? second)
        {
            return !Equals(first, second);
        }
        public override int GetHashCode()
        {
            // Combines the same fields Compare uses, multiplying by 3 and XOR-ing in each next
            // hash.
            return ((((((unchecked(7 * 3) ^ Enabled.GetHashCode()) * 3 ^ Version.GetHashCode()) * 3 ^ Revision.GetHashCode()) * 3 ^ RevisionIsVersionMaster.GetHashCode()) * 3 ^ RevisionMasterVersionDefault.GetHashCode()) * 3 ^ RevisionDefinitionGuid.GetHashCode());
        }
    }
}
