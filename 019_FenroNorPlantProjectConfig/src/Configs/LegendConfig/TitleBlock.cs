/*
 * Describes the title block placed on a legend: its source type, file paths, name, size and
 * whether the header repeats. Each of the two paths is kept in two forms, a serialized public one
 * and an XmlIgnore internal one. Every assignment goes through
 * PathVariablesUtilities.SetFileNameFormats, which fills both fields and can update the shared
 * _hasFilePathChanges flag. HasChanges combines that flag with a content comparison against the
 * SaveCopy snapshot. An instance can be built from a flat V2.LegendConfiguration, and
 * GetAdditionalSettingFiles adds the internal paths to the caller's list.
 */
using System.Xml.Serialization;
using log4net;
using FenroNor.PlantProjectConfig.Configs.Enums;
using FenroNor.PlantProjectConfig.Configs.LegendConfig.V2;
using FenroNor.PlantProjectConfig.Utilities;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolsCommon;
using System;
using System.Collections.Generic;
using Autodesk.ProcessPower.ProjectManager;

namespace FenroNor.PlantProjectConfig.Configs.LegendConfig
{
    public class TitleBlock
    {
        private static ILog Log => LogHelper.Log();

        #region Constructors + Methods

        public TitleBlock() { }

        /// <summary>
        /// Builds from a V2 configuration by copying its TitleBlock-prefixed values through
        /// AssignFrom.
        /// </summary>
        public TitleBlock(V2.LegendConfiguration src)
        {
            AssignFrom(src);
        }

        #endregion Constructors + Methods

        [XmlAttribute]
        public TitleBlockSource SourceType { get; set; }

        private string _fileNameInternal;

        /// <summary>
        /// Setting this form passes true to SetFileNameFormats, while the public FileName passes
        /// false; either call rewrites _fileName and _fileNameInternal together.
        /// </summary>
        [XmlIgnore]
        public string FileNameInternal 
        { 
            get => _fileNameInternal;
            set
            {
                PathVariablesUtilities.SetFileNameFormats(value, true, out _fileName, out _fileNameInternal, ref _hasFilePathChanges);
            }
        }

        private string _fileName;

        /// <summary>
        /// Has no XmlAttribute, so XmlSerializer writes it as an element. The getter resolves the
        /// stored value through GetFileNameFormats, which can also update _hasFilePathChanges.
        /// </summary>
        public string FileName
        {
            get => PathVariablesUtilities.GetFileNameFormats(_fileName, false, ref _hasFilePathChanges);
            set => PathVariablesUtilities.SetFileNameFormats(value, false, out _fileName, out _fileNameInternal, ref _hasFilePathChanges);
        }

        private string _pathVarFileNameInternal;

        [XmlIgnore]
        public string PathVarFileNameInternal
        {
            get => _pathVarFileNameInternal;
            set
            {
                PathVariablesUtilities.SetFileNameFormats(value, true, out _pathVarFileName, out _pathVarFileNameInternal, ref _hasFilePathChanges);
            }
        }

        private string _pathVarFileName;

        /// <summary>
        /// Uses the same two-form scheme as FileName for the path-variable file, with its own pair
        /// of fields but the same change flag.
        /// </summary>
        public string PathVarFileName
        {
            get => PathVariablesUtilities.GetFileNameFormats(_pathVarFileName, false, ref _hasFilePathChanges);
            set => PathVariablesUtilities.SetFileNameFormats(value, false, out _pathVarFileName, out _pathVarFileNameInternal, ref _hasFilePathChanges);
        }

        [XmlAttribute]
        public string Name { get; set; }

        [XmlAttribute]
        public double Width { get; set; }

        [XmlAttribute]
        public double Height { get; set; }

        [XmlAttribute]
        public bool RepeatHeader { get; set; }

        /// <summary>
        /// Shared by both path pairs and set by the PathVariablesUtilities calls or through
        /// HasFilePathChanges; while it is true, HasChanges reports a change.
        /// </summary>
        private bool _hasFilePathChanges;

        [XmlIgnore]
        public bool HasFilePathChanges
        {
            get => _hasFilePathChanges;
            set => _hasFilePathChanges = value;
        }

        private TitleBlock _saveCopy;

        [XmlIgnore]
        public TitleBlock SaveCopy
        {
            get => _saveCopy;
            set => _saveCopy = value;
        }
        
        
        #region ISettings<TitleBlock>
        
        public bool HasChanges()
        {
            // The path flag is checked first, so a path change counts even when the content
            // comparison finds the objects equal.
            var hasChanges = _hasFilePathChanges || this != SaveCopy;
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

        public TitleBlock Clone(bool makeSaveCopy = false)
        {
            var clone = new TitleBlock();
            clone.AssignFrom(this, makeSaveCopy);
            return clone;
        }

        /// <summary>
        /// Paths go through the public setters, so the target rebuilds both forms with
        /// SetFileNameFormats, which may set the target's _hasFilePathChanges.
        /// </summary>
        public void AssignFrom(TitleBlock src, bool makeSaveCopy = false  )
        {
            SourceType = src.SourceType;
            FileName = src.FileName.StringCopy();
            PathVarFileName = src.PathVarFileName.StringCopy();
            Name = src.Name.StringCopy();
            Width = src.Width;
            Height = src.Height;
            RepeatHeader = src.RepeatHeader;
        }

        public void AssignFrom(V2.LegendConfiguration src, bool makeSaveCopy = false)
        {
            // Fills the same members as the other AssignFrom, from the flat TitleBlock-prefixed
            // values of the V2 configuration.
            SourceType = src.TitleBlockSourceType;
            FileName = src.TitleBlockFileName.StringCopy();
            PathVarFileName = src.TitleBlockPathVarFileName.StringCopy();
            Name = src.TitleBlockName.StringCopy();
            Width = src.TitleBlockWidth;
            Height = src.TitleBlockheight;
            RepeatHeader = src.TitleBlock_RepeatHeader;
        }

        public bool Compare(TitleBlock second)
        {
            if (second is null)
                return false;

            // Sizes within 1e-5 of each other count as equal: widths 10.0 and 10.000001 match,
            // while 10.0 and 10.0001 do not.
            const double Epsilon = 1.0e-5;

            // Strings compare case-sensitively, and the paths are compared in their resolved
            // public form, not the internal one.
            if (SourceType != second.SourceType ||
                FileName != second.FileName ||
                PathVarFileName != second.PathVarFileName ||
                Name != second.Name ||
                Math.Abs(Width - second.Width) > Epsilon ||
                Math.Abs(Height - second.Height) > Epsilon ||
                RepeatHeader != second.RepeatHeader
            )
                return false;

            return true;
        }

        public static bool Equals(object first, object second)
        {
            // Uses 'is null' so the overloaded operators, which call this method, are not
            // re-entered; non-null arguments must be TitleBlock because of the casts.
            if (first is null && second is null)
                return true;
            if (first is null)
                return false;
            if (second is null)
                return false;

            return ((TitleBlock)first).Compare((TitleBlock)second);
        }

        public override bool Equals(object second)
        {
            if (second is null)
                return false;
        
            return second is TitleBlock && Compare((TitleBlock)second);
        }

        public static bool operator ==(TitleBlock first, TitleBlock second)
        {
            return Equals(first, second);
        }

        public static bool operator !=(TitleBlock first, TitleBlock second)
        {
            return !Equals(first, second);
        }

        public override int GetHashCode()
        {
            // Overflow is fine, just wrap
            unchecked
            {
                // Folds members in a fixed order as (hash * 3) XOR member hash, and a null string
                // contributes 0.
                var hash = 7;

                hash = hash * 3 ^ SourceType.GetHashCode();
                hash = hash * 3 ^ (FileName is not null ? FileName.GetHashCode() : 0);
                hash = hash * 3 ^ (PathVarFileName is not null ? PathVarFileName.GetHashCode() : 0);
                hash = hash * 3 ^ (Name is not null ? Name.GetHashCode() : 0);
                hash = hash * 3 ^ Width.GetHashCode();
                hash = hash * 3 ^ Height.GetHashCode();
                hash = hash * 3 ^ RepeatHeader.GetHashCode();

                return hash;
            }
        }

        /// <summary>
        /// Adds each non-empty internal path once, skipping entries already in the list. It returns
        /// true only when this call added something, so a title block whose paths are already
        /// listed returns false.
        /// </summary>
        public bool GetAdditionalSettingFiles(ref List<string> additionalSettingFiles)
        {
            var hasAdditionalSettings = false;

            if (!string.IsNullOrEmpty(FileNameInternal))
            {
                additionalSettingFiles ??= new List<string>();
                if (!additionalSettingFiles.Contains(FileNameInternal))
                {
                    additionalSettingFiles.Add(FileNameInternal);
                    hasAdditionalSettings = true;
                }
            }

            if (!string.IsNullOrEmpty(PathVarFileNameInternal))
            {
                additionalSettingFiles ??= new List<string>();
                if (!additionalSettingFiles.Contains(PathVarFileNameInternal))
                {
                    additionalSettingFiles.Add(PathVarFileNameInternal);
                    hasAdditionalSettings = true;
                }
            }

            return hasAdditionalSettings;
        }
        
        #endregion ISettings<TitleBlock>
    }
}
