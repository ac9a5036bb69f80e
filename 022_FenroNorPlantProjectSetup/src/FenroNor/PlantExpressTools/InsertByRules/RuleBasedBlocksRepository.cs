/*
 * Keeps the rules file for one folder in memory. Blocks are added, copied, removed or filtered in
 * the loaded RulesFile, and the scalar settings pass straight through to it. Nothing reaches disk
 * until Save is called, and HasChanges rereads the file and compares it by value with the
 * in-memory state. Instances come only from LoadOrCreate or Load, which make sure the file exists
 * before the private constructor deserializes it.
 */
#region

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

#endregion

namespace FenroNor.PlantExpressTools.InsertByRules
{
    public sealed class RuleBasedBlocksRepository
    {
        private const string DefaultRuleId = "Rule";
        private readonly string _rulesFileName;
        private readonly RulesFile _rulesFile;

        public string DwgPath
        {
            get => _rulesFile.DWGPath;
            // Rewrites each rule's FileName by replacing every occurrence of the old folder with
            // the new one, then stores the new folder; for example, old "C:\Dwg" and new "D:\Dwg"
            // turn "C:\Dwg\Valve.dwg" into "D:\Dwg\Valve.dwg". The rewrite is skipped when no old
            // folder is stored, because string.Replace rejects an empty old value.
            set
            {
                string newPath = value;

                if (!string.IsNullOrEmpty(_rulesFile.DWGPath))
                {
                    foreach (RuleBasedBlock rule in GetRuleBasedBlocks())
                    {
                        rule.FileName = rule.FileName.Replace(_rulesFile.DWGPath, newPath);
                    }
                }

                _rulesFile.DWGPath = newPath;
            }
        }

        public string ConfigurationTemplate
        {
            get => _rulesFile.TemplateFileName;
            set => _rulesFile.TemplateFileName = value;
        }

        public string ProjectCreationFile
        {
            get => _rulesFile.ProjectCreationFile;
            set => _rulesFile.ProjectCreationFile = value;
        }

        public string FieldColumn
        {
            get => _rulesFile.FieldColumn;
            set => _rulesFile.FieldColumn = value;
        }

        public string ValueColumn
        {
            get => _rulesFile.ValueColumn;
            set => _rulesFile.ValueColumn = value;
        }

        public string PageProperty
        {
            get => _rulesFile.PageProperty;
            set => _rulesFile.PageProperty = value;
        }

        public string DrawingProperty
        {
            get => _rulesFile.DrawingProperty;
            set => _rulesFile.DrawingProperty = value;
        }

        public string Email
        {
            get => _rulesFile.Email;
            set => _rulesFile.Email = value;
        }

        /// <summary>
        /// Throws when the folder is missing. When the folder has no Rules.xml, it writes one with
        /// default settings and no rules, so the following Load finds a file.
        /// </summary>
        public static RuleBasedBlocksRepository LoadOrCreate(string path)
        {
            if (!Directory.Exists(path))
            {
                throw new DirectoryNotFoundException(path);
            }

            string rulesFileName = Path.Combine(path, RulesFile.FileName);

            if (!File.Exists(rulesFileName))
            {
                RulesFile emptyData = new RulesFile();
                Save(emptyData, rulesFileName);
            }

            return Load(rulesFileName);
        }

        public static RuleBasedBlocksRepository Load(string rulesFileName)
        {
            // The path must end with Rules.xml, and the check is case-sensitive.
            if (!rulesFileName.EndsWith(RulesFile.FileName))
            {
                throw new ArgumentException(rulesFileName);
            }

            if (!File.Exists(rulesFileName))
            {
                throw new FileNotFoundException(rulesFileName);
            }

            return new RuleBasedBlocksRepository(rulesFileName);
        }

        /// <summary>
        /// Picks the lowest free name of the form "Rule n": with "Rule 1" and "Rule 3" present, the
        /// new block is "Rule 2". The block starts with default settings and the given file.
        /// </summary>
        public RuleBasedBlock Add(string dwgFileName)
        {
            int suffix = 1;

            while (true)
            {
                string blockName = $"{DefaultRuleId} {suffix}";

                if (!Exists(blockName))
                {
                    RuleBasedBlock newRule = new RuleBasedBlock { Name = blockName, FileName = dwgFileName };
                    _rulesFile.RuleBasedBlocks.Add(newRule);
                    return newRule;
                }

                suffix++;
            }
        }

        /// <summary>
        /// List.Remove uses the overridden value equality, so it removes the first stored block
        /// whose settings all match, which need not be the same instance.
        /// </summary>
        public void Remove(RuleBasedBlock block)
        {
            if (block == null)
            {
                return;
            }

            _rulesFile.RuleBasedBlocks.Remove(block);
        }

        /// <summary>
        /// Adds a clone named "&lt;name&gt; - Copy", or "&lt;name&gt; - Copy (2)", "(3)" and so on
        /// when that name is taken; a null block returns null and adds nothing.
        /// </summary>
        public RuleBasedBlock Copy(RuleBasedBlock block)
        {
            if (block == null)
            {
                return null;
            }

            RuleBasedBlock clone = block.Clone();
            string newBlockName = block.Name + " - Copy";

            if (Exists(newBlockName))
            {
                int suffix = 2;

                while (true)
                {
                    string nameWithSuffix = $"{newBlockName} ({suffix})";

                    if (!Exists(nameWithSuffix))
                    {
                        newBlockName = nameWithSuffix;
                        break;
                    }

                    suffix++;
                }
            }

            clone.Name = newBlockName;
            _rulesFile.RuleBasedBlocks.Add(clone);
            return clone;
        }

        /// <summary>
        /// Returns the live list, so edits by callers change the repository state directly; a later
        /// ApplyFilter swaps in a new list that earlier references do not see.
        /// </summary>
        public List<RuleBasedBlock> GetRuleBasedBlocks()
        {
            return _rulesFile.RuleBasedBlocks;
        }

        public void ApplyFilter(IRuleConfigurations configurations)
        {
            _rulesFile.RuleBasedBlocks = new List<RuleBasedBlock>(configurations.Filter(_rulesFile.RuleBasedBlocks));
        }

        /// <summary>
        /// Compares memory with the file on disk; an unreadable file reports changes.
        /// </summary>
        public bool HasChanges()
        {
            // A missing file yields null from the loader, which never equals the in-memory data,
            // so a missing file also reports changes.
            RulesFile currentData;

            try
            {
                currentData = XMLFileOperations.LoadFromXML<RulesFile>(_rulesFileName);
            }
            catch (Exception)
            {
                return true;
            }

            return !_rulesFile.Equals(currentData);
        }

        public void Save()
        {
            Save(_rulesFile, _rulesFileName);
        }

        private static void Save(RulesFile data, string fileName)
        {
            XMLFileOperations.SaveToXML(data, fileName);
        }

        private RuleBasedBlocksRepository(string fileName)
        {
            _rulesFileName = fileName;
            _rulesFile = XMLFileOperations.LoadFromXML<RulesFile>(_rulesFileName);
        }

        private bool Exists(string blockName)
        {
            return _rulesFile.RuleBasedBlocks.Any(block => block.Name == blockName);
        }
    }
}
