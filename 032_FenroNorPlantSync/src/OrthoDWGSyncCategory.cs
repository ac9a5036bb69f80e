/*
 * Compares orthographic drawing settings between a source and a target plant project and copies
 * the selected ones into the target. Six flags on the sync info choose the groups: two project
 * variables, per-theme offsets, per-theme generation settings, the BOM configuration file and the
 * drawing template. PreSyncInternal only reads both projects and adds one SyncItem to _items for
 * each flagged group that differs. SynchronizeInternal never reads those items; it reloads both
 * projects and writes every flagged group to the target whether or not a difference was found.
 * Themes in the default style configuration file are matched by name, and symbol layer schemes are
 * compared by AreSymbolConfigsDifferent.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using Autodesk.ProcessPower.Ortho;
using Autodesk.ProcessPower.Ortho.Config;
using log4net;
using Microsoft.Win32;
using FenroNor.PlantSyncCommon;
using Autodesk.ProcessPower.ProjectManager;
using static FenroNor.PlantSyncCommon.SyncCategoryBase;
using Autodesk.ProcessPower.P3dProjectParts;
using FenroNor.PlantToolLogger;
using System.Collections.ObjectModel;
using FenroNor.PlantToolResources;
using Resources = FenroNor.PlantToolResources.Resources;

namespace FenroNor.PlantSync
{
    /// <summary>
    /// Both overridden steps read the project parts through _prjSyncer and the flags from
    /// _syncInfo, so the two methods share no state of their own.
    /// </summary>
    class OrthoDWGSyncCategory : SyncCategory
    {
        private static ILog Log => LogHelper.Log();
        internal OrthoDWGSyncCategory(ProjectSynchronizer syncMng, OrthoDWGSyncInfo syncInfo) : base(syncMng, syncInfo)
        {
        }

        public override string DisplayName => Resources.PlantToolsResources.PlantDataManagerSettings;

        public override bool IsHierarchical => true;

        protected override void PreSyncInternal()
        {
            // When the sync info is not an OrthoDWGSyncInfo, the method returns early and no items
            // are listed.
            OrthoDWGSyncInfo orthoSyncInfo = _syncInfo as OrthoDWGSyncInfo;
            if (orthoSyncInfo is null) return;
            OrthoProject srtOrthoProject = _prjSyncer.SourceProject.OrthoProjectPart;
            OrthoProject tgtOrthoProject = _prjSyncer.TargetProject.OrthoProjectPart;
            string srcPrjPath = _prjSyncer.GetSourceProjectPath();
            string tgtPrjPath = _prjSyncer.GetTargetProjectPath();
            // A trailing separator is forced so that the prefix only matches whole folders. For
            // example, "C:\Plant\A" becomes "C:\Plant\A\", which strips
            // "C:\Plant\A\Ortho\style.xml" to "Ortho\style.xml" but does not match
            // "C:\Plant\AB\x.xml".
            string srcPrefix = srcPrjPath.EndsWith(Path.DirectorySeparatorChar.ToString()) ? srcPrjPath : srcPrjPath + Path.DirectorySeparatorChar;
            string tgtPrefix = tgtPrjPath.EndsWith(Path.DirectorySeparatorChar.ToString()) ? tgtPrjPath : tgtPrjPath + Path.DirectorySeparatorChar;

            if (orthoSyncInfo.OverwriteHiddenLines)
            {
                tgtOrthoProject.GetProjectVariable("SHOWHIDDENLINE", out string tgtValue);
                srtOrthoProject.GetProjectVariable("SHOWHIDDENLINE", out string srcValue);
                // The comparison ignores case, so values such as "On" and "on" count as equal and
                // produce no item.
                if (!string.Equals(tgtValue, srcValue, StringComparison.InvariantCultureIgnoreCase))
                {
                    SyncItem item = new SyncItem(Resources.PlantToolsResources.PS_ShowHiddenLineText);
                    _items.Add(item);

                    // The field label repeats the item label because this item carries only one
                    // field, which holds the target value followed by the source value.
                    item.AddField(Resources.PlantToolsResources.PS_ShowHiddenLineText, tgtValue, srcValue);
                }
            }
            if (orthoSyncInfo.OverwriteElbowCenterline)
            {
                tgtOrthoProject.GetProjectVariable("CURVEDELBOWCENTERLINE", out string tgtValue);
                srtOrthoProject.GetProjectVariable("CURVEDELBOWCENTERLINE", out string srcValue);
                if (!string.Equals(tgtValue, srcValue, StringComparison.InvariantCultureIgnoreCase))
                {
                    SyncItem item = new SyncItem(Resources.PlantToolsResources.PS_CurvedElbowCenterlineText);
                    _items.Add(item);

                    item.AddField(Resources.PlantToolsResources.PS_CurvedElbowCenterlineText, tgtValue, srcValue);
                }
            }

            // Both projects' default style files are deserialized once here and reused by the
            // offset and generation checks below.
            string srcPath = srtOrthoProject.GetOrthoStyleConfigFile(OrthoProject.DefaultStyleName);
            string tgtPath = tgtOrthoProject.GetOrthoStyleConfigFile(OrthoProject.DefaultStyleName);
            OrthoConfigDefinition srcOrthoConfigDef = Autodesk.ProcessPower.Ortho.Util.Deserialize<OrthoConfigDefinition>(srcPath);
            OrthoConfigDefinition tgtOrthoConfigDef = Autodesk.ProcessPower.Ortho.Util.Deserialize<OrthoConfigDefinition>(tgtPath);

            // The source style path is made relative to the source project folder and used for
            // both sides of the symbol-configuration field. When the path lies outside that
            // folder, it is shown in full.
            string displayTgtPath = srcPath.StartsWith(srcPrefix) ? srcPath.Substring(srcPrefix.Length) : srcPath;
            if (orthoSyncInfo.OverwriteOffsetLocation)
            {
                // Differences are gathered first, so that a single item is created only when at
                // least one theme differs.
                var offsetValueList = new System.Collections.Generic.List<(string field, string curValue, string tgtValue)>();
                foreach (OrthoConfig tgtTheme in tgtOrthoConfigDef.Themes)
                {
                    // Themes are paired by exact, case-sensitive name. A target theme with no
                    // source match is skipped, and a source-only theme is never looked at.
                    OrthoConfig srcTheme = srcOrthoConfigDef.Themes.FirstOrDefault(o => o.Name == tgtTheme.Name);
                    if (srcTheme == null) continue;
                    // Each offset and the rotation are compared with Equals, with no tolerance.
                    // The values are formatted in the current culture only for display.
                    if (!srcTheme.OffsetX.Equals(tgtTheme.OffsetX))
                    {
                        offsetValueList.Add((Resources.PlantToolsResources.PS_OffsetXText, tgtTheme.OffsetX.ToString(CultureInfo.CurrentCulture), srcTheme.OffsetX.ToString(CultureInfo.CurrentCulture)));
                    }
                    if (!srcTheme.OffsetY.Equals(tgtTheme.OffsetY))
                    {
                        offsetValueList.Add((Resources.PlantToolsResources.PS_OffsetYText, tgtTheme.OffsetY.ToString(CultureInfo.CurrentCulture), srcTheme.OffsetY.ToString(CultureInfo.CurrentCulture)));
                    }
                    if (!srcTheme.OffsetZ.Equals(tgtTheme.OffsetZ))
                    {
                        offsetValueList.Add((Resources.PlantToolsResources.PS_OffsetZText, tgtTheme.OffsetZ.ToString(CultureInfo.CurrentCulture), srcTheme.OffsetZ.ToString(CultureInfo.CurrentCulture)));
                    }
                    if (!srcTheme.Rotation.Equals(tgtTheme.Rotation))
                    {
                        offsetValueList.Add((Resources.PlantToolsResources.PS_RotationText, tgtTheme.Rotation.ToString(CultureInfo.CurrentCulture), srcTheme.Rotation.ToString(CultureInfo.CurrentCulture)));
                    }
                }

                // All themes feed one item, and the field labels carry no theme name, so a label
                // such as the X-offset text can appear once for each theme that differs.
                if (offsetValueList.Count > 0)
                {
                    SyncItem item = new SyncItem(Resources.PlantToolsResources.PS_OffsetLocationText);
                    _items.Add(item);

                    foreach ((string field, string curValue, string tgtValue) in offsetValueList)
                    {
                        item.AddField(field, curValue, tgtValue);
                    }
                }
            }

            if (orthoSyncInfo.OverwriteOrthoGeneration)
            {
                // The item is built up front and added only if some theme sets isDiff. This keeps
                // an empty generation item out of the list.
                SyncItem item = new SyncItem(Resources.PlantToolsResources.PS_OverwriteOrthoGeneration);
                bool isDiff = false;
                foreach (OrthoConfig tgtTheme in tgtOrthoConfigDef.Themes)
                {
                    OrthoConfig srcTheme = srcOrthoConfigDef.Themes.FirstOrDefault(o => o.Name == tgtTheme.Name);
                    if (srcTheme == null) continue;
                    // Symbol layer differences have no single value to show, so both sides of the
                    // field show the same path and the status is set to Modified explicitly.
                    if (AreSymbolConfigsDifferent(srcTheme.Symbols, tgtTheme.Symbols))
                    {
                        string field = string.Format(Resources.PlantToolsResources.PS_SymbolsConfigurationForTheme, srcTheme.Name);
                        item.AddField(field, displayTgtPath, displayTgtPath, SyncStatus.Modified);
                        isDiff = true;
                    }
                    if (!srcTheme.BeUseLayerAsModel.Equals(tgtTheme.BeUseLayerAsModel))
                    {
                        // Booleans are shown through ToString, for example "True" for the target
                        // and "False" for the source.
                        item.AddField(Resources.PlantToolsResources.PS_BeUseLayerAsModel, tgtTheme.BeUseLayerAsModel.ToString(), srcTheme.BeUseLayerAsModel.ToString());
                        isDiff = true;
                    }
                    if (!srcTheme.UseModelProperties.Equals(tgtTheme.UseModelProperties))
                    {
                        item.AddField(Resources.PlantToolsResources.PS_UseModelProperties, tgtTheme.UseModelProperties.ToString(), srcTheme.UseModelProperties.ToString());
                        isDiff = true;
                    }
                    // When either theme has no ThemeContext, its styles are not compared.
                    // SynchronizeInternal skips them under the same condition, so nothing is
                    // listed that would not be written.
                    if (srcTheme.ThemeContext is not null && tgtTheme.ThemeContext is not null)
                    {
                        // Style names are compared ordinally and without regard to case.
                        if (!string.Equals(srcTheme.ThemeContext.DimensionStyle, tgtTheme.ThemeContext.DimensionStyle, StringComparison.OrdinalIgnoreCase))
                        {
                            item.AddField(Resources.PlantToolsResources.PS_ThemeContext_DimensionStyle, tgtTheme.ThemeContext.DimensionStyle, srcTheme.ThemeContext.DimensionStyle);
                            isDiff = true;
                        }
                        if (!string.Equals(srcTheme.ThemeContext.MultileaderStyle, tgtTheme.ThemeContext.MultileaderStyle, StringComparison.OrdinalIgnoreCase))
                        {
                            item.AddField(Resources.PlantToolsResources.PS_ThemeContext_MultileaderStyle, tgtTheme.ThemeContext.MultileaderStyle, srcTheme.ThemeContext.MultileaderStyle);
                            isDiff = true;
                        }
                        if (!string.Equals(srcTheme.ThemeContext.TextStyle, tgtTheme.ThemeContext.TextStyle, StringComparison.OrdinalIgnoreCase))
                        {
                            item.AddField(Resources.PlantToolsResources.PS_ThemeContext_TextStyle, tgtTheme.ThemeContext.TextStyle, srcTheme.ThemeContext.TextStyle);
                            isDiff = true;
                        }
                    }
                }

                if (isDiff) _items.Add(item);

            }
            if (orthoSyncInfo.OverwriteOrthoBOMConfig)
            {
                string srcBomFile = srtOrthoProject.GetOrthoBOMConfigFile(OrthoProject.DefaultStyleName);
                string tgtBomFile = tgtOrthoProject.GetOrthoBOMConfigFile(OrthoProject.DefaultStyleName);
                // The File.Exists check makes a missing target file count as a difference,
                // whatever FilesHaveSameContent returns for it.
                if (!FilesHaveSameContent(srcBomFile, tgtBomFile) || !File.Exists(tgtBomFile))
                {
                    SyncItem item = new SyncItem(Resources.PlantToolsResources.PS_OverwriteOrthoBOMConfig);
                    _items.Add(item);
                    // Each path is shortened to be relative to its own project folder when it lies
                    // inside it. Here the source path comes before the target path in the field.
                    string displaySrcBomFile = srcBomFile.StartsWith(srcPrefix, StringComparison.OrdinalIgnoreCase) ? srcBomFile.Substring(srcPrefix.Length) : srcBomFile;
                    string displayTgtBomFile = tgtBomFile.StartsWith(tgtPrefix, StringComparison.OrdinalIgnoreCase) ? tgtBomFile.Substring(tgtPrefix.Length) : tgtBomFile;
                    item.AddField(Resources.PlantToolsResources.PS_BOMConfigFile, displaySrcBomFile, displayTgtBomFile, SyncStatus.Modified);

                }
            }
            if (orthoSyncInfo.OverwriteOrthoDrawingTemplate)
            {
                string srcDwtTemplateFile = srtOrthoProject.DwtTemplateFile;
                string tgtDwtTemplateFile = tgtOrthoProject.DwtTemplateFile;
                string displaySrcDwtTemplateFile = srcDwtTemplateFile.StartsWith(srcPrefix, StringComparison.OrdinalIgnoreCase) ? srcDwtTemplateFile.Substring(srcPrefix.Length) : srcDwtTemplateFile;
                string displayTgtDwtTemplateFile = tgtDwtTemplateFile.StartsWith(tgtPrefix, StringComparison.OrdinalIgnoreCase) ? tgtDwtTemplateFile.Substring(tgtPrefix.Length) : tgtDwtTemplateFile;

                // A template at a different relative location counts as a difference even when the
                // bytes match. Only the file names, target first, are shown to the user.
                if (!string.Equals(displaySrcDwtTemplateFile, displayTgtDwtTemplateFile, StringComparison.OrdinalIgnoreCase) || !FilesHaveSameContent(srcDwtTemplateFile, tgtDwtTemplateFile))
                {
                    SyncItem item = new SyncItem(Resources.PlantToolsResources.PS_OverwriteOrthoDrawingTemplate);
                    _items.Add(item);
                    item.AddField(Resources.PlantToolsResources.PS_DwtTemplateFile, Path.GetFileName(tgtDwtTemplateFile), Path.GetFileName(srcDwtTemplateFile));
                }
            }
        }

        /// <summary>
        /// Applies every flagged group to the target project. It rereads the source each time
        /// instead of relying on what PreSyncInternal found.
        /// </summary>
        protected override void SynchronizeInternal()
        {
            OrthoDWGSyncInfo orthoSyncInfo = _syncInfo as OrthoDWGSyncInfo;
            if (orthoSyncInfo is null) return;
            OrthoProject srtOrthoProject = _prjSyncer.SourceProject.OrthoProjectPart;
            OrthoProject tgtOrthoProject = _prjSyncer.TargetProject.OrthoProjectPart;

            if (orthoSyncInfo.OverwriteHiddenLines)
            {
                // The source value is written even when it already matches the target.
                srtOrthoProject.GetProjectVariable("SHOWHIDDENLINE", out string value);
                tgtOrthoProject.SetProjectVariable("SHOWHIDDENLINE", value);
            }
            if (orthoSyncInfo.OverwriteElbowCenterline)
            {
                srtOrthoProject.GetProjectVariable("CURVEDELBOWCENTERLINE", out string value);
                tgtOrthoProject.SetProjectVariable("CURVEDELBOWCENTERLINE", value);
            }

            if (orthoSyncInfo.OverwriteOffsetLocation)
            {
                // The target style file is loaded, changed and saved within this block. The
                // generation block below loads it again, so the offsets saved here survive that
                // block's save.
                string styleName = OrthoProject.DefaultStyleName;
                string srcPath = srtOrthoProject.GetOrthoStyleConfigFile(styleName);
                string tgtPath = tgtOrthoProject.GetOrthoStyleConfigFile(styleName);
                var srcOrthoConfigDef = Autodesk.ProcessPower.Ortho.Util.Deserialize<OrthoConfigDefinition>(srcPath);
                var tgtOrthoConfigDef = Autodesk.ProcessPower.Ortho.Util.Deserialize<OrthoConfigDefinition>(tgtPath);
                foreach (OrthoConfig tgtTheme in tgtOrthoConfigDef.Themes)
                {
                    OrthoConfig srcTheme = srcOrthoConfigDef.Themes.FirstOrDefault(o => o.Name == tgtTheme.Name);
                    // As in the preview, only target themes with a same-named source theme are
                    // updated. Other target themes are saved unchanged.
                    if (srcTheme == null) continue;
                    tgtTheme.OffsetX = srcTheme.OffsetX;
                    tgtTheme.OffsetY = srcTheme.OffsetY;
                    tgtTheme.OffsetZ = srcTheme.OffsetZ;
                    tgtTheme.Rotation = srcTheme.Rotation;
                }
                Autodesk.ProcessPower.Ortho.Util.Serialize(tgtPath, tgtOrthoConfigDef, true);
            }

            if (orthoSyncInfo.OverwriteOrthoGeneration)
            {
                string styleName = OrthoProject.DefaultStyleName;
                string srcPath = srtOrthoProject.GetOrthoStyleConfigFile(styleName);
                string tgtPath = tgtOrthoProject.GetOrthoStyleConfigFile(styleName);
                var srcOrthoConfigDef = Autodesk.ProcessPower.Ortho.Util.Deserialize<OrthoConfigDefinition>(srcPath);
                var tgtOrthoConfigDef = Autodesk.ProcessPower.Ortho.Util.Deserialize<OrthoConfigDefinition>(tgtPath);
                foreach (OrthoConfig tgtTheme in tgtOrthoConfigDef.Themes)
                {
                    OrthoConfig srcTheme = srcOrthoConfigDef.Themes.FirstOrDefault(o => o.Name == tgtTheme.Name);
                    if (srcTheme == null) continue;
                    // A source theme without Symbols sets the target's Symbols to null instead of
                    // leaving the old value.
                    tgtTheme.Symbols = srcTheme.Symbols?.Clone();
                    tgtTheme.BeUseLayerAsModel = srcTheme.BeUseLayerAsModel;
                    tgtTheme.UseModelProperties = srcTheme.UseModelProperties;
                    // Styles are copied only when both themes already have a ThemeContext. A
                    // missing target context is not created.
                    if (srcTheme.ThemeContext is not null && tgtTheme.ThemeContext is not null)
                    {
                        tgtTheme.ThemeContext.DimensionStyle = srcTheme.ThemeContext.DimensionStyle;
                        tgtTheme.ThemeContext.MultileaderStyle = srcTheme.ThemeContext.MultileaderStyle;
                        tgtTheme.ThemeContext.TextStyle = srcTheme.ThemeContext.TextStyle;
                    }
                }
                Autodesk.ProcessPower.Ortho.Util.Serialize(tgtPath, tgtOrthoConfigDef, true);
            }
            if (orthoSyncInfo.OverwriteOrthoBOMConfig)
            {
                string srcBomFile = srtOrthoProject.GetOrthoBOMConfigFile(OrthoProject.DefaultStyleName);
                string tgtBomFile = tgtOrthoProject.GetOrthoBOMConfigFile(OrthoProject.DefaultStyleName);
                // When the source BOM file is missing, the target file is left as it is. A copy
                // failure is logged and the drawing template step still runs.
                if(File.Exists(srcBomFile))
                {
                    try
                    {
                        File.Copy(srcBomFile, tgtBomFile, true);
                    }
                    catch (Exception ex)
                    {
                       Log.Error(ex);
                    }
                }
            }
            if (orthoSyncInfo.OverwriteOrthoDrawingTemplate)
            {
                string srcPrjPath = _prjSyncer.GetSourceProjectPath();
                string tgtPrjPath = _prjSyncer.GetTargetProjectPath();
                string srcPrefix = srcPrjPath.EndsWith(Path.DirectorySeparatorChar.ToString()) ? srcPrjPath : srcPrjPath + Path.DirectorySeparatorChar;
                string tgtPrefix = tgtPrjPath.EndsWith(Path.DirectorySeparatorChar.ToString()) ? tgtPrjPath : tgtPrjPath + Path.DirectorySeparatorChar; 
                string srcDwtTemplateFile = srtOrthoProject.DwtTemplateFile;
                string copyToFile;
                // A template inside the source project is copied to the same relative path under
                // the target project. For example, "C:\P\A\Templates\o.dwt" with target "D:\P\B"
                // becomes "D:\P\B\Templates\o.dwt".
                if (srcDwtTemplateFile.StartsWith(srcPrefix))
                {
                    string relativePath = srcDwtTemplateFile.Substring(srcPrefix.Length);
                    copyToFile = Path.Combine(tgtPrefix, relativePath);
                }
                else
                {
                    // A template outside the source project keeps its own path. The target then
                    // refers to that same file, and the copy below compares the file with itself.
                    copyToFile = srcDwtTemplateFile;
                }

                // Overwriting happens only when the destination is missing or FilesHaveSameContent
                // reports different content. This avoids copying a file that is already up to
                // date.
                if (!File.Exists(copyToFile) || !FilesHaveSameContent(srcDwtTemplateFile, copyToFile))
                {
                    try
                    {
                        File.Copy(srcDwtTemplateFile, copyToFile, true);
                    }
                    catch (Exception ex)
                    {                        
                        Log.Error(ex);
                        return;
                    }
                }
                // The target setting is updated only when the copy succeeded or was not needed, so
                // it does not name a file that failed to copy.
                tgtOrthoProject.DwtTemplateFile = copyToFile;
            }

        }

        /// <summary>
        /// Returns true when the two symbol configurations differ in their layer schemes. Null
        /// checks come first: two nulls count as equal and one null counts as different, for both
        /// the configurations and their LayerSchemes collections.
        /// </summary>
        private static bool AreSymbolConfigsDifferent(OrthoSymbolConfig src, OrthoSymbolConfig tgt)
        {
            if (src is null && tgt is null)
                return false;

            if (src is null || tgt is null)
                return true;

            Collection<OrthoSymbolLayerScheme> srcList = src.LayerSchemes;
            Collection<OrthoSymbolLayerScheme> tgtList = tgt.LayerSchemes;

            if (srcList is null && tgtList is null)
                return false;

            if (srcList is null || tgtList is null)
                return true;

            // A difference in count settles the result at once, before the dictionary is built.
            if (srcList.Count != tgtList.Count)
                return true;
            // Target schemes are keyed by Name, so the order of schemes does not matter. For
            // example, [A, B] and [B, A] with the same fields compare as equal. ToDictionary
            // throws if two target schemes share a name.
            var tgtDict = tgtList.ToDictionary(s => s.Name);

            foreach (var srcItem in srcList)
            {
                // A source scheme name that is absent from the target means the sets differ.
                if (!tgtDict.TryGetValue(srcItem.Name, out var tgtItem))
                {
                    return true;
                }

                // 比较需要的字段
                if (srcItem.Enabled != tgtItem.Enabled ||
                    !string.Equals(srcItem.Filter, tgtItem.Filter, StringComparison.Ordinal) ||
                    !string.Equals(srcItem.LayerName, tgtItem.LayerName, StringComparison.Ordinal) ||
                    !string.Equals(srcItem.Size, tgtItem.Size, StringComparison.Ordinal))
                {
                    // Enabled, Filter, LayerName and Size are the only fields compared, and the
                    // strings are compared case-sensitively. The first mismatch ends the loop.
                    return true;
                }
            }

            // Reached only when every source scheme found a same-named target scheme with equal
            // compared fields.
            return false;
        }
    }
}
