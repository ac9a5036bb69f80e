/*
 * Compares the piping class tree of a source plant project with that of a target project and
 * applies the chosen differences to the target. PreSyncInternal walks both trees from the root
 * piping class, matching classes by name level by level, and builds SyncItems whose fields carry
 * small tag objects describing each change. Four dictionaries record the value each class or class
 * property ends up with; derived classes read them to show inherited values, so a parent is
 * presynced before its children. SynchronizeInternal needs those items and makes three depth-first
 * passes: create new classes, apply deletions, then apply additions and modifications.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using FenroNor.ElriTor;
using FenroNor.PlantSyncCommon;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolLogger;
using Autodesk.AutoCAD.DatabaseServices;

using log4net;
using Autodesk.ProcessPower.DataObjects;
using Autodesk.ProcessPower.ProjectManager;
using Autodesk.ProcessPower.P3dProjectParts;
using Autodesk.ProcessPower.Styles;
using Autodesk.AutoCAD.Runtime;
using Autodesk.ProcessPower.DataLinks;
using Autodesk.ProcessPower.ProjectManager.Acquisition;
using Autodesk.ProcessPower.ProjectManager.SymbolPicklists;
using Autodesk.ProcessPower.Common;
using System.Collections.Specialized;

namespace FenroNor.PlantSync
{
    /// <summary>
    /// Presync and sync logic for the piping classes category. Its results form a tree, because
    /// each matched or new class item nests the items of its derived classes.
    /// </summary>
    internal class P3DClassesSyncCategory : SyncCategory
    {
        /// <summary>
        /// Set during SynchronizeInternal whenever a style is copied, synced or removed in the
        /// target symbol style database. It is reset at the start of each run and read at the end
        /// to decide whether the symbol style drawing is marked as modified.
        /// </summary>
        private bool _symbolStyleDwgModified;

        /// <summary>
        /// Fetches the logger from LogHelper on each access. It is used only by the error paths
        /// that log and then rethrow.
        /// </summary>
        private static ILog Log
        {
            get
            {
                return LogHelper.Log();
            }
        }

        /// <summary>
        /// Maps a target class name to the annotation style name that class ends up with after
        /// sync; PresyncAnnotationStyleClassAttribute fills it. A derived class whose style is
        /// inherited looks up its base class here to show what it will inherit. Entries are only
        /// ever added, and Dictionary.Add throws on a repeated key, so each class can be recorded
        /// once per instance.
        /// </summary>
        private readonly Dictionary<string, string> _classesAnnotationsMap = new Dictionary<string, string>();
        /// <summary>
        /// Same scheme as the annotation map, but for tag format names;
        /// PresyncTagFormatClassAttribute fills it. A class with an inherited tag format shows the
        /// entry of its base class.
        /// </summary>
        private readonly Dictionary<string, string> _classesTagsMap = new Dictionary<string, string>();
        /// <summary>
        /// Selection list name each class property ends up with after sync. The key is the class
        /// name followed directly by the property name: class Pump with property Type gives the key
        /// PumpType. A derived class looks up its base class name plus the same property name.
        /// </summary>
        private readonly Dictionary<string, string> _propSelListMap = new Dictionary<string, string>();
        /// <summary>
        /// Default value of selection-list properties after sync, keyed like the selection list
        /// map. An empty string is stored when the property ends up with no list.
        /// </summary>
        private readonly Dictionary<string, string> _propDefValueSelListMap = new Dictionary<string, string>();

        /// <summary>
        /// syncInfo is later read back through an as-cast to P3DClassesSyncInfo and dereferenced
        /// without a null check, so it must be of that type.
        /// </summary>
        internal P3DClassesSyncCategory(ProjectSynchronizer syncMng, P3DClassesSyncInfo syncInfo)
            : base(syncMng, syncInfo)
        {
        }

        /// <summary>
        /// Caption for this category, taken from the resource strings.
        /// </summary>
        public override string DisplayName
        {
            get
            {
                return PlantToolsResources.P3DClassesText;
            }
        }

        /// <summary>
        /// True because class items carry child items for their derived classes, which
        /// AddChildSyncItem attaches.
        /// </summary>
        public override bool IsHierarchical
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Starts the walk at the root piping class of each project. The roots get no item of their
        /// own. Their direct derived classes are compared with no parent item, so those items land
        /// in the top-level list.
        /// </summary>
        protected override void PreSyncInternal()
        {
            SyncPlantProject srcProject = _prjSyncer.SourceProject;

            SyncPlantProject tgtProject = _prjSyncer.TargetProject;

            IClassDefinition rootClassDef = srcProject.GetRootPipingClassDefinition();

            IClassDefinition tgtrootClassDef = tgtProject.GetRootPipingClassDefinition();

            PresyncLevels(rootClassDef.GetDerivedClasses(), tgtrootClassDef.GetDerivedClasses(), null);
        }

        /// <summary>
        /// Applies the presynced items in three full depth-first passes. Pass one only creates New
        /// classes together with their fields. Pass two only applies Deleted fields of Modified
        /// class items. Pass three applies the New and Modified fields of Modified class items.
        /// Deletions run before additions because a property whose type differs shows up as a
        /// Deleted field and a New field with the same name, and the old property has to be gone
        /// before the new one is added.
        /// </summary>
        protected override void SynchronizeInternal()
        {
            // Set project to exclusive mode
            _prjSyncer.TargetProject.SetExclusiveMode(true);

            // Cleared before the passes, so only styles touched in this run mark the symbol style
            // drawing as modified.
            _symbolStyleDwgModified = false;

            // Pass one: New class items are created here. An item is handled before its children,
            // so a new parent class exists in the target before its new derived classes look it
            // up.
            foreach (SyncItem syncItem in _items)
            {
                SynchronizeNonDeletedItem(syncItem, true, false);
            }

            // Pass two: only the Deleted fields of Modified class items are applied.
            foreach (SyncItem syncItem in _items)
            {
                SynchronizeNonDeletedItem(syncItem, false, true);
            }

            // Pass three: the New and Modified fields of Modified class items are applied, after
            // the deletions of pass two.
            foreach (SyncItem syncItem in _items)
            {
                SynchronizeNonDeletedItem(syncItem, false, false);
            }

            // The database is marked modified after every run, whether or not any item changed
            // anything.
            _prjSyncer.TargetProject.SetDatabaseModified();

            // The symbol style drawing is marked only in runs where a style was copied, synced or
            // removed.
            if (_symbolStyleDwgModified)
            {
                _prjSyncer.TargetProject.SetSymbolStyleDwgModified();
            }
        }

        /// <summary>
        /// A null parent puts the item in the top-level list. Otherwise the item is nested under
        /// its parent class item.
        /// </summary>
        private void AddChildSyncItem(SyncItem parentSyncItem, SyncItem childSyncItem)
        {
            if (parentSyncItem == null)
            {
                _items.Add(childSyncItem);
            }
            else
            {
                parentSyncItem.AddChild(childSyncItem);
            }
        }

        /// <summary>
        /// Walks one level of the class tree and recurses through PresyncClasses. The target
        /// classes drive the first loop. When adding missing items is on, a class found only in
        /// the source produces a New item, together with its whole source subtree.
        /// </summary>
        private void PresyncLevels(ReadOnlyCollection<IClassDefinition> src, ReadOnlyCollection<IClassDefinition> tgt, SyncItem parentSyncItem)
        {
            // Cast without a null check. The dereference in the second loop throws if the sync
            // info is of another type.
            P3DClassesSyncInfo p3dClassesSyncInfo = _syncInfo as P3DClassesSyncInfo;
            // tgt is null when this call walks a subtree that exists only in the source. The
            // matching loop is then skipped, and every source class below counts as missing.
            if (tgt != null && tgt.Count > 0)
            {
                foreach (IClassDefinition tgtClass in tgt)
                {
                    // Cancellation is checked once per class. The exception unwinds the whole
                    // recursive walk.
                    if (PreSyncCancel)
                        throw new PreSyncCancelException("cancel from syncCategory");

                    // Exact, case-sensitive name match within the same level only. A class that
                    // sits under a different base class in the source is not found here.
                    IClassDefinition srcClass = FindClass(src, tgtClass.Name);

                    // Returns null when the class exists only in the target. Target-only classes
                    // and their subtrees therefore get no item and are never offered for deletion.
                    SyncItem syncItem = PresyncClasses(srcClass, tgtClass);

                    if (syncItem != null)
                    {
                        AddChildSyncItem(parentSyncItem, syncItem);
                    }
                }
            }

            // Source classes are offered as new only when Classes.AddMissingItems is set.
            if (src != null && p3dClassesSyncInfo.Classes.AddMissingItems)
            {
                foreach (IClassDefinition srcClass in src)
                {
                    if (PreSyncCancel)
                        throw new PreSyncCancelException("cancel from syncCategory");

                    // FindClass returns null for a null tgt, so inside a source-only subtree every
                    // class becomes New. For example, if source class A with derived classes B and
                    // C is absent from the target, A becomes a New item and the recursion below
                    // adds B and C as New children of A.
                    if (FindClass(tgt, srcClass.Name) == null)
                    {
                        string displayName = _prjSyncer.SourceProject.GetClassLocalizedName(srcClass);
                        // The three-argument ClassInfo leaves the target definition null.
                        // SynchronizeNonDeletedItem reads SourceClassDef from it to create the
                        // class.
                        var classInfoTag = new ClassInfo(srcClass.Name, srcClass.DisplayName, srcClass);
                        var newSyncItem = new SyncItem(SyncStatus.New, displayName, SyncItemType.Generic, classInfoTag);
                        // The class is created empty, so its own properties come as New fields.
                        foreach (IClassPropertyDefinition srcPropDef in srcClass.Properties)
                        {
                            // Only properties declared on this class become fields. Inherited ones
                            // belong to a base class.
                            if (srcPropDef.IsInherited)
                                continue;
                            SyncItemField field = newSyncItem.AddNewField(PlantToolsResources.PropertyText, srcPropDef.Name, new PropertyInfo(srcPropDef, null));
                            // Adds New subfields for each attribute the property sets itself. It
                            // also records the property's selection list and default value in the
                            // maps, for derived classes to read.
                            CheckNewPropertyAttributes(srcPropDef, _prjSyncer.SourceProject.GetPropertyLocalizedName(srcPropDef), field);
                        }
                        // The new item is attached before recursing, so its children nest under
                        // it.
                        AddChildSyncItem(parentSyncItem, newSyncItem);
                        // Recurses with a null target list, which turns every derived source class
                        // into a New child item.
                        PresyncLevels(srcClass.GetDerivedClasses(), null, newSyncItem);
                    }
                }
            }
        }

        /// <summary>
        /// Builds the item for a class that exists on both sides, or returns null. The status event
        /// is raised even when the result is null.
        /// </summary>
        private SyncItem PresyncClasses(IClassDefinition srcClass, IClassDefinition tgtClass)
        {
            // Names the class in the progress message from whichever side exists.
            string className = srcClass != null ? srcClass.Name : tgtClass.Name;
            string message = string.Format(PlantToolsResources.ClassProcessingMessage, className);
            RaiseStatusEvent(this, message, true);

            var p3dClassesSyncInfo = _syncInfo as P3DClassesSyncInfo;
            SyncItem syncItem = null;
            SyncPlantProject srcSyncProject = _prjSyncer.SourceProject;
            SyncPlantProject tgtSyncProject = _prjSyncer.TargetProject;

            Project srcproject = srcSyncProject.P3DProjectPart;
            Project tgtProject = tgtSyncProject.P3DProjectPart;
            // src = tgt 
            if (srcClass != null && tgtClass != null)
            {
                // Matched items keep only the target definition. The sync step looks both classes
                // up again by name instead of using this reference.
                var classInfoTag = new ClassInfo(tgtClass.Name, tgtClass.DisplayName, null, tgtClass);
                string displayName = tgtSyncProject.GetClassLocalizedName(tgtClass);
                // Starts as NotModified. The fields added below carry the individual differences.
                syncItem = new SyncItem(SyncStatus.NotModified, displayName, SyncItemType.Generic, classInfoTag);

                // Class attributes are compared only when Classes.OverwriteExistingItems is on.
                // When it is off, this class writes nothing to the annotation and tag maps, so its
                // derived classes fall back to the source values when showing inherited ones.
                if (p3dClassesSyncInfo.Classes.OverwriteExistingItems)
                {
                    PresyncClassAttributes(srcClass, tgtClass, syncItem);
                }

                // Property comparison has its own option set, passed down so adding, removing and
                // overwriting can be decided per property.
                if (p3dClassesSyncInfo.Properties.Synchronize)
                {
                    PresyncProperties(srcproject, tgtProject, srcClass, tgtClass, syncItem, p3dClassesSyncInfo.Properties);
                }

                if (p3dClassesSyncInfo.Annotations.Synchronize)
                {
                    // When the project symbol styles have already been synchronised, annotations
                    // are only listed as NotModified, and no style work is scheduled here.
                    if (!_prjSyncer.IsProjSymbolStyleSynchronised)
                    {
                        PresyncAnnotations(srcSyncProject, tgtSyncProject, srcClass, tgtClass, syncItem, p3dClassesSyncInfo.Annotations);
                    }
                    else
                    {
                        CreateNotModifiedFieldsForAnnotations(tgtSyncProject, tgtClass, syncItem);
                    }
                }

                // Tags follow the same rule as annotations: they are only listed as NotModified
                // when the project symbol styles are already synchronised.
                if (p3dClassesSyncInfo.Tags.Synchronize)
                {
                    if (!_prjSyncer.IsProjSymbolStyleSynchronised)
                    {
                        PresyncTags(srcSyncProject, tgtSyncProject, srcClass, tgtClass, syncItem, p3dClassesSyncInfo.Tags);
                    }
                    else
                    {
                        CreateNotModifiedFieldsForTags(tgtSyncProject, tgtClass, syncItem);
                    }
                }

                // Derived classes are walked only after this class has written its map entries,
                // because they read those entries to show inherited values.
                PresyncLevels(srcClass.GetDerivedClasses(), tgtClass.GetDerivedClasses(), syncItem);
            }

            // Null unless both definitions were given.
            return syncItem;
        }

        /// <summary>
        /// Lists the target class's tag names as NotModified fields with no tag object, so nothing
        /// is applied for them.
        /// </summary>
        private void CreateNotModifiedFieldsForTags(SyncPlantProject tgtSyncProject, IClassDefinition tgtClass, SyncItem si)
        {
            StringCollection tagNames = tgtSyncProject.GetClassTagNames(tgtClass.Name);
            foreach (string tagName in tagNames)
            {
                si.AddNotModifiedField(PlantToolsResources.TagText, tagName);
            }
        }

        /// <summary>
        /// Lists the target class's annotation names as NotModified fields with no tag object, so
        /// the sync step finds nothing to act on.
        /// </summary>
        private void CreateNotModifiedFieldsForAnnotations(SyncPlantProject tgtSyncProject, IClassDefinition tgtClass, SyncItem si)
        {
            StringCollection annoNames = tgtSyncProject.GetClassAnnotationNames(tgtClass.Name);
            foreach (string annoName in annoNames)
            {
                si.AddNotModifiedField(PlantToolsResources.AnnotationText, annoName);
            }
        }

        /// <summary>
        /// Compares the tag formats of a matched class. Target tags drive the first loop. A tag
        /// present in both becomes NotModified, with optional format subfields. A target-only tag
        /// becomes Deleted, a warning or NotModified, depending on the options. Source-only tags
        /// become New when AddMissingItems is on.
        /// </summary>
        private void PresyncTags(SyncPlantProject srcSyncProject, SyncPlantProject tgtSyncProject, IClassDefinition srcClass, IClassDefinition tgtClass, 
            SyncItem si, OptionsSyncInfo tagsSyncInfo)
        {
            // The direct casts throw if either project part is not a PipingProject.
            PipingProject srcproject = (PipingProject)srcSyncProject.P3DProjectPart;
            PipingProject tgtProject = (PipingProject)tgtSyncProject.P3DProjectPart;
            StringCollection targetTagNames = tgtProject.GetTagFormats(tgtClass.Name, true);
            StringCollection sourceTagNames = srcproject.GetTagFormats(srcClass.Name, true);

            foreach (string targetTagName in targetTagNames)
            {
                // Labels use the target's localized tag name. The ClassTagInfo keeps the raw name
                // that the sync step needs.
                string localizedName = tgtSyncProject.GetTagLocalizedName(targetTagName);

                if (sourceTagNames.Contains(targetTagName))
                {
                    var classTagInfo = new ClassTagInfo(targetTagName);
                    SyncItemField field = si.AddNotModifiedField(PlantToolsResources.TagText, localizedName, classTagInfo);

                    // Prefix and format subfields are added only when existing tags may be
                    // overwritten.
                    if (tagsSyncInfo.OverwriteExistingItems)
                    {
                        PresyncTagAttributes(tgtClass.Name, targetTagName, field, srcproject, tgtProject);
                    }
                }
                else // src does not have such tag
                {
                    var classTagInfo = new ClassTagInfo(targetTagName);
                    if (tagsSyncInfo.RemoveItemsNotInSource)
                    {
                        // A tag still in use in the target is kept with a warning. If class
                        // attributes are being overwritten too, it is deleted anyway.
                        if (tgtSyncProject.IsTagInUse(targetTagName) && !IsClassesAttributesSynched)
                        {
                            si.AddNotModifiedWarningField(PlantToolsResources.TagText, localizedName, classTagInfo, PlantToolsResources.TagInUse);
                        }
                        else
                        {
                            si.AddDeletedField(PlantToolsResources.TagText, localizedName, classTagInfo);
                        }
                    }
                    else
                    {
                        // With removal off, the target-only tag stays and is shown as unchanged.
                        si.AddNotModifiedField(PlantToolsResources.TagText, localizedName, classTagInfo);
                    }
                }
            }

            if (tagsSyncInfo.AddMissingItems)
            {
                foreach (string sourceTagName in sourceTagNames)
                {
                    // StringCollection.Contains compares names exactly, so a tag that differs only
                    // by case counts as missing.
                    if (!targetTagNames.Contains(sourceTagName))
                    {
                        string localizedName = srcSyncProject.GetTagLocalizedName(sourceTagName);
                        var classTagInfo = new ClassTagInfo(sourceTagName);
                        // For a New tag, the sync step copies the source prefix and format into
                        // the target with SetTagFormat.
                        si.AddNewField(PlantToolsResources.TagText, localizedName, classTagInfo);
                    }
                }
            }
        }

        /// <summary>
        /// Applies the same three-way scheme as PresyncTags to the 3D annotation names of the
        /// class. The StyleInfo on each field tells the sync step whether to copy, sync or remove
        /// the style in the symbol style database.
        /// </summary>
        private void PresyncAnnotations(SyncPlantProject srcSyncProject, SyncPlantProject tgtSyncProject, IClassDefinition srcClass, IClassDefinition tgtClass,
            SyncItem si, BlockOptionsSyncInfo annotationsSyncInfo)
        {
            StringCollection annoTypes = tgtSyncProject.GetClass3DAnnotationNames(tgtClass.Name);
            StringCollection sourceAnnoTypes = srcSyncProject.GetClass3DAnnotationNames(srcClass.Name);
            Project srcproject = srcSyncProject.P3DProjectPart;
            Project tgtProject = tgtSyncProject.P3DProjectPart;
            foreach (string anno in annoTypes)
            {
                if (sourceAnnoTypes.Contains(anno))
                {
                    // The overwrite flags travel with the field. For a Modified annotation, the
                    // sync step passes them to SyncStyle to decide whether the properties and the
                    // block are replaced.
                    var styleInfo = new StyleInfo(anno, StyleType.P3DAnnotation, annotationsSyncInfo.OverwriteExistingItems, annotationsSyncInfo.OverwriteBlocks);
                    SyncItemField field = si.AddNotModifiedField(PlantToolsResources.AnnotationText, anno, styleInfo);

                    if (annotationsSyncInfo.OverwriteExistingItems)
                    {
                        // Compares the style's settings in the two symbol style databases and adds
                        // a subfield for each difference.
                        PresyncStyles(anno, StyleType.P3DAnnotation, srcSyncProject.SymbolStyleDbp3d, tgtSyncProject.SymbolStyleDbp3d, field);
                    }

                    if (annotationsSyncInfo.OverwriteBlocks)
                    {
                        // The blocks themselves are not compared. Whenever the option is on, block
                        // overwriting is shown as one Modified subfield with empty values.
                        field.AddSubField(PlantToolsResources.BlockText, string.Empty, string.Empty, SyncStatus.Modified);
                    }
                }
                else
                {
                    // Target-only annotations never overwrite anything, so both flags are false.
                    var styleInfo = new StyleInfo(anno, StyleType.P3DAnnotation, false, false);
                    if (annotationsSyncInfo.RemoveItemsNotInSource)
                    {
                        // An annotation in use in the target is protected by a warning, unless
                        // class attributes are being overwritten.
                        if (tgtSyncProject.IsAnnotationInUse(anno) && !IsClassesAttributesSynched)
                        {
                            si.AddNotModifiedWarningField(PlantToolsResources.AnnotationText, anno, styleInfo, PlantToolsResources.AnnotationInUse);
                        }
                        else
                        {
                            si.AddDeletedField(PlantToolsResources.AnnotationText, anno, styleInfo);
                        }
                    }
                    else
                    {
                        si.AddNotModifiedField(PlantToolsResources.AnnotationText, anno, styleInfo);
                    }
                }
            }

            if (annotationsSyncInfo.AddMissingItems)
            {
                foreach (string sourceAnnoType in sourceAnnoTypes)
                {
                    if (!annoTypes.Contains(sourceAnnoType))
                    {
                        // New annotations are copied whole with CopyStyle. The flags are set, but
                        // the New branch does not read them.
                        var styleInfo = new StyleInfo(sourceAnnoType, StyleType.P3DAnnotation, true, true);
                        si.AddNewField(PlantToolsResources.AnnotationText, sourceAnnoType, styleInfo);
                    }
                }
            }
        }

        /// <summary>
        /// Runs the six class attribute comparisons in a fixed order, each adding fields to the
        /// same item. The annotation style and tag format steps also write entries to their maps.
        /// </summary>
        private void PresyncClassAttributes(IClassDefinition srcClass, IClassDefinition tgtClass, SyncItem si)
        {
            PresyncAnnotationStyleClassAttribute(srcClass, tgtClass, si);
            PresyncTagFormatClassAttribute(srcClass, tgtClass, si);
            PresyncDisplayNameClassAttribute(srcClass, tgtClass, si);
            PresyncSubstitutionClassAttribute(srcClass, tgtClass, si);
            PresyncSupportedStandardsClassAttribute(srcClass, tgtClass, si);
            PresyncFlowDirectionClassAttribute(srcClass, tgtClass, si);
        }

        /// <summary>
        /// Compares localized display names rather than raw ones. A difference yields a Modified
        /// field whose ClassAttributeInfo carries the source name. SyncClassAttributes later writes
        /// that name into the target's string table or DisplayName.
        /// </summary>
        private void PresyncDisplayNameClassAttribute(IClassDefinition srcClass, IClassDefinition tgtClass, SyncItem si)
        {
            var tgtSyncProject = _prjSyncer.TargetProject;

            string srcDisplayName = _prjSyncer.SourceProject.GetClassLocalizedName(srcClass);
            string tgtDisplayName = tgtSyncProject.GetClassLocalizedName(tgtClass);
            if (!srcDisplayName.Equals(tgtDisplayName))
            {
                var classAttributeTag = new ClassAttributeInfo(ClassAttributeInfo.ClassAttributeType.DisplayName, srcDisplayName);
                si.AddModifiedField(PlantToolsResources.DisplayNameText, tgtDisplayName, srcDisplayName, classAttributeTag);
            }
            else // srcAttribute = tgtAttribute
            {
                si.AddNotModifiedField(PlantToolsResources.DisplayNameText, tgtDisplayName);
            }
        }

        /// <summary>
        /// Compares HasFlowDirection across four cases of where each side gets its value. Both
        /// inherited: shown as Modified or NotModified with no tag, so nothing is applied and the
        /// base class decides. Source inherited, target own: a Deleted field with a null value,
        /// which removes the target's override. Source own, target inherited: Modified with the
        /// source value, made explicit even when the values match. Both own: Modified only if the
        /// values differ.
        /// </summary>
        private void PresyncFlowDirectionClassAttribute(IClassDefinition srcClass, IClassDefinition tgtClass, SyncItem si)
        {
            string tgtAttribute;
            string srcAttribute;

            bool srcHasFlowDirection = srcClass.HasFlowDirection;
            bool tgtHasFlowDirection = tgtClass.HasFlowDirection;

            bool srcIsFlowDirectionAttributeInherited = srcClass.IsFlowDirectionInherited;
            bool tgtIsFlowDirectionAttributeInherited = tgtClass.IsFlowDirectionInherited;

            if (srcIsFlowDirectionAttributeInherited && tgtIsFlowDirectionAttributeInherited)
            {
                if (srcHasFlowDirection != tgtHasFlowDirection)
                {
                    // No ClassAttributeInfo is attached, so this difference is only displayed. The
                    // value follows the base class.
                    si.AddField(PlantToolsResources.HasFlowDirection, tgtHasFlowDirection.ToString(), srcHasFlowDirection.ToString(), SyncStatus.Modified);
                }
                else
                {
                    si.AddNotModifiedField(PlantToolsResources.HasFlowDirection, tgtHasFlowDirection.ToString());
                }
            }
            else if (srcIsFlowDirectionAttributeInherited && !tgtIsFlowDirectionAttributeInherited)
            {
                // A null new value is enough here, because deletion reads only the attribute type.
                var classAttributeTag = new ClassAttributeInfo(ClassAttributeInfo.ClassAttributeType.HasFlowDirection, null);
                tgtAttribute = tgtHasFlowDirection.ToString();
                srcAttribute = srcHasFlowDirection.ToString();
                SyncItemField field = si.AddField(PlantToolsResources.HasFlowDirection, tgtAttribute, srcAttribute, SyncStatus.Deleted, classAttributeTag);
                field.Remark = PlantToolsResources.AttributeDeleteRemark;
            }
            else if (!srcIsFlowDirectionAttributeInherited && tgtIsFlowDirectionAttributeInherited)
            {
                var classAttributeTag = new ClassAttributeInfo(ClassAttributeInfo.ClassAttributeType.HasFlowDirection, srcHasFlowDirection);
                tgtAttribute = tgtHasFlowDirection.ToString();
                srcAttribute = srcHasFlowDirection.ToString();
                SyncItemField field = si.AddModifiedField(PlantToolsResources.HasFlowDirection, tgtAttribute, srcAttribute, classAttributeTag);
                // When the values already match, the overwrite remark is attached, because the
                // only change is that the value becomes the class's own. Otherwise the remark is
                // empty.
                field.Remark = (srcHasFlowDirection == tgtHasFlowDirection) ? PlantToolsResources.AttributeOverwriteRemark : string.Empty;
            }
            else
            {
                if (srcHasFlowDirection != tgtHasFlowDirection)
                {
                    var classAttributeTag = new ClassAttributeInfo(ClassAttributeInfo.ClassAttributeType.HasFlowDirection, srcHasFlowDirection);
                    si.AddModifiedField(PlantToolsResources.HasFlowDirection, tgtHasFlowDirection.ToString(), srcHasFlowDirection.ToString(), classAttributeTag);
                }
                else // srcAttribute = tgtAttribute
                {
                    si.AddNotModifiedField(PlantToolsResources.HasFlowDirection, tgtHasFlowDirection.ToString());
                }
            }
        }

        /// <summary>
        /// Same four inheritance cases as the flow direction attribute, applied to the
        /// SupportedStandards number, which is shown through its decimal ToString.
        /// </summary>
        private void PresyncSupportedStandardsClassAttribute(IClassDefinition srcClass, IClassDefinition tgtClass, SyncItem si)
        {
            string tgtAttribute;
            string srcAttribute;

            uint srcSupportedStandards = srcClass.SupportedStandards;
            uint tgtSupportedStandards = tgtClass.SupportedStandards;

            bool srcIsSupportedStandardsAttributeInherited = srcClass.IsSupportedStandardsInherited;
            bool tgtIsSupportedStandardsAttributeInherited = tgtClass.IsSupportedStandardsInherited;

            if (srcIsSupportedStandardsAttributeInherited && tgtIsSupportedStandardsAttributeInherited)
            {
                if (srcSupportedStandards != tgtSupportedStandards)
                {
                    si.AddField(PlantToolsResources.SupportedStandardsText, tgtSupportedStandards.ToString(), srcSupportedStandards.ToString(), SyncStatus.Modified);
                }
                else
                {
                    si.AddNotModifiedField(PlantToolsResources.SupportedStandardsText, tgtSupportedStandards.ToString());
                }
            }
            else if (srcIsSupportedStandardsAttributeInherited && !tgtIsSupportedStandardsAttributeInherited)
            {
                var classAttributeTag = new ClassAttributeInfo(ClassAttributeInfo.ClassAttributeType.SupportedStandards, null);
                tgtAttribute = tgtSupportedStandards.ToString();
                srcAttribute = srcSupportedStandards.ToString();
                SyncItemField field = si.AddField(PlantToolsResources.SupportedStandardsText, tgtAttribute, srcAttribute, SyncStatus.Deleted, classAttributeTag);
                field.Remark = PlantToolsResources.AttributeDeleteRemark;
            }
            else if (!srcIsSupportedStandardsAttributeInherited && tgtIsSupportedStandardsAttributeInherited)
            {
                // The value is boxed as uint, the type that SyncClassAttributes unboxes it to.
                var classAttributeTag = new ClassAttributeInfo(ClassAttributeInfo.ClassAttributeType.SupportedStandards, srcSupportedStandards);
                tgtAttribute = tgtSupportedStandards.ToString();
                srcAttribute = srcSupportedStandards.ToString();
                SyncItemField field = si.AddModifiedField(PlantToolsResources.SupportedStandardsText, tgtAttribute, srcAttribute, classAttributeTag);
                field.Remark = (srcSupportedStandards == tgtSupportedStandards) ? PlantToolsResources.AttributeOverwriteRemark : string.Empty;
            }
            else
            {
                if (srcSupportedStandards != tgtSupportedStandards)
                {
                    var classAttributeTag = new ClassAttributeInfo(ClassAttributeInfo.ClassAttributeType.SupportedStandards, srcSupportedStandards);
                    si.AddModifiedField(PlantToolsResources.SupportedStandardsText, tgtSupportedStandards.ToString(), srcSupportedStandards.ToString(), classAttributeTag);
                }
                else // srcAttribute = tgtAttribute
                {
                    si.AddNotModifiedField(PlantToolsResources.SupportedStandardsText, tgtSupportedStandards.ToString());
                }
            }
        }

        /// <summary>
        /// Same four inheritance cases, applied to the Substitution flag. The value is boxed as
        /// bool for SyncClassAttributes.
        /// </summary>
        private void PresyncSubstitutionClassAttribute(IClassDefinition srcClass, IClassDefinition tgtClass, SyncItem si)
        {
            string tgtAttribute;
            string srcAttribute;

            bool srcSubstitution = srcClass.Substitution;
            bool tgtSubstitution = tgtClass.Substitution;

            bool srcIsSubstitutionAttributeInherited = srcClass.IsSubstitutionInherited;
            bool tgtIsSubstitutionAttributeInherited = tgtClass.IsSubstitutionInherited;

            if (srcIsSubstitutionAttributeInherited && tgtIsSubstitutionAttributeInherited)
            {
                if (srcSubstitution != tgtSubstitution)
                {                   
                    si.AddField(PlantToolsResources.SubstitutionText, tgtSubstitution.ToString(), srcSubstitution.ToString(), SyncStatus.Modified);
                }
                else
                {
                    si.AddNotModifiedField(PlantToolsResources.SubstitutionText, tgtSubstitution.ToString());
                }
            }
            else if (srcIsSubstitutionAttributeInherited && !tgtIsSubstitutionAttributeInherited)
            {
                var classAttributeTag = new ClassAttributeInfo(ClassAttributeInfo.ClassAttributeType.Substitution, null);
                tgtAttribute = tgtSubstitution.ToString();
                srcAttribute = srcSubstitution.ToString();
                SyncItemField field = si.AddField(PlantToolsResources.SubstitutionText, tgtAttribute, srcAttribute, SyncStatus.Deleted, classAttributeTag);
                field.Remark = PlantToolsResources.AttributeDeleteRemark;
            }
            else if (!srcIsSubstitutionAttributeInherited && tgtIsSubstitutionAttributeInherited)
            {
                var classAttributeTag = new ClassAttributeInfo(ClassAttributeInfo.ClassAttributeType.Substitution, srcSubstitution);
                tgtAttribute = tgtSubstitution.ToString();
                srcAttribute = srcSubstitution.ToString();
                SyncItemField field = si.AddModifiedField(PlantToolsResources.SubstitutionText, tgtAttribute, srcAttribute, classAttributeTag);
                field.Remark = (srcSubstitution == tgtSubstitution) ? PlantToolsResources.AttributeOverwriteRemark : string.Empty;
            }
            else
            {
                if (srcSubstitution != tgtSubstitution)
                {
                    var classAttributeTag = new ClassAttributeInfo(ClassAttributeInfo.ClassAttributeType.Substitution, srcSubstitution);
                    si.AddModifiedField(PlantToolsResources.SubstitutionText, tgtSubstitution.ToString(), srcSubstitution.ToString(), classAttributeTag);
                }
                else // srcAttribute = tgtAttribute
                {
                    si.AddNotModifiedField(PlantToolsResources.SubstitutionText, tgtSubstitution.ToString());
                }
            }
        }

        /// <summary>
        /// Compares the tag format name in the four inheritance cases and records the class's
        /// resulting format in the tags map. Where the source sets its own format, the change is
        /// applied only if the name is empty, missing tags are being added, or the target can use
        /// that tag for the class. Otherwise the target value stays, with a warning.
        /// </summary>
        private void PresyncTagFormatClassAttribute(IClassDefinition srcClass, IClassDefinition tgtClass, SyncItem si)
        {
            SyncPlantProject tgtSyncProject = _prjSyncer.TargetProject;
            SyncPlantProject srcSyncProject = _prjSyncer.SourceProject;

            string srcTagFormatName = srcClass.TagFormatName;
            string tgtTagFormatName = tgtClass.TagFormatName;

            bool isSrcTagFormatNameInherited = srcClass.IsTagFormatNameInherited;
            bool isTgtTagFormatNameInherited = tgtClass.IsTagFormatNameInherited;
            
            // The value the target will inherit after sync: the base class's recorded format if
            // the base was presynced, else the source value. For example, if base Pump was
            // recorded as FmtA and the target child currently inherits FmtB, the both-inherited
            // case shows FmtB changing to FmtA.
            string tgtTagFormatNameToShow = srcTagFormatName;
            if (tgtClass.BaseClass != null && _classesTagsMap.ContainsKey(tgtClass.BaseClass.Name))
            {
                tgtTagFormatNameToShow = _classesTagsMap[tgtClass.BaseClass.Name];              
            }

            // The name shown for the inherited value is localized through the source project.
            string tgtTagFormatNameToShowLoc = srcSyncProject.GetTagLocalizedName(tgtTagFormatNameToShow);

            string srcTagFormatNameLoc = srcSyncProject.GetTagLocalizedName(srcTagFormatName);
            string tgtTagFormatNameLoc = tgtSyncProject.GetTagLocalizedName(tgtTagFormatName);

            string currentTagFormat = null;
            if (isSrcTagFormatNameInherited && isTgtTagFormatNameInherited)
            {
                // Display only. No ClassAttributeInfo is attached, because the change follows from
                // the base class.
                if (tgtTagFormatNameToShow != tgtTagFormatName)
                {
                    si.AddModifiedField(PlantToolsResources.TagFormatNameText, tgtTagFormatNameLoc, tgtTagFormatNameToShowLoc);
                   
                    currentTagFormat = tgtTagFormatNameToShow;
                }
                else
                {
                    si.AddNotModifiedField(PlantToolsResources.TagFormatNameText, tgtTagFormatNameLoc);
                    currentTagFormat = tgtTagFormatName;
                }
            }
            else if (isSrcTagFormatNameInherited && !isTgtTagFormatNameInherited)
            {
                // Deleting the target override makes the class inherit again. The new column shows
                // what it will then inherit.
                var classAttributeTag = new ClassAttributeInfo(ClassAttributeInfo.ClassAttributeType.TagFormatName, null);
                var field = si.AddField(PlantToolsResources.TagFormatNameText, tgtTagFormatNameLoc, tgtTagFormatNameToShowLoc, SyncStatus.Deleted, classAttributeTag);
                field.Remark = PlantToolsResources.AttributeDeleteRemark;
                
                currentTagFormat = tgtTagFormatNameToShow;
            }
            else if (!isSrcTagFormatNameInherited && isTgtTagFormatNameInherited)
            {
                // For differing names, the source format is applied if it is empty, if missing
                // tags are being added, or if the target already offers that tag for the class.
                if (srcTagFormatName != tgtTagFormatName)
                {
                    // If "Add missing items" option is off then Add target tag to the scope if need.
                    if (string.IsNullOrEmpty(srcTagFormatName) || AreMissingTagsAdded || tgtSyncProject.IsTagAvailableForClass(tgtClass, srcTagFormatName))
                    {
                        var classAttributeTag = new ClassAttributeInfo(ClassAttributeInfo.ClassAttributeType.TagFormatName, srcTagFormatName);
                        si.AddModifiedField(PlantToolsResources.TagFormatNameText, tgtTagFormatNameLoc, srcTagFormatNameLoc, classAttributeTag);
                        currentTagFormat = srcTagFormatName;
                    }
                    else
                    {
                        // Otherwise the target keeps its format, the field warns that the source
                        // tag is unavailable, and that target format is what gets recorded.
                        si.AddNotModifiedField(PlantToolsResources.TagFormatNameText, tgtTagFormatName).Warning =
                          string.Format(PlantToolsResources.TagNotAvailableInTarget, srcTagFormatNameLoc);
                        currentTagFormat = tgtTagFormatName;
                    }
                }
                else // srcAttribute = tgtAttribute
                {
                    // Equal names still give a Modified field, so the target's inherited format
                    // becomes the class's own.
                    var classAttributeTag = new ClassAttributeInfo(ClassAttributeInfo.ClassAttributeType.TagFormatName, srcTagFormatName);
                    var field = si.AddModifiedField(PlantToolsResources.TagFormatNameText, tgtTagFormatNameLoc, srcTagFormatNameLoc, classAttributeTag);
                    field.Remark = PlantToolsResources.AttributeOverwriteRemark;
                    currentTagFormat = srcTagFormatName;
                }
            }
            else // !srcIsTagFormatNameInherited && !tgtIsTagFormatNameInherited
            {
                // Both sides own their format: the same availability rule applies, and equal names
                // are shown as unchanged.
                if (srcTagFormatName != tgtTagFormatName)
                {
                    // If "Add missing items" option is off then Add target tag to the scope if need.
                    if (string.IsNullOrEmpty(srcTagFormatName) || AreMissingTagsAdded || tgtSyncProject.IsTagAvailableForClass(tgtClass, srcTagFormatName))
                    {
                        var classAttributeTag = new ClassAttributeInfo(ClassAttributeInfo.ClassAttributeType.TagFormatName, srcTagFormatName);
                        si.AddModifiedField(PlantToolsResources.TagFormatNameText, tgtTagFormatNameLoc, srcTagFormatNameLoc, classAttributeTag);
                        currentTagFormat = srcTagFormatName;
                    }
                    else
                    {
                        si.AddNotModifiedField(PlantToolsResources.TagFormatNameText, tgtTagFormatNameLoc).Warning =
                          string.Format(PlantToolsResources.TagNotAvailableInTarget, srcTagFormatName);
                        currentTagFormat = tgtTagFormatName;
                    }
                }
                else // srcAttribute = tgtAttribute
                {
                    si.AddNotModifiedField(PlantToolsResources.TagFormatNameText, tgtTagFormatName);
                    currentTagFormat = tgtTagFormatName;
                }
            }

            // Records the format chosen above for this class. Dictionary.Add throws if the class
            // name was already recorded.
            _classesTagsMap.Add(tgtClass.Name, currentTagFormat);
        }

        /// <summary>
        /// Annotation style counterpart of the tag format comparison. It uses the same four cases,
        /// the same base-class lookup through the annotations map, and the same availability rule,
        /// here with AreMissingAnnotationsAdded and IsAnnotationAvailableForClass.
        /// </summary>
        private void PresyncAnnotationStyleClassAttribute(IClassDefinition srcClass, IClassDefinition tgtClass, SyncItem si)
        {
            SyncPlantProject tgtSyncProject = _prjSyncer.TargetProject;

            string srcAttribute = srcClass.AnnotationStyleName;
            string tgtAttribute = tgtClass.AnnotationStyleName;

            bool srcIsAttributeInherited = srcClass.IsAnnotationStyleInherited;
            bool tgtIsAttributeInherited = tgtClass.IsAnnotationStyleInherited;

            // Starts from the source value and switches to the base class's recorded style if the
            // base was presynced.
            string tgtClassAnnoStyle = srcAttribute;
            if (tgtClass.BaseClass != null && _classesAnnotationsMap.ContainsKey(tgtClass.BaseClass.Name))
            {
                tgtClassAnnoStyle = _classesAnnotationsMap[tgtClass.BaseClass.Name];
            }

            string currentAnno = null;
            if (srcIsAttributeInherited && tgtIsAttributeInherited)
            {
                if (tgtClassAnnoStyle != tgtAttribute)
                {
                    // Display only: the inherited style follows the base class.
                    si.AddModifiedField(PlantToolsResources.AnnotationStyleNameText, tgtAttribute, tgtClassAnnoStyle);
                    currentAnno = tgtClassAnnoStyle;
                }
                else
                {
                    si.AddNotModifiedField(PlantToolsResources.AnnotationStyleNameText, tgtAttribute);
                    currentAnno = tgtAttribute;
                }
            }
            else if (srcIsAttributeInherited && !tgtIsAttributeInherited)
            {
                var classAttributeTag = new ClassAttributeInfo(ClassAttributeInfo.ClassAttributeType.AnnotationStyleName, null);
                var field = si.AddField(PlantToolsResources.AnnotationStyleNameText, tgtAttribute, tgtClassAnnoStyle, SyncStatus.Deleted, classAttributeTag);
                field.Remark = PlantToolsResources.AttributeDeleteRemark;
                currentAnno = tgtClassAnnoStyle;
            }
            else if (!srcIsAttributeInherited && tgtIsAttributeInherited)
            {
                if (srcAttribute != tgtAttribute)
                {
                    // If "Add missing items" option is off then Add target annotation to the class if need.               

                    if (string.IsNullOrEmpty(srcAttribute) || AreMissingAnnotationsAdded || tgtSyncProject.IsAnnotationAvailableForClass(tgtClass, srcAttribute))
                    {
                        // Applied when the source style is empty, annotations are being added, or
                        // the target already offers that annotation for the class.
                        var classAttributeTag = new ClassAttributeInfo(ClassAttributeInfo.ClassAttributeType.AnnotationStyleName, srcAttribute);
                        si.AddModifiedField(PlantToolsResources.AnnotationStyleNameText, tgtAttribute, srcAttribute, classAttributeTag);
                        currentAnno = srcAttribute;
                    }
                    else
                    {
                        // The target keeps its own style, and the warning names the unavailable
                        // source style.
                        si.AddNotModifiedField(PlantToolsResources.AnnotationStyleNameText, tgtAttribute).Warning =
                            string.Format(PlantToolsResources.AnnotationNotAvailableInTarget, srcAttribute);
                        currentAnno = tgtAttribute;
                    }
                }
                else // srcAttribute = tgtAttribute
                {
                    // Equal values still make the target's inherited style explicit, with the
                    // overwrite remark.
                    var classAttributeTag = new ClassAttributeInfo(ClassAttributeInfo.ClassAttributeType.AnnotationStyleName, srcAttribute);
                    var field = si.AddModifiedField(PlantToolsResources.AnnotationStyleNameText, tgtAttribute, srcAttribute, classAttributeTag);
                    field.Remark = PlantToolsResources.AttributeOverwriteRemark;
                    currentAnno = srcAttribute;
                }
            }
            else
            {
                if (srcAttribute != tgtAttribute)
                {
                    // If "Add missing items" option is off then Add target annotation to the class if need.               
                    if (string.IsNullOrEmpty(srcAttribute) || AreMissingAnnotationsAdded || tgtSyncProject.IsAnnotationAvailableForClass(tgtClass, srcAttribute))
                    {
                        var classAttributeTag = new ClassAttributeInfo(ClassAttributeInfo.ClassAttributeType.AnnotationStyleName, srcAttribute);
                        si.AddModifiedField(PlantToolsResources.AnnotationStyleNameText, tgtAttribute, srcAttribute, classAttributeTag);
                        currentAnno = srcAttribute;
                    }
                    else
                    {                       
                        si.AddNotModifiedField(PlantToolsResources.AnnotationStyleNameText, tgtAttribute).Warning =
                            string.Format(PlantToolsResources.AnnotationNotAvailableInTarget, srcAttribute);
                        currentAnno = tgtAttribute;
                    }
                }
                else // srcAttribute = tgtAttribute
                {
                    si.AddNotModifiedField(PlantToolsResources.AnnotationStyleNameText, tgtAttribute);
                    currentAnno = tgtAttribute;
                }
            }

            // Every compared class gets an entry for its derived classes to read.
            _classesAnnotationsMap.Add(tgtClass.Name, currentAnno);
        }
        
        /// <summary>
        /// Compares the properties of a matched class. A target property that the source also has
        /// gets NotModified with attribute subfields, or a Deleted plus New pair when the types
        /// differ. A target property the source lacks gets Deleted or NotModified, depending on the
        /// remove option. Source-only properties become New when AddMissingItems is on.
        /// </summary>
        private void PresyncProperties(Project srcProject, Project tgtProject, IClassDefinition srcClass, IClassDefinition tgtClass,
            SyncItem si,
            OptionsSyncInfo propsSyncInfo)
        {
            SyncPlantProject tgtSyncProject = _prjSyncer.TargetProject;
            SyncPlantProject srcSyncProject = _prjSyncer.SourceProject;
            foreach (IClassPropertyDefinition tgtPropDef in tgtClass.Properties)
            {
                PropertyInfo propInfoTag = null;
                string displName = tgtSyncProject.GetPropertyLocalizedName(tgtPropDef);
                string propertyText = PlantToolsResources.PropertyText;
                if (tgtPropDef.IsInherited)
                {
                    // A leading star in the label marks a property the class inherits.
                    propertyText = "*" + propertyText;
                }

                SyncItemField field;
                bool isSrcHasProp = false;
                IClassPropertyDefinition srcPropDef = null;
                if (srcClass.HasProperty(tgtPropDef.Name, false))
                {
                    // A property the source only inherits while the target declares it itself
                    // counts as absent from the source. It falls to the remove option below.
                    srcPropDef = srcClass.GetProperty(tgtPropDef.Name);

                    // if the source property def is inherited and the target not inherited than the synchro is check if is possible
                    if (!(srcPropDef.IsInherited && !tgtPropDef.IsInherited))
                        isSrcHasProp = true;
                }

                if (isSrcHasProp)
                {
                    propInfoTag = new PropertyInfo(srcPropDef, tgtPropDef);
                    if (propsSyncInfo.OverwriteExistingItems == true)
                    {
                        // Equal property types allow an attribute-by-attribute comparison.
                        if (string.Equals(srcPropDef.PropertyType, tgtPropDef.PropertyType))
                        {
                            field = si.AddNotModifiedField(propertyText, tgtPropDef.Name, propInfoTag);
                            PresyncPropertyAttributes(srcProject, tgtProject, srcPropDef, tgtPropDef, field);
                        }
                        else
                        {
                            // A declared target property drops the source definition from its tag.
                            // An inherited one keeps both definitions.
                            if (!tgtPropDef.IsInherited)
                            {
                                propInfoTag = new PropertyInfo(null, tgtPropDef);
                            }
                            // A type change cannot be applied in place, so the target property is
                            // deleted and the source one is added. Both fields are created without
                            // a checkbox. Pass two performs the deletion before pass three
                            // performs the addition.
                            field = si.AddDeletedField(propertyText, tgtPropDef.Name, propInfoTag);
                            field.Warning = PlantToolsResources.DifferentPropertyType2;
                            field.HasCheckBox = false;

                            string srcDisplayName = srcSyncProject.GetPropertyLocalizedName(srcPropDef);
                            var addPropInfoTag = new PropertyInfo(srcPropDef, null);
                            field = si.AddNewField(propertyText, srcPropDef.Name, addPropInfoTag);
                            field.Warning = PlantToolsResources.DifferentPropertyType2;
                            field.HasCheckBox = false;
                            CheckNewPropertyAttributes(srcPropDef, srcDisplayName, field);
                        }

                    }
                    else
                    {
                        // With overwriting off, a shared property is listed without comparing its
                        // attributes.
                        field = si.AddNotModifiedField(propertyText, tgtPropDef.Name, propInfoTag);
                    }
                }
                else
                {
                    if (propsSyncInfo.RemoveItemsNotInSource)
                    {
                        if (!tgtPropDef.IsInherited)
                        {
                            propInfoTag = new PropertyInfo(null, tgtPropDef);
                        }
                        // For an inherited target property the tag stays null here, so the sync
                        // step finds no PropertyInfo and takes no action for this Deleted field.
                        field = si.AddDeletedField(propertyText, tgtPropDef.Name, propInfoTag);
                    }
                    else
                    {
                        // With removal off, the target-only property is kept and shown with only
                        // its target definition.
                        propInfoTag = new PropertyInfo(null, tgtPropDef);
                        field = si.AddNotModifiedField(propertyText, tgtPropDef.Name, propInfoTag);
                    }
                }

                // Fields for inherited target properties are created without a checkbox, whichever
                // branch made them.
                if (tgtPropDef.IsInherited)
                {
                    field.HasCheckBox = false;
                }
            }

            // Source properties the target class lacks are offered as New. Inherited ones are
            // included, but without a checkbox.
            if (propsSyncInfo.AddMissingItems)
            {
                foreach (IClassPropertyDefinition srcPropDef in srcClass.Properties)
                {
                    string propertyText = PlantToolsResources.PropertyText;
                    if (srcPropDef.IsInherited)
                    {
                        propertyText = "*" + propertyText;
                    }

                    if (!tgtClass.HasProperty(srcPropDef.Name, false))
                    {
                        string srcDisplayName = srcSyncProject.GetPropertyLocalizedName(srcPropDef);
                        var propInfoTag = new PropertyInfo(srcPropDef, null);
                        SyncItemField field = si.AddNewField(propertyText, srcPropDef.Name, propInfoTag);
                        if (srcPropDef.IsInherited)
                        {
                            field.HasCheckBox = false;
                        }
                        // Adds New subfields for the attributes the source property sets itself.
                        CheckNewPropertyAttributes(srcPropDef, srcDisplayName, field);
                    }
                }
            }
        }

        /// <summary>
        /// Describes a property that is being added. Each attribute the source sets itself becomes
        /// a New subfield with no old value and a PropertyAttributeInfo; SyncPropertyAttributes
        /// applies these after the property is created. Inherited attributes are skipped.
        /// Selection-list properties also record their list and default value in the maps.
        /// </summary>
        private void CheckNewPropertyAttributes(IClassPropertyDefinition srcPropDef, string srcDisplayName, SyncItemField field)
        {
            string srcAttribute;
            bool srcBoolAttribute;
            string tgtAttribute;

            if (!srcPropDef.IsDisplayNameAttributeInherited)
            {
                var propAttributeTag = new PropertyAttributeInfo(PropertyAttributeInfo.PropertyAttributeType.DisplayName, srcDisplayName);
                field.AddSubField(PlantToolsResources.DisplayNameText, null, srcDisplayName, SyncStatus.New, propAttributeTag);
            }

            srcAttribute = srcPropDef.ReadOnly.ToString();
            if (!srcPropDef.IsReadOnlyInherited)
            {
                var propAttributeTag = new PropertyAttributeInfo(PropertyAttributeInfo.PropertyAttributeType.ReadOnly, srcPropDef.ReadOnly);
                field.AddSubField(PlantToolsResources.ReadOnlyText, null, srcAttribute, SyncStatus.New, propAttributeTag);
            }

            srcBoolAttribute = srcPropDef.Hidden;
            // Shown as Visible, the negation of Hidden: Hidden true displays False. The tag keeps
            // the raw Hidden value that is written back.
            tgtAttribute = (!srcBoolAttribute).ToString();
            if (!srcPropDef.IsHiddenAttributeInherited)
            {
                var propAttributeTag = new PropertyAttributeInfo(PropertyAttributeInfo.PropertyAttributeType.Hidden, srcBoolAttribute);
                field.AddSubField(PlantToolsResources.VisibleText, null, tgtAttribute, SyncStatus.New, propAttributeTag);
            }

            srcAttribute = srcPropDef.Description;
            if (!srcPropDef.IsDescriptionInherited)
            {
                var propAttributeTag = new PropertyAttributeInfo(PropertyAttributeInfo.PropertyAttributeType.Description, srcAttribute);
                field.AddSubField(PlantToolsResources.DescriptionText, null, srcAttribute, SyncStatus.New, propAttributeTag);
            }

            // For selection-list properties, the list name and default value are tracked so that
            // derived classes can show what they inherit.
            if (srcPropDef.IsRegularPickListColumn || srcPropDef.IsSymbolPickListColumn)
            {
                string selListSrcAttr = srcPropDef.GetPicklistName();
                string tgtSelListTgtAttr = selListSrcAttr;
                // An inherited list shows the base class's recorded list when there is one, else
                // the source's own list name.
                if (srcPropDef.ClassDefinition.BaseClass != null && 
                        _propSelListMap.ContainsKey(srcPropDef.ClassDefinition.BaseClass.Name + srcPropDef.Name))
                {
                    tgtSelListTgtAttr = _propSelListMap[srcPropDef.ClassDefinition.BaseClass.Name + srcPropDef.Name];
                }
                                
                string shownSrcListName = null;
                string shownSrcListDefValue;
                if (srcPropDef.IsSelectionListTypeInherited)
                {
                    shownSrcListName = tgtSelListTgtAttr;
                }
                else
                {
                    var propAttributeTag = new PropertyAttributeInfo(PropertyAttributeInfo.PropertyAttributeType.SelectionList, selListSrcAttr);
                    field.AddSubField(PlantToolsResources.SelectionList, null, selListSrcAttr, SyncStatus.New, propAttributeTag);
                    shownSrcListName = selListSrcAttr;
                }

                // Recorded under this class name plus the property name. Dictionary.Add throws if
                // the property was already recorded for this class.
                _propSelListMap.Add(srcPropDef.ClassDefinition.Name + srcPropDef.Name, shownSrcListName);

                // A default value is considered only when the property ends up with a list.
                // Otherwise an empty default is recorded.
                if (!string.IsNullOrEmpty(shownSrcListName))
                {
                    string tgtDefValue = string.Empty;
                    if (srcPropDef.ClassDefinition.BaseClass != null && 
                            _propDefValueSelListMap.ContainsKey(srcPropDef.ClassDefinition.BaseClass.Name + srcPropDef.Name))
                    {
                        tgtDefValue = _propDefValueSelListMap[srcPropDef.ClassDefinition.BaseClass.Name + srcPropDef.Name];
                    }

                    string defalutSrcListValueSrcVal = srcPropDef.DefaultValue;
                    // An inherited default shows the base class's recorded default, which is empty
                    // when none was recorded.
                    if (srcPropDef.IsDefaultValueInherited)
                    {
                        shownSrcListDefValue = tgtDefValue;
                    }
                    else
                    {
                        var propAttributeTag = new PropertyAttributeInfo(PropertyAttributeInfo.PropertyAttributeType.DefaultValue, defalutSrcListValueSrcVal);
                        field.AddSubField(PlantToolsResources.DefaultValueText, null, defalutSrcListValueSrcVal, SyncStatus.New, propAttributeTag);
                        shownSrcListDefValue = defalutSrcListValueSrcVal;
                    }
                }
                else
                {
                    shownSrcListDefValue = string.Empty;
                }

                _propDefValueSelListMap.Add(srcPropDef.ClassDefinition.Name + srcPropDef.Name, shownSrcListDefValue);
            }
            else
            {
                // Non-list properties get a New default value subfield only when the source sets
                // its own default.
                if (!srcPropDef.IsDefaultValueInherited)
                {
                    var propAttributeTag = new PropertyAttributeInfo(PropertyAttributeInfo.PropertyAttributeType.DefaultValue, srcPropDef.DefaultValue);
                    field.AddSubField(PlantToolsResources.DefaultValueText, null, srcPropDef.DefaultValue, SyncStatus.New, propAttributeTag);
                }
            }

            // A source acquisition rule is offered as a New subfield, because the target has no
            // property to compare it with.
            if (_prjSyncer.SourceProject.P3DProjectPart.IsAcquisitionProperty(srcPropDef.ClassDefinition.Name, srcPropDef.Name))
            {
                PresyncAcquisitionRules(srcPropDef, null, field);
            }
        }

        /// <summary>
        /// Applies one item and then its children; the two flags select which pass this is. A
        /// disabled item, or one without ClassInfo, returns before the child loop, so its whole
        /// subtree is skipped.
        /// </summary>
        private void SynchronizeNonDeletedItem(SyncItem syncItem, bool syncNewClasses, bool syncDeletedFields)
        {
            if (syncItem.DisabledFromPresnc)
                return;
            
            SyncPlantProject srcSyncProject = _prjSyncer.SourceProject;
            SyncPlantProject tgtSyncProject = _prjSyncer.TargetProject;
            // Direct casts: a project part that is not a PipingProject throws here.
            PipingProject srcPrj = (PipingProject)srcSyncProject.P3DProjectPart;
            PipingProject tgtPrj = (PipingProject)tgtSyncProject.P3DProjectPart;

            IClassDefinition srcRoot = srcSyncProject.GetRootPipingClassDefinition();
            IClassDefinition tgtRoot = tgtSyncProject.GetRootPipingClassDefinition();

            var classInfoTag = syncItem.Tag as ClassInfo;
            if (classInfoTag == null)
                return;
           
            switch (syncItem.Status)
            {
                // New class items are handled only in pass one.
                case SyncStatus.New:
                    if (!syncNewClasses)
                        break;

                    IClassDefinition srcClassDef = classInfoTag.SourceClassDef;
                    // The parent is looked up among the target's derived classes by the source
                    // base class name. If it is missing, the class is not created, but its
                    // children are still visited.
                    IClassDefinition tgtClassParent = tgtRoot.GetDerivedClassDefinition(srcClassDef.BaseClass.Name);
                    if (tgtClassParent == null)
                        break;
                    
                    // Create a new class
                    tgtClassParent.AddNewClass(srcClassDef);
                    // Fetched again by name, so the fields below can be applied to the class just
                    // added.
                    IClassDefinition tgtClassDef = tgtClassParent.GetDerivedClassDefinition(srcClassDef.Name);

                    if (syncItem.Fields.Count > 0)
                    {
                        foreach (SyncItemField field in syncItem.Fields)
                        {
                            if (field.DisabledFromPresnc)
                                continue;
                            
                            // Each field is checked against every tag type in turn, so it is
                            // handled by whichever tag it carries.
                            var classAttributeTag = field.Tag as ClassAttributeInfo;
                            if (classAttributeTag != null)
                            {
                                SyncClassAttributes(tgtClassDef, classAttributeTag, field.Status);
                            }

                            var propInfoTag = field.Tag as PropertyInfo;
                            if (propInfoTag != null)
                            {
                                IClassPropertyDefinition propDef = null;
                                // In a new class, New property fields add the property. Modified
                                // ones look up an existing property by the source name. Any other
                                // status leaves propDef null, and the attributes are skipped.
                                if (field.Status == SyncStatus.New)
                                {
                                    propDef = tgtClassDef.AddNewProperty(propInfoTag.SourcePropertyDef);
                                }
                                else 
                                {
                                    if (field.Status == SyncStatus.Modified)
                                    {
                                        propDef = tgtClassDef.GetProperty(propInfoTag.SourcePropertyDef.Name);
                                    }
                                }

                                if (propDef != null)
                                {
                                    SyncPropertyAttributes(propInfoTag.SourcePropertyDef, propDef, field);
                                }
                            }

                            var annoStyleTag = field.Tag as StyleInfo;
                            // Only New annotation fields copy a style into the target symbol style
                            // database.
                            if (annoStyleTag != null && field.Status == SyncStatus.New)
                            {
                                _symbolStyleDwgModified = true;
                                StyleTagUtils.CopyStyle(annoStyleTag.Name, annoStyleTag.StyleType, srcSyncProject.SymbolStyleDb, tgtSyncProject.SymbolStyleDb);
                            }

                            var classTagInfo = field.Tag as ClassTagInfo;
                            if (classTagInfo != null && field.Status == SyncStatus.New)
                            {
                                string oldFormat, newFormat;
                                // Copies the source prefix and format of the tag into the target.
                                srcPrj.GetTagFormat(classTagInfo.Name, out oldFormat, out newFormat);
                                tgtPrj.SetTagFormat(classTagInfo.Name, oldFormat, newFormat, true);
                            }
                        }
                    }
                    break;
                case SyncStatus.Modified:
                    // Modified class items are handled in passes two and three.
                    if (syncNewClasses)
                        break;

                    if (syncItem.Fields.Count <= 0)
                        break;

                    // Both classes are looked up by name from the roots. A class missing on either
                    // side is skipped along with its fields, though its children are still
                    // visited.
                    IClassDefinition tgtClassDefn = tgtRoot.GetDerivedClassDefinition(classInfoTag.Name);
                    IClassDefinition srcClassDefn = srcRoot.GetDerivedClassDefinition(classInfoTag.Name);
                    if (tgtClassDefn == null || srcClassDefn == null)
                        break;

                    foreach (SyncItemField field in syncItem.Fields)
                    {
                        if (field.DisabledFromPresnc)
                            continue;
                        
                        var propInfoTag = field.Tag as PropertyInfo;
                        var annoStyleTag = field.Tag as StyleInfo;
                        var classTagInfo = field.Tag as ClassTagInfo;
                        var classAttributeTag = field.Tag as ClassAttributeInfo;

                        // Class attribute fields are applied before the status switch, and the
                        // pass flags do not gate them.
                        if (classAttributeTag != null)
                        {
                            SyncClassAttributes(tgtClassDefn, classAttributeTag, field.Status);
                        }

                        switch (field.Status)
                        {
                            case SyncStatus.New:
                                // New fields wait for pass three, after the deletions.
                                if (syncDeletedFields)
                                    break;

                                if (propInfoTag != null)
                                {
                                    // The property is added first, so its attributes can be
                                    // written onto the new target definition.
                                    IClassPropertyDefinition propDef = tgtClassDefn.AddNewProperty(propInfoTag.SourcePropertyDef);
                                    SyncPropertyAttributes(propInfoTag.SourcePropertyDef, propDef, field);
                                }
                                if (annoStyleTag != null)
                                {
                                    _symbolStyleDwgModified = true;
                                    StyleTagUtils.CopyStyle(annoStyleTag.Name, annoStyleTag.StyleType, srcSyncProject.SymbolStyleDb, tgtSyncProject.SymbolStyleDb);
                                }
                                if (classTagInfo != null)
                                {
                                    string oldFormat, newFormat;
                                    srcPrj.GetTagFormat(classTagInfo.Name, out oldFormat, out newFormat);
                                    tgtPrj.SetTagFormat(classTagInfo.Name, oldFormat, newFormat, true);
                                }
                                break;
                            case SyncStatus.Modified:
                                if (syncDeletedFields)
                                    break;

                                // Attributes are written onto the existing target property that
                                // the tag holds.
                                if (propInfoTag != null)
                                {
                                    SyncPropertyAttributes(propInfoTag.SourcePropertyDef, propInfoTag.TargetPropertyDef, field);
                                }
                                if (annoStyleTag != null)
                                {
                                    _symbolStyleDwgModified = true;
                                    // Syncs the existing target style from the source, using the
                                    // overwrite flags stored when the field was built.
                                    StyleTagUtils.SyncStyle(annoStyleTag.Name, annoStyleTag.StyleType, srcSyncProject.SymbolStyleDb, tgtSyncProject.SymbolStyleDb,
                                        annoStyleTag.OverwriteProperties,
                                        annoStyleTag.OverwriteBlock);
                                }
                                if (classTagInfo != null)
                                {
                                    string srcTagProffix, srcTagFormat;
                                    // The target format is deleted and then set again from the
                                    // source prefix and format.
                                    srcPrj.GetTagFormat(classTagInfo.Name, out srcTagProffix, out srcTagFormat);
                                    tgtPrj.DeleteTagFormat(classTagInfo.Name, true);
                                    tgtPrj.SetTagFormat(classTagInfo.Name, srcTagProffix, srcTagFormat, true);
                                }
                                break;
                            case SyncStatus.Deleted:
                                // Deleted fields are handled only in pass two. In the other
                                // passes, continue moves on to the next field.
                                if (!syncDeletedFields)
                                    continue;

                                if (propInfoTag != null)
                                {
                                    // For a Deleted property field, the tag holds the target
                                    // definition to remove.
                                    RemoveProperty(propInfoTag.TargetPropertyDef);
                                }
                                if (annoStyleTag != null)
                                {
                                    _symbolStyleDwgModified = true;
                                    // Removing an annotation style also marks the symbol style
                                    // drawing for saving.
                                    StyleTagUtils.RemoveStyle(tgtSyncProject.SymbolStyleDb, annoStyleTag.Name, annoStyleTag.StyleType);
                                }
                                if (classTagInfo != null)
                                {
                                    tgtPrj.DeleteTagFormat(classTagInfo.Name, true);
                                }
                                break;
                        }
                    }
                    break;
            }

            // Children are visited whatever this item's status is, so New and Modified classes
            // deeper in the tree are reached.
            foreach (SyncItem item in syncItem.Items)
            {
                SynchronizeNonDeletedItem(item, syncNewClasses, syncDeletedFields);
            }
        }

        /// <summary>
        /// Makes sure the selection list a source property refers to exists in the target with at
        /// least the source values. Regular lists are handled only when missing selection lists are
        /// not already being added project-wide. Symbol lists are handled in every case.
        /// </summary>
        private void AddListsIfNeeded(IClassPropertyDefinition srcColumn)
        {
            Project srcprj = _prjSyncer.SourceProject.P3DProjectPart;
            Project tgtprj = _prjSyncer.TargetProject.P3DProjectPart;

            // Regular lists: a target list with the same name gains the missing values. If the
            // target has no such list, one is created with the source name and display name and
            // then filled.
            if (srcColumn.IsRegularPickListColumn)
            {
                string picklistname = srcColumn.GetPicklistName();

                if (!_prjSyncer.AreMissingSelectionListsAdded && !string.IsNullOrEmpty(picklistname))
                {
                    PnPPicklist srcPicklist = null;
                    if (srcprj.Picklists.Contains(picklistname))
                    {
                        srcPicklist = srcprj.Picklists[picklistname];
                    }
                    PnPPicklist tgtPicklist = null;
                    if (tgtprj.Picklists.Contains(picklistname))
                    {
                        tgtPicklist = tgtprj.Picklists[picklistname];
                    }

                    if (srcPicklist != null)
                    {
                        if (tgtPicklist != null)
                        {
                            foreach (PnPPicklistItem picklistItem in srcPicklist)
                            {
                                // Values are matched by Value, so a value already in the target
                                // keeps its target description.
                                if (!tgtPicklist.Contains(picklistItem.Value))
                                {
                                    tgtPicklist.Add(picklistItem.Value, picklistItem.Description);
                                }
                            }
                        }
                        else
                        {
                            tgtPicklist = tgtprj.Picklists.Add(srcPicklist.Name, srcPicklist.DisplayName, false);

                            foreach (PnPPicklistItem picklistItem in srcPicklist)
                            {
                                tgtPicklist.Add(picklistItem.Value, picklistItem.Description);
                            }
                        }
                    }
                }
            }

            // Symbol lists are looked up by name and cast. A list of another kind counts as
            // absent.
            if (srcColumn.IsSymbolPickListColumn)
            {
                string picklistname = srcColumn.GetPicklistName();
                if (!string.IsNullOrEmpty(picklistname))
                {
                    PnPSymbolPicklist srcPicklist = null;
                    if (srcprj.Picklists.Contains(picklistname))
                    {
                        srcPicklist = srcprj.Picklists[picklistname] as PnPSymbolPicklist;
                    }
                    PnPSymbolPicklist tgtPicklist = null;
                    if (tgtprj.Picklists.Contains(picklistname))
                    {
                        tgtPicklist = tgtprj.Picklists[picklistname] as PnPSymbolPicklist;
                    }

                    if (srcPicklist != null)
                    {
                        if (tgtPicklist != null)
                        {
                            foreach (PnPSymbolPicklistItem picklistItem in srcPicklist)
                            {
                                if (!tgtPicklist.Contains(picklistItem.Value))
                                {
                                    tgtPicklist.Add(picklistItem.Value, picklistItem.Description);
                                }
                            }
                        }
                        else
                        {
                            // A missing symbol list is created from the class and column names
                            // with the source style, and its items take the symbol names.
                            tgtPicklist = tgtprj.Picklists.Add(srcColumn.ClassDefinition.Name, srcColumn.Name, srcPicklist.Style);

                            foreach (PnPSymbolPicklistItem picklistItem in srcPicklist)
                            {
                                tgtPicklist.Add(picklistItem.Value, picklistItem.SymbolName);
                            }
                        }

                    }
                }
            }
        }
        
        #region Synchronize Item Methods

        /// <summary>
        /// Writes one class attribute into the target class. New and Modified set the value by
        /// unboxing NewValue to the attribute's type, so a value of another type, or a null where a
        /// bool or uint is expected, throws InvalidCastException or NullReferenceException.
        /// </summary>
        private void SyncClassAttributes(IClassDefinition tgtClassDef, ClassAttributeInfo attrInfoTag, SyncStatus syncStatus)
        {
            SyncPlantProject tgtSyncPrj = _prjSyncer.TargetProject;
            try
            {
                switch (syncStatus)
                {
                    case SyncStatus.New:
                    case SyncStatus.Modified:
                        switch (attrInfoTag.ClassAttribute)
                        {
                            case ClassAttributeInfo.ClassAttributeType.AnnotationStyleName:
                                tgtClassDef.AnnotationStyleName = (string)attrInfoTag.NewValue;
                                break;
                            case ClassAttributeInfo.ClassAttributeType.Substitution:
                                tgtClassDef.Substitution = (bool)attrInfoTag.NewValue;
                                break;
                            case ClassAttributeInfo.ClassAttributeType.SupportedStandards:
                                tgtClassDef.SupportedStandards = (uint)attrInfoTag.NewValue;
                                break;
                            case ClassAttributeInfo.ClassAttributeType.DisplayName:
                                // The display name goes into the user project string table, with a
                                // null where the property case passes a property name.
                                bool isLocReplaced = _prjSyncer.TargetProject.SetOrAddLocalizedString(AppStringTableReader.StringTableType.UserProject, tgtClassDef.Name,
                                    null, (string)attrInfoTag.NewValue);
                                // When that call returns false, the name is set on the class
                                // definition itself.
                                if (!isLocReplaced)
                                {
                                    tgtClassDef.DisplayName = (string)attrInfoTag.NewValue;
                                }
                                break;
                            case ClassAttributeInfo.ClassAttributeType.TagFormatName:
                                tgtClassDef.TagFormatName = (string)attrInfoTag.NewValue;
                                break;
                            case ClassAttributeInfo.ClassAttributeType.GraphicalStyleName:
                                tgtClassDef.GraphicalStyleName = (string)attrInfoTag.NewValue;
                                break;
                            case ClassAttributeInfo.ClassAttributeType.HasFlowDirection:
                                tgtClassDef.HasFlowDirection = (bool)attrInfoTag.NewValue;
                                break;

                            case ClassAttributeInfo.ClassAttributeType.SubstitutionPaletteItem:
                                // Palette entries need a base class. For a class without one,
                                // nothing is done.
                                if (tgtClassDef.BaseClass != null)
                                {
                                    string graphStyle = (string)attrInfoTag.NewValue;
                                    // Adds or updates the class under its base class in the
                                    // substitution palette, passing the current graphical style
                                    // and the new one from NewValue.
                                    tgtSyncPrj.AddUpdateClassInSubstitutionPalette(tgtClassDef.BaseClass.Name, tgtClassDef.Name, tgtClassDef.GraphicalStyleName, graphStyle);
                                }
                                break;
                        }
                        break;


                    // Deleted removes the class's own value, so it inherits from its base again.
                    // DisplayName and SubstitutionPaletteItem have no delete branch.
                    case SyncStatus.Deleted:
                        switch (attrInfoTag.ClassAttribute)
                        {
                            case ClassAttributeInfo.ClassAttributeType.AnnotationStyleName:
                                tgtClassDef.DeleteAnnotationStyleClassAttribute();
                                break;
                            case ClassAttributeInfo.ClassAttributeType.Substitution:
                                tgtClassDef.DeleteSubstitutionClassAttribute();
                                break;
                            case ClassAttributeInfo.ClassAttributeType.SupportedStandards:
                                tgtClassDef.DeleteSupportedStandardsClassAttribute();
                                break;
                            case ClassAttributeInfo.ClassAttributeType.TagFormatName:
                                tgtClassDef.DeleteTagFormatNameClassAttribute();
                                break;
                            case ClassAttributeInfo.ClassAttributeType.GraphicalStyleName:
                                tgtClassDef.DeleteGraphicalStyleNameClassAttribute();
                                break;
                            case ClassAttributeInfo.ClassAttributeType.HasFlowDirection:
                                tgtClassDef.DeleteHasFlowDirectionClassAttribute();
                                break;
                        }
                        break;
                }
            }
            catch (System.Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Removes a property from the target class together with its dependents: first its
        /// acquisition rule, then the symbol selection lists of its column in this class table and
        /// every derived table, then the property itself.
        /// </summary>
        private void RemoveProperty(IClassPropertyDefinition propDef)
        {
            Project tgtProj = _prjSyncer.TargetProject.P3DProjectPart;

            if (tgtProj.IsAcquisitionProperty(propDef.ClassDefinition.Name, propDef.Name))
            {
                // The acquisition rule is removed only when the property is an acquisition
                // property in the target.
                tgtProj.RemoveAcquisitionDefinition(new PnPObjectProperty(propDef.ClassDefinition.Name, propDef.Name));
            }

            DataLinksManager dlManager = tgtProj.DataLinksManager;
            // Without a data links manager or database, the method returns here, after the
            // acquisition rule is gone but before the property is removed.
            if (dlManager == null)
                return;

            PnPDatabase database = dlManager.GetPnPDatabase();
            if (database == null)
                return;

            // Runs before the property is removed, because it finds the column in the class table
            // by name.
            RemoveSymbolsList(tgtProj, database, propDef.ClassDefinition.Name, propDef.Name);

            propDef.ClassDefinition.RemoveProperty(propDef);
        }

        /// <summary>
        /// Adds the attribute subfields for a property that both classes share. Description,
        /// visibility, read-only and display name are compared first. A source acquisition rule
        /// ends the comparison, so neither default value nor list is compared for it.
        /// Selection-list properties then compare list and default value through the maps; other
        /// properties compare the default value.
        /// </summary>
        private void PresyncPropertyAttributes(
            Project srcProject,
            Project tgtProject,
            IClassPropertyDefinition srcPropDef,
            IClassPropertyDefinition tgtPropDef,
            SyncItemField field)
        {
            PresyncDescriptionAttribute(srcPropDef, tgtPropDef, field);
            PresyncVisibleAttribute(srcPropDef, tgtPropDef, field);
            PresyncReadOnlyAttribute(srcPropDef, tgtPropDef, field);
            PresyncDisplayNameAttribute(srcPropDef, tgtPropDef, field);

            // Differing types stop after one NotModified default value subfield carrying a
            // warning.
            if (srcPropDef.PropertyType != tgtPropDef.PropertyType)
            {
                var warntext = PlantToolsResources.DifferentPropertyType;

                SyncItemField newField = field.AddSubField(PlantToolsResources.DefaultValueText, tgtPropDef.DefaultValue, srcPropDef.DefaultValue, SyncStatus.NotModified);
                newField.Warning = warntext;
                return;
            }

            bool isSrcAcquisitionProperty = srcProject.IsAcquisitionProperty(srcPropDef.ClassDefinition.Name, srcPropDef.Name);
            bool isTgtAcquisitionProperty = tgtProject.IsAcquisitionProperty(tgtPropDef.ClassDefinition.Name, tgtPropDef.Name);
            // When the source has a rule, only the rules are compared, and the default value and
            // selection list are left out.
            if (isSrcAcquisitionProperty)
            {
                PresyncAcquisitionRules(srcPropDef, tgtPropDef, field);
                return;
            }

            // A target-only rule is reported as Deleted, and the default value is still compared
            // below.
            if (isTgtAcquisitionProperty)
            {
                PresyncAcquisitionRules(srcPropDef, tgtPropDef, field);
            }

            if (srcPropDef.IsRegularPickListColumn || srcPropDef.IsSymbolPickListColumn)
            {
                // The list name the target will have is worked out first and passed on to the
                // default value comparison.
                string tgtnewpicklistname = PresyncSelectionListValueProperty(srcPropDef, tgtPropDef, field);
                PresyncDefaultValueForSelectionListProperty(srcPropDef, tgtPropDef, field, tgtnewpicklistname);
            }
            else
            {
                PresyncDefaultValueForCommonProperty(srcPropDef, tgtPropDef, field);
            }
        }

        /// <summary>
        /// Compares the acquisition rules that target each property. Both present and unequal gives
        /// Modified; present only in the source gives New; present only in the target gives
        /// Deleted. Equal rules, or none on either side, add nothing. tgtPropDef is null for a
        /// property that is being added.
        /// </summary>
        private void PresyncAcquisitionRules(IClassPropertyDefinition srcPropDef, IClassPropertyDefinition tgtPropDef, SyncItemField field)
        {
            Project srcProject = _prjSyncer.SourceProject.P3DProjectPart;
            Project tgtProject = _prjSyncer.TargetProject.P3DProjectPart;
            PnPAcquisitionDefinition srcAcqDef = GetAcquisitionDefinition(srcProject, srcPropDef);
            PnPAcquisitionDefinition tgtAcqDef = null;
            if (tgtPropDef != null)
            {
                tgtAcqDef = GetAcquisitionDefinition(tgtProject, tgtPropDef);
            }

            if (srcAcqDef != null && tgtAcqDef != null)
            {


                if (!AreAcquisitionRulesEqual(srcAcqDef, tgtAcqDef))
                {
                    var propAttrinfo = new PropertyAttributeInfo(PropertyAttributeInfo.PropertyAttributeType.Acquisition, srcAcqDef);
                    // The subfield shows the source property of each rule, and the tag keeps the
                    // source rule.
                    field.AddSubField(PlantToolsResources.AqcuisitionRuleText, tgtAcqDef.SourceProperty.ToString(), srcAcqDef.SourceProperty.ToString(), SyncStatus.Modified,
                        propAttrinfo);
                }
            }
            else
            {
                if (srcAcqDef != null && tgtAcqDef == null)
                {
                    var propAttrinfo = new PropertyAttributeInfo(PropertyAttributeInfo.PropertyAttributeType.Acquisition, srcAcqDef);
                    field.AddSubField(PlantToolsResources.AqcuisitionRuleText, null, srcAcqDef.SourceProperty.ToString(), SyncStatus.New, propAttrinfo);
                }
                else
                {
                    if (srcAcqDef == null && tgtAcqDef != null)
                    {
                        var propAttrinfo = new PropertyAttributeInfo(PropertyAttributeInfo.PropertyAttributeType.Acquisition, tgtAcqDef);
                        // A target-only rule carries the target definition in its tag, and the
                        // sync step removes that rule.
                        field.AddSubField(PlantToolsResources.AqcuisitionRuleText, tgtAcqDef.SourceProperty.ToString(), null, SyncStatus.Deleted, propAttrinfo);
                    }
                }
            }
        }

        /// <summary>
        /// Default value of a non-list property, compared in the four inheritance cases. In the
        /// both-inherited case the subfield has no tag and is only shown.
        /// </summary>
        private void PresyncDefaultValueForCommonProperty(IClassPropertyDefinition srcPropDef, IClassPropertyDefinition tgtPropDef, SyncItemField field)
        {
            string srcAttribute = srcPropDef.DefaultValue;
            string tgtAttribute = tgtPropDef.DefaultValue;

            bool srcIsAttributeInherited = srcPropDef.IsDefaultValueInherited;
            bool tgtIsAttributeInherited = tgtPropDef.IsDefaultValueInherited;

            SyncItemField newField;

            if (srcIsAttributeInherited && tgtIsAttributeInherited)
            {
                if (srcAttribute != tgtAttribute)
                {
                    field.AddSubField(PlantToolsResources.DefaultValueText, tgtAttribute, srcAttribute, SyncStatus.Modified);
                }
                else
                {
                    field.AddSubField(PlantToolsResources.DefaultValueText, tgtAttribute, srcAttribute, SyncStatus.NotModified);
                }
            }
            else if (srcIsAttributeInherited && !tgtIsAttributeInherited)
            {
                // Deleting the target's own default makes the property inherit again.
                var propAttrinfo = new PropertyAttributeInfo(PropertyAttributeInfo.PropertyAttributeType.DefaultValue, null);
                newField = field.AddSubField(PlantToolsResources.DefaultValueText, tgtAttribute, srcAttribute, SyncStatus.Deleted, propAttrinfo);
                newField.Remark = PlantToolsResources.AttributeDeleteRemark;
            }
            else if (!srcIsAttributeInherited && tgtIsAttributeInherited)
            {
                var propAttrinfo = new PropertyAttributeInfo(PropertyAttributeInfo.PropertyAttributeType.DefaultValue, srcAttribute);
                newField = field.AddSubField(PlantToolsResources.DefaultValueText, tgtAttribute, srcAttribute, SyncStatus.Modified, propAttrinfo);
                // The overwrite remark is shown when the values match, since only the ownership of
                // the value changes.
                newField.Remark = (srcAttribute == tgtAttribute) ? PlantToolsResources.AttributeOverwriteRemark : string.Empty;
            }
            else
            {
                if (srcAttribute != tgtAttribute)
                {
                    var propAttrinfo = new PropertyAttributeInfo(PropertyAttributeInfo.PropertyAttributeType.DefaultValue, srcAttribute);
                    field.AddSubField(PlantToolsResources.DefaultValueText, tgtAttribute, srcAttribute, SyncStatus.Modified, propAttrinfo);
                }
                else // srcAttribute = tgtAttribute
                {
                    field.AddSubField(PlantToolsResources.DefaultValueText, tgtAttribute, srcAttribute, SyncStatus.NotModified);
                }
            }
        }

        /// <summary>
        /// Compares the selection list name in the four inheritance cases, records the list each
        /// class property ends up with, and returns it for the default value comparison. Inherited
        /// lists are taken from the base class entry when there is one, else from the source.
        /// </summary>
        private string PresyncSelectionListValueProperty(IClassPropertyDefinition srcPropDef, IClassPropertyDefinition tgtPropDef, SyncItemField field)
        {
            Project srcProject = _prjSyncer.SourceProject.P3DProjectPart;
            Project tgtProject = _prjSyncer.TargetProject.P3DProjectPart;

            string tgtAttribute = tgtPropDef.GetPicklistName();
            string srcAttribute = srcPropDef.GetPicklistName();

            bool srcIsAttributeInherited = srcPropDef.IsSelectionListTypeInherited;
            bool tgtIsAttributeInherited = tgtPropDef.IsSelectionListTypeInherited;

            string tgtClassSelListProp = srcAttribute;
            if (tgtPropDef.ClassDefinition.BaseClass != null && 
                    _propSelListMap.ContainsKey(tgtPropDef.ClassDefinition.BaseClass.Name + tgtPropDef.Name))
            {
                tgtClassSelListProp = _propSelListMap[tgtPropDef.ClassDefinition.BaseClass.Name + tgtPropDef.Name];
            }

            string currentList;

            if (srcIsAttributeInherited && tgtIsAttributeInherited)
            {
                if (tgtClassSelListProp != tgtAttribute)
                {
                    // Display only: the list follows the base class.
                    field.AddSubField(PlantToolsResources.SelectionList, tgtAttribute, tgtClassSelListProp, SyncStatus.Modified);
                    currentList = tgtClassSelListProp;
                }
                else
                {
                    field.AddSubField(PlantToolsResources.SelectionList, tgtAttribute, tgtAttribute, SyncStatus.NotModified);
                    currentList = tgtAttribute;
                }
            }
            else if (srcIsAttributeInherited && !tgtIsAttributeInherited)
            {
                var propAttrinfo = new PropertyAttributeInfo(PropertyAttributeInfo.PropertyAttributeType.SelectionList, null);
                // Deleting the target's own list shows, as the new value, the list it will
                // inherit.
                SyncItemField newField = field.AddSubField(PlantToolsResources.SelectionList, tgtAttribute, tgtClassSelListProp, SyncStatus.Deleted, propAttrinfo);
                newField.Remark = PlantToolsResources.AttributeDeleteRemark;
                currentList = tgtClassSelListProp;
            }
            else if (!srcIsAttributeInherited && tgtIsAttributeInherited)
            {
                var propAttrinfo = new PropertyAttributeInfo(PropertyAttributeInfo.PropertyAttributeType.SelectionList, srcAttribute);
                // Equal names still become Modified, so the inherited list becomes the property's
                // own, with the overwrite remark.
                SyncItemField newField = field.AddSubField(PlantToolsResources.SelectionList, tgtAttribute, srcAttribute, SyncStatus.Modified, propAttrinfo);
                currentList = srcAttribute;
                newField.Remark = (srcAttribute == tgtAttribute) ? PlantToolsResources.AttributeOverwriteRemark : string.Empty;
            }
            else
            {
                if (srcAttribute == tgtAttribute)
                {
                    field.AddSubField(PlantToolsResources.SelectionList, tgtAttribute, srcAttribute, SyncStatus.NotModified);
                    currentList = tgtAttribute;
                }
                else
                {
                    var propAttrinfo = new PropertyAttributeInfo(PropertyAttributeInfo.PropertyAttributeType.SelectionList, srcAttribute);
                    field.AddSubField(PlantToolsResources.SelectionList, tgtAttribute, srcAttribute, SyncStatus.Modified, propAttrinfo);
                    currentList = srcAttribute;
                }
            }

            // Dictionary.Add throws if this class property was already recorded.
            _propSelListMap.Add(tgtPropDef.ClassDefinition.Name + tgtPropDef.Name, currentList);

            return currentList;
        }

        /// <summary>
        /// Default value for a selection-list property, compared in the four inheritance cases. The
        /// resulting default is recorded for derived classes.
        /// </summary>
        private void PresyncDefaultValueForSelectionListProperty(IClassPropertyDefinition srcPropDef,
            IClassPropertyDefinition tgtPropDef, 
            SyncItemField field,
            string newTgtPickListName)
        {
            Project srcProject = _prjSyncer.SourceProject.P3DProjectPart;
            Project tgtProject = _prjSyncer.TargetProject.P3DProjectPart;

            string srcAttribute = srcPropDef.DefaultValue;
            string tgtAttribute = tgtPropDef.DefaultValue;

            bool srcIsAttributeInherited = srcPropDef.IsDefaultValueInherited;
            bool tgtIsAttributeInherited = tgtPropDef.IsDefaultValueInherited;

            // Uses the base class's recorded default when available, else the source default.
            string tgtClassDefValueAttr = srcAttribute;
            if (tgtPropDef.ClassDefinition.BaseClass != null && 
                    _propDefValueSelListMap.ContainsKey(tgtPropDef.ClassDefinition.BaseClass.Name + tgtPropDef.Name))
            {
                tgtClassDefValueAttr = _propDefValueSelListMap[tgtPropDef.ClassDefinition.BaseClass.Name + tgtPropDef.Name];
            }

            string currentDefValue;

            SyncItemField newField;
            if (srcIsAttributeInherited && tgtIsAttributeInherited)
            {
                if (tgtClassDefValueAttr != tgtAttribute)
                {
                    field.AddSubField(PlantToolsResources.DefaultValueText, tgtAttribute, tgtClassDefValueAttr, SyncStatus.Modified);
                    currentDefValue = tgtClassDefValueAttr;
                }
                else
                {
                    field.AddSubField(PlantToolsResources.DefaultValueText, tgtAttribute, tgtAttribute, SyncStatus.NotModified);
                    currentDefValue = tgtAttribute;
                }
            }
            else if (srcIsAttributeInherited && !tgtIsAttributeInherited)
            {
                var propAttrinfo = new PropertyAttributeInfo(PropertyAttributeInfo.PropertyAttributeType.DefaultValue, null);
                // Removing the target's own default shows, as the new value, the default it will
                // inherit.
                newField = field.AddSubField(PlantToolsResources.DefaultValueText, tgtAttribute, tgtClassDefValueAttr, SyncStatus.Deleted, propAttrinfo);
                newField.Remark = PlantToolsResources.AttributeDeleteRemark;
                currentDefValue = tgtClassDefValueAttr;
            }
            else if (!srcIsAttributeInherited && tgtIsAttributeInherited)
            {
                var propAttrinfo = new PropertyAttributeInfo(PropertyAttributeInfo.PropertyAttributeType.DefaultValue, srcAttribute);
                // An empty own default in the source does not replace the target's inherited one.
                // The subfield is NotModified, yet an empty value is recorded for derived classes.
                // For example, a target inheriting Steel and a source with an own empty default
                // shows Steel unchanged and records an empty string.
                if (srcAttribute != string.Empty)
                {
                    newField = field.AddSubField(PlantToolsResources.DefaultValueText, tgtAttribute, srcAttribute, SyncStatus.Modified, propAttrinfo);
                    newField.Remark = (srcAttribute == tgtAttribute) ? PlantToolsResources.AttributeOverwriteRemark : string.Empty;
                }
                else
                {
                    field.AddSubField(PlantToolsResources.DefaultValueText, tgtAttribute, tgtAttribute, SyncStatus.NotModified);
                }
                currentDefValue = srcAttribute;
            }
            else
            {
                if (srcAttribute == tgtAttribute)
                {

                    field.AddSubField(PlantToolsResources.DefaultValueText, tgtAttribute, srcAttribute, SyncStatus.NotModified);
                    currentDefValue = tgtAttribute;
                }
                else
                {
                    var propAttrinfo = new PropertyAttributeInfo(PropertyAttributeInfo.PropertyAttributeType.DefaultValue, srcAttribute);
                    field.AddSubField(PlantToolsResources.DefaultValueText, tgtAttribute, srcAttribute, SyncStatus.Modified, propAttrinfo);
                    currentDefValue = srcAttribute;
                }
            }

            // Every compared property records a default, so its derived classes can look it up.
            _propDefValueSelListMap.Add(tgtPropDef.ClassDefinition.Name + tgtPropDef.Name, currentDefValue);
        }
        
        /// <summary>
        /// Presync display name property attribute
        /// </summary>
        /// <param name="srcPropDef"> source Property Definition instance.</param>
        /// <param name="tgtPropDef"> target Property Definition instance.</param>
        /// <param name="field"> Sync item field.</param>
        private void PresyncDisplayNameAttribute(IClassPropertyDefinition srcPropDef, IClassPropertyDefinition tgtPropDef, SyncItemField field)
        {
            // Display names are compared as localized strings, without regard to inheritance. A
            // difference gets a tag, so SyncPropertyAttributes writes the source name.
            var tgtSyncProject = _prjSyncer.TargetProject;

            string srcDisplayName = _prjSyncer.SourceProject.GetPropertyLocalizedName(srcPropDef);
            string tgtDisplayName = tgtSyncProject.GetPropertyLocalizedName(tgtPropDef);
            if (srcDisplayName != tgtDisplayName)
            {
                var propAttrinfo = new PropertyAttributeInfo(PropertyAttributeInfo.PropertyAttributeType.DisplayName, srcDisplayName);
                field.AddSubField(PlantToolsResources.DisplayNameText, tgtDisplayName, srcDisplayName, SyncStatus.Modified, propAttrinfo);
            }
            else // srcAttribute = tgtAttribute
            {
                field.AddSubField(PlantToolsResources.DisplayNameText, tgtDisplayName, srcDisplayName, SyncStatus.NotModified);
            }
        }

        /// <summary>
        /// Presync readonly property attribute
        /// </summary>
        /// <param name="srcPropDef">source Property Definition instance.</param>
        /// <param name="tgtPropDef"> target Property Definition instance.</param>
        /// <param name="field">Sync item field.</param>
        private static void PresyncReadOnlyAttribute(IClassPropertyDefinition srcPropDef, IClassPropertyDefinition tgtPropDef, SyncItemField field)
        {
            // Both sides are shown as the text True or False. Only subfields with a
            // PropertyAttributeInfo are applied later.
            bool srcAttribute = srcPropDef.ReadOnly;
            bool tgtAttribute = tgtPropDef.ReadOnly;

            string srcTextAttribute = srcAttribute.ToString();
            string tgtTextAttribute = tgtAttribute.ToString();

            bool srcIsAttributeInherited = srcPropDef.IsReadOnlyInherited;
            bool tgtIsAttributeInherited = tgtPropDef.IsReadOnlyInherited;

            if (srcIsAttributeInherited && tgtIsAttributeInherited)
            {
                if (srcAttribute != tgtAttribute)
                {
                    field.AddSubField(PlantToolsResources.ReadOnlyText, tgtTextAttribute, srcTextAttribute, SyncStatus.Modified);
                }
                else
                {
                    field.AddSubField(PlantToolsResources.ReadOnlyText, tgtTextAttribute, srcTextAttribute, SyncStatus.NotModified);
                }
            }
            else if (srcIsAttributeInherited && !tgtIsAttributeInherited)
            {
                var propAttrinfo = new PropertyAttributeInfo(PropertyAttributeInfo.PropertyAttributeType.ReadOnly, null);
                SyncItemField newField = field.AddSubField(PlantToolsResources.ReadOnlyText, tgtTextAttribute, srcTextAttribute, SyncStatus.Deleted, propAttrinfo);
                newField.Remark = PlantToolsResources.AttributeDeleteRemark;
            }
            else if (!srcIsAttributeInherited && tgtIsAttributeInherited)
            {
                var propAttrinfo = new PropertyAttributeInfo(PropertyAttributeInfo.PropertyAttributeType.ReadOnly, srcAttribute);
                SyncItemField newField = field.AddSubField(PlantToolsResources.ReadOnlyText, tgtTextAttribute, srcTextAttribute, SyncStatus.Modified, propAttrinfo);
                newField.Remark = (srcAttribute == tgtAttribute) ? PlantToolsResources.AttributeOverwriteRemark : string.Empty;
            }
            else // !srcIsReadOnlyAttributeInherited && !tgtIsReadOnlyAttributeInherited
            {
                if (srcAttribute != tgtAttribute)
                {
                    var propAttrinfo = new PropertyAttributeInfo(PropertyAttributeInfo.PropertyAttributeType.ReadOnly, srcAttribute);
                    field.AddSubField(PlantToolsResources.ReadOnlyText, tgtTextAttribute, srcTextAttribute, SyncStatus.Modified, propAttrinfo);
                }
                else // srcAttribute = tgtAttribute
                {
                    field.AddSubField(PlantToolsResources.ReadOnlyText, tgtTextAttribute, srcTextAttribute, SyncStatus.NotModified);
                }
            }
        }

        /// <summary>
        /// Presync visible attribute for a property.
        /// </summary>
        /// <param name="srcPropDef">source Property Definition instance.</param>
        /// <param name="tgtPropDef"> target Property Definition instance.</param>
        /// <param name="field"> Sync item field.</param>
        private static void PresyncVisibleAttribute(IClassPropertyDefinition srcPropDef, IClassPropertyDefinition tgtPropDef, SyncItemField field)
        {
            bool srcAttribute = srcPropDef.Hidden;
            bool tgtAttribute = tgtPropDef.Hidden;

            // Visibility is stored as Hidden but shown negated. Source Hidden false with target
            // Hidden true shows target False and source True under Visible.
            string srcTextAttribute = (!srcAttribute).ToString();
            string tgtTextAttribute = (!tgtAttribute).ToString();

            bool srcIsAttributeInherited = srcPropDef.IsHiddenAttributeInherited;
            bool tgtIsAttributeInherited = tgtPropDef.IsHiddenAttributeInherited;

            if (srcIsAttributeInherited && tgtIsAttributeInherited)
            {
                if (srcAttribute != tgtAttribute)
                {
                    field.AddSubField(PlantToolsResources.VisibleText, tgtTextAttribute, srcTextAttribute, SyncStatus.Modified);
                }
                else
                {
                    field.AddSubField(PlantToolsResources.VisibleText, tgtTextAttribute, srcTextAttribute, SyncStatus.NotModified);
                }
            }
            else if (srcIsAttributeInherited && !tgtIsAttributeInherited)
            {
                var propAttrinfo = new PropertyAttributeInfo(PropertyAttributeInfo.PropertyAttributeType.Hidden, null);
                SyncItemField newField = field.AddSubField(PlantToolsResources.VisibleText, tgtTextAttribute, srcTextAttribute, SyncStatus.Deleted, propAttrinfo);
                newField.Remark = PlantToolsResources.AttributeDeleteRemark;
            }
            else if (!srcIsAttributeInherited && tgtIsAttributeInherited)
            {
                var propAttrinfo = new PropertyAttributeInfo(PropertyAttributeInfo.PropertyAttributeType.Hidden, srcAttribute);
                SyncItemField newField = field.AddSubField(PlantToolsResources.VisibleText, tgtTextAttribute, srcTextAttribute, SyncStatus.Modified, propAttrinfo);
                newField.Remark = (srcAttribute == tgtAttribute) ? PlantToolsResources.AttributeOverwriteRemark : string.Empty;
            }
            else // !srcIsHiddenAttributeInherited && !tgtIsHiddenAttributeInherited
            {
                if (srcAttribute != tgtAttribute)
                {
                    var propAttrinfo = new PropertyAttributeInfo(PropertyAttributeInfo.PropertyAttributeType.Hidden, srcAttribute);
                    field.AddSubField(PlantToolsResources.VisibleText, tgtTextAttribute, srcTextAttribute, SyncStatus.Modified, propAttrinfo);
                }
                else // srcAttribute = tgtAttribute
                {
                    field.AddSubField(PlantToolsResources.VisibleText, tgtTextAttribute, srcTextAttribute, SyncStatus.NotModified);
                }
            }
        }

        /// <summary>
        /// Presync description attribute.
        /// </summary>
        /// <param name="srcPropDef"> source Property Definition instance.</param>
        /// <param name="tgtPropDef"> target Property Definition instance.</param>
        /// <param name="field"> Sync item field.</param>
        private void PresyncDescriptionAttribute(IClassPropertyDefinition srcPropDef, IClassPropertyDefinition tgtPropDef, SyncItemField field)
        {

            // Description text, compared in the four inheritance cases. As elsewhere, the
            // both-inherited case has no tag and is only displayed.
            string srcAttribute = srcPropDef.Description;
            string tgtAttribute = tgtPropDef.Description;

            bool srcIsAttributeInherited = srcPropDef.IsDescriptionInherited;
            bool tgtIsAttributeInherited = tgtPropDef.IsDescriptionInherited;

            if (srcIsAttributeInherited && tgtIsAttributeInherited)
            {
                if (srcAttribute != tgtAttribute)
                {
                    field.AddSubField(PlantToolsResources.DescriptionText, tgtAttribute, srcAttribute, SyncStatus.Modified);
                }
                else
                {
                    field.AddSubField(PlantToolsResources.DescriptionText, tgtAttribute, srcAttribute, SyncStatus.NotModified);
                }
            }
            else if (srcIsAttributeInherited && !tgtIsAttributeInherited)
            {
                var propAttrinfo = new PropertyAttributeInfo(PropertyAttributeInfo.PropertyAttributeType.Description, null);
                SyncItemField newField = field.AddSubField(PlantToolsResources.DescriptionText, tgtAttribute, srcAttribute, SyncStatus.Deleted, propAttrinfo);
                newField.Remark = PlantToolsResources.AttributeDeleteRemark;
            }
            else if (!srcIsAttributeInherited && tgtIsAttributeInherited)
            {
                var propAttrinfo = new PropertyAttributeInfo(PropertyAttributeInfo.PropertyAttributeType.Description, srcAttribute);
                SyncItemField newField = field.AddSubField(PlantToolsResources.DescriptionText, tgtAttribute, srcAttribute, SyncStatus.Modified, propAttrinfo);
                newField.Remark = (srcAttribute == tgtAttribute) ? PlantToolsResources.AttributeOverwriteRemark : string.Empty;
            }
            else // !srcIsDescriptionAttributeInherited && !tgtIsDescriptionAttributeInherited
            {
                if (srcAttribute != tgtAttribute)
                {
                    var propAttrinfo = new PropertyAttributeInfo(PropertyAttributeInfo.PropertyAttributeType.Description, srcAttribute);
                    field.AddSubField(PlantToolsResources.DescriptionText, tgtAttribute, srcAttribute, SyncStatus.Modified, propAttrinfo);
                }
                else // srcAttribute = tgtAttribute
                {
                    field.AddSubField(PlantToolsResources.DescriptionText, tgtAttribute, srcAttribute, SyncStatus.NotModified);
                }
            }
        }
                
        /// <summary>
        /// Rules are equal when the source property and the initialize-only flag match and, if both
        /// have a relationship constraint, its source role, target role and relationship type names
        /// also match. If only one side has a constraint, the rules differ.
        /// </summary>
        private bool AreAcquisitionRulesEqual(PnPAcquisitionDefinition srcAcqDef, PnPAcquisitionDefinition tgtAcqDef)
        {
            if ((srcAcqDef.SourceProperty != tgtAcqDef.SourceProperty) || (srcAcqDef.InitializeOnly != tgtAcqDef.InitializeOnly))
                return false;
            if (srcAcqDef.RelationshipConstraint != null && tgtAcqDef.RelationshipConstraint != null)
            {
                if (srcAcqDef.RelationshipConstraint.SourceRoleName != tgtAcqDef.RelationshipConstraint.SourceRoleName
                        || srcAcqDef.RelationshipConstraint.TargetRoleName != tgtAcqDef.RelationshipConstraint.TargetRoleName
                        || srcAcqDef.RelationshipConstraint.RelationshipTypeName != tgtAcqDef.RelationshipConstraint.RelationshipTypeName)
                    return false;
            }
            else if (srcAcqDef.RelationshipConstraint != tgtAcqDef.RelationshipConstraint)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Writes the tagged subfields of a property field onto the target property. Subfields
        /// without a PropertyAttributeInfo are display only and are skipped. For each attribute,
        /// New and Modified set the value and Deleted removes the target's own value. Display name
        /// has no delete branch.
        /// </summary>
        private void SyncPropertyAttributes(IClassPropertyDefinition srcPropDef, IClassPropertyDefinition tgtPropDef, SyncItemField field)
        {
            Project srcProject = _prjSyncer.SourceProject.P3DProjectPart;
            Project tgtProject = _prjSyncer.TargetProject.P3DProjectPart;

            // Selection lists are copied first, so a list named by SetPicklistName below exists in
            // the target.
            AddListsIfNeeded(srcPropDef);

            foreach (SyncItemField item in field.SubFields)
            {
                var propAttrinfo = item.Tag as PropertyAttributeInfo;
                if (propAttrinfo != null)
                {
                    switch (propAttrinfo.PropertyAttribute)
                    {
                        case PropertyAttributeInfo.PropertyAttributeType.Description:  
                            if (item.Status == SyncStatus.Modified || item.Status == SyncStatus.New)
                            {
                                tgtPropDef.Description = propAttrinfo.NewValue as string;
                            }
                            else if (item.Status == SyncStatus.Deleted)
                            {
                                tgtPropDef.RemoveDescriptionAttribute();
                            }
                            break;

                        case PropertyAttributeInfo.PropertyAttributeType.Hidden:
                            if (item.Status == SyncStatus.Modified || item.Status == SyncStatus.New)
                            {
                                // The tag holds the Hidden value itself, not the Visible text
                                // shown in the list.
                                tgtPropDef.Hidden = (bool)propAttrinfo.NewValue;
                            }
                            else if (item.Status == SyncStatus.Deleted)
                            {
                                tgtPropDef.RemoveHiddenAttribute();
                            }
                            break;

                        case PropertyAttributeInfo.PropertyAttributeType.ReadOnly:
                            if (item.Status == SyncStatus.Modified || item.Status == SyncStatus.New)
                            {
                                tgtPropDef.ReadOnly = (bool)propAttrinfo.NewValue;
                            }
                            else if (item.Status == SyncStatus.Deleted)
                            {
                                tgtPropDef.RemoveReadOnlyAttribute();
                            }
                            break;

                        case PropertyAttributeInfo.PropertyAttributeType.DefaultValue:
                            if (item.Status == SyncStatus.Modified || item.Status == SyncStatus.New)
                            {
                                tgtPropDef.DefaultValue = propAttrinfo.NewValue as string;
                            }
                            else if (item.Status == SyncStatus.Deleted)
                            {
                                tgtPropDef.RemoveDefaultValueAttribute();
                            }
                            break;

                        case PropertyAttributeInfo.PropertyAttributeType.SelectionList:
                            if (item.Status == SyncStatus.Modified || item.Status == SyncStatus.New)
                            {
                                tgtPropDef.SetPicklistName(propAttrinfo.NewValue as string);
                            }
                            else if (item.Status == SyncStatus.Deleted)
                            {
                                tgtPropDef.RemovePicklistAttribute();
                            }
                            break;

                        case PropertyAttributeInfo.PropertyAttributeType.DisplayName:
                            if (item.Status == SyncStatus.Modified || item.Status == SyncStatus.New)
                            {
                                // The display name is written both to the user project string
                                // table for this class and property and to the property itself.
                                _prjSyncer.TargetProject.SetOrAddLocalizedString(AppStringTableReader.StringTableType.UserProject, 
                                    tgtPropDef.ClassDefinition.Name,
                                    tgtPropDef.Name, propAttrinfo.NewValue as string);
                                tgtPropDef.DisplayName = propAttrinfo.NewValue as string;
                            }
                            break;
                        
                        case PropertyAttributeInfo.PropertyAttributeType.Acquisition:
                            // The source rule is read again from the source project rather than
                            // taken from the tag. Modified removes the target rule before setting
                            // the source one; New only sets it; Deleted removes the target rule
                            // when one exists.
                            PnPAcquisitionDefinition srcAcqDef = GetAcquisitionDefinition(srcProject, srcPropDef);
                            PnPObjectProperty tgtProp = new PnPObjectProperty(tgtPropDef.ClassDefinition.Name, tgtPropDef.Name);
                            PnPAcquisitionDefinition tgtAcqDef = GetAcquisitionDefinition(tgtProject, tgtPropDef);
                            if (item.Status == SyncStatus.Modified)
                            {
                                tgtProject.RemoveAcquisitionDefinition(tgtProp);

                                tgtProject.SetAcquisitionSource(srcAcqDef.TargetProperty, srcAcqDef.SourceProperty, srcAcqDef.InitializeOnly, srcAcqDef.RelationshipConstraint);
                            }
                            else if (item.Status == SyncStatus.New)
                            {
                                tgtProject.SetAcquisitionSource(srcAcqDef.TargetProperty, srcAcqDef.SourceProperty, srcAcqDef.InitializeOnly, srcAcqDef.RelationshipConstraint);
                            }
                            else if (item.Status == SyncStatus.Deleted)
                            {
                                if (tgtAcqDef != null)
                                {
                                    tgtProject.RemoveAcquisitionDefinition(tgtProp);
                                }
                            }
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Deletes the symbol selection list tied to a column in a class table and, recursively, in
        /// every derived table. A column counts as a symbol list when its type attribute is
        /// PnPPickListType and its pickListType attribute matches Project.PicklistSymbol; both
        /// comparisons ignore case.
        /// </summary>
        private static void RemoveSymbolsList(Project prj, PnPDatabase pnpDB, string className, string deletedProp)
        {
            PnPTable table = pnpDB.Tables[className];

            if (table.AllColumns.Contains(deletedProp))
            {
                PnPColumn col = table.AllColumns[deletedProp];
                if (col != null)
                {
                    string columnName = col.Name;
                    if (!string.IsNullOrEmpty(columnName))
                    {
                        if (string.Compare(table.GetColumnAttribute(columnName, "type"), "PnPPickListType", true) == 0)
                        {
                            if (string.Compare(table.GetColumnAttribute(columnName, "pickListType"), Project.PicklistSymbol, true) == 0)
                            {
                                // Symbol list names are derived from the table name and column
                                // name, so each derived table has its own list.
                                string picklistname = PnPSymbolPicklistHelper.GetPicklistName(table.Name, columnName);
                                prj.Picklists.Remove(picklistname);
                            }


                        }
                        // remove all symbols lists from all derived class
                        foreach (string derivedTableName in table.DerivedTables)
                        {
                            // Derived tables are visited even when the column in this table is not
                            // a symbol list.
                            RemoveSymbolsList(prj, pnpDB, derivedTableName, deletedProp);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Linear search by exact name. A null collection yields null, which PresyncLevels uses for
        /// subtrees that exist only in the source.
        /// </summary>
        private static IClassDefinition FindClass(ReadOnlyCollection<IClassDefinition> collection, string name)
        {
            if (collection == null)
            {
                return null;
            }

            foreach (IClassDefinition item in collection)
            {
                if (item.Name == name)
                {
                    return item;
                }
            }
            return null;
        }

        /// <summary>
        /// Compares the tag prefixes and then the format parts. Exceptions are logged and
        /// rethrown, so presync stops.
        /// </summary>
        private void PresyncTagAttributes(string className, string tagName, SyncItemField field, PipingProject srcproject, PipingProject tgtproject)
        {
            // Adds at most one subfield: when the prefixes differ, the format is not compared. For
            // example, prefixes P and PU give one prefix subfield even if the formats differ too.
            try
            {
                string srcTagPrefix, srcTagFormat;
                srcproject.GetTagFormat(tagName, out srcTagPrefix, out srcTagFormat);
                string tgtTagPrefix, tgtTagFormat;
                tgtproject.GetTagFormat(tagName, out tgtTagPrefix, out tgtTagFormat);
                if (srcTagPrefix != tgtTagPrefix)
                {
                    field.AddSubField(PlantToolsResources.TagFormatText, tgtTagPrefix, srcTagPrefix, SyncStatus.Modified);
                }
                else if (srcTagFormat != tgtTagFormat)
                {
                    field.AddSubField(PlantToolsResources.TagFormatText, tgtTagFormat, srcTagFormat, SyncStatus.Modified);
                }
            }
            catch (System.Exception ex)
            {
                Log.Error("[PresyncTagAttributes] - exception", ex);
                throw;
            }
        }

        /// <summary>
        /// Compares one named style between the source and target symbol style databases and adds a
        /// subfield for each differing setting. Both styles must exist, or an ArgumentException is
        /// logged and rethrown. The overloads receive the target style first, so subfields show the
        /// target value as old and the source value as new.
        /// </summary>
        private static void PresyncStyles(string styleName, StyleType type, Database srcDb, Database tgtDb, SyncItemField field)
        {
            // The styles and the objects they refer to are read while these transactions are
            // open; the getters commit their own transactions into them.
            var srcTr = srcDb.TransactionManager.StartTransaction();
            var tgtTr = tgtDb.TransactionManager.StartTransaction();
            try
            {
                Style srcStyle = StyleTagUtils.GetStyleDBObject(srcDb, type, styleName);
                Style tgtStyle = StyleTagUtils.GetStyleDBObject(tgtDb, type, styleName);
                if (srcStyle == null || tgtStyle == null)
                {
                    // A missing style on either side is an error, not a difference.
                    throw new ArgumentException("Invalid styleName", "styleName");
                }

                // Styles of different kinds cannot be compared setting by setting, so nothing is
                // reported.
                if (srcStyle.GetType() != tgtStyle.GetType())
                    return;

                if (srcStyle is AssetStyle)
                {
                    var srcAssetStyle = srcStyle as AssetStyle;
                    Presync(tgtStyle as AssetStyle, srcAssetStyle, field);
                }
                else if (srcStyle is LineStyle)
                {
                    var srcLineStyle = srcStyle as LineStyle;
                    Presync(tgtStyle as LineStyle, srcLineStyle, field);
                }
                else if (srcStyle is AnnotationStyle)
                {
                    var srcAnnoStyle = srcStyle as AnnotationStyle;
                    Presync(tgtStyle as AnnotationStyle, srcAnnoStyle, field);
                }
            }
            catch (System.Exception ex)
            {
                Log.Error("[AreStylesEqual] - exception", ex);
                throw;
            }
            finally
            {
                // The transactions are disposed in the reverse order of starting.
                tgtTr.Dispose();
                srcTr.Dispose();
            }
        }

        /// <summary>
        /// Asset styles: the base style settings first, then insert options, scale, join type and
        /// auto nozzle. A change of the AutoNozzle flag returns early, so the nozzle style is
        /// compared only when both flags agree and are on.
        /// </summary>
        private static void Presync(AssetStyle assetStyle1, AssetStyle assetStyle2, SyncItemField field)
        {
            Presync((Style)assetStyle1, (Style)assetStyle2, field);

            if (assetStyle1.ScaleOnInsert != assetStyle2.ScaleOnInsert)
            {
                field.AddSubField(PlantToolsResources.ScaleOnInsertText, assetStyle1.ScaleOnInsert.ToString(), assetStyle2.ScaleOnInsert.ToString(), SyncStatus.Modified);
            }
            if (assetStyle1.MirrorOnInsert != assetStyle2.MirrorOnInsert)
            {
                field.AddSubField(PlantToolsResources.MirrorOnInsertText, assetStyle1.MirrorOnInsert.ToString(), assetStyle2.MirrorOnInsert.ToString(), SyncStatus.Modified);
            }
            if (assetStyle1.RotateOnInsert != assetStyle2.RotateOnInsert)
            {
                field.AddSubField(PlantToolsResources.RotateOnInsertText, assetStyle1.RotateOnInsert.ToString(), assetStyle2.RotateOnInsert.ToString(), SyncStatus.Modified);
            }
            if (assetStyle1.ScaleFactor != assetStyle2.ScaleFactor)
            {
                field.AddSubField(PlantToolsResources.ScaleFactorText, assetStyle1.ScaleFactor.ToString(), assetStyle2.ScaleFactor.ToString(), SyncStatus.Modified);
            }
            if (assetStyle1.ScaleMode != assetStyle2.ScaleMode)
            {
                field.AddSubField(PlantToolsResources.ScaleModeText, assetStyle1.ScaleMode.ToString(), assetStyle2.ScaleMode.ToString(), SyncStatus.Modified);
            }
            if (assetStyle1.JoinType != assetStyle2.JoinType)
            {
                field.AddSubField(PlantToolsResources.JoinTypeText, assetStyle1.JoinType.ToString(), assetStyle2.JoinType.ToString(), SyncStatus.Modified);
            }
            if (assetStyle1.AutoNozzle != assetStyle2.AutoNozzle)
            {
                field.AddSubField(PlantToolsResources.AutoNozzleText, assetStyle1.AutoNozzle.ToString(), assetStyle2.AutoNozzle.ToString(), SyncStatus.Modified);
                return;
            }

            if (assetStyle1.AutoNozzle)
            {
                // With both nozzle style ids set, the referenced styles are compared by name,
                // since they live in different databases. If exactly one is set, the ids differ
                // and are shown as strings.
                if (assetStyle1.AutoNozzleStyleId != ObjectId.Null && assetStyle2.AutoNozzleStyleId != ObjectId.Null)
                {
                    var autoNozzle1 = StyleTagUtils.GetDBObject(assetStyle1.Database, assetStyle1.AutoNozzleStyleId) as AssetStyle;
                    var autoNozzle2 = StyleTagUtils.GetDBObject(assetStyle2.Database, assetStyle2.AutoNozzleStyleId) as AssetStyle;
                    if (autoNozzle1 != null && autoNozzle2 != null)
                    {
                        if (autoNozzle1.Name != autoNozzle2.Name)
                        {
                            field.AddSubField(PlantToolsResources.AutoNozzleStyleText, autoNozzle1.Name, autoNozzle2.Name, SyncStatus.Modified);
                        }
                    }
                    else
                    {
                        // Ids that do not resolve to asset styles are only logged, and no subfield
                        // is added.
                        Log.Error("autonozzle1 or autonozzle2 is null");
                    }
                }
                else if (assetStyle1.AutoNozzleStyleId != assetStyle2.AutoNozzleStyleId)
                {
                    field.AddSubField(PlantToolsResources.AutoNozzleStyleText, assetStyle1.AutoNozzleStyleId.ToString(), assetStyle2.AutoNozzleStyleId.ToString(), SyncStatus.Modified);
                }
            }
        }

        /// <summary>
        /// Compares the settings common to all style kinds, then linetype and layer. The linetype
        /// and layer records are read from each style's own database and compared by name. When
        /// only one side has a record, the missing side is shown as an empty string.
        /// </summary>
        private static void Presync(Style style1, Style style2, SyncItemField field)
        {
            if (style1.Color != style2.Color)
            {
                field.AddSubField(PlantToolsResources.ColorText, style1.Color.ColorNameForDisplay, style2.Color.ColorNameForDisplay, SyncStatus.Modified);
            }
            if (style1.TagType != style2.TagType)
            {
                field.AddSubField(PlantToolsResources.TaggingPromptText, style1.TagType.ToString(), style2.TagType.ToString(), SyncStatus.Modified);
            }
            if (style1.LineWeight != style2.LineWeight)
            {
                field.AddSubField(PlantToolsResources.LineWeightText, style1.LineWeight.ToString(), style2.LineWeight.ToString(), SyncStatus.Modified);
            }
            if (style1.LinetypeScale != style2.LinetypeScale)
            {
                field.AddSubField(PlantToolsResources.LinetypeScaleText, style1.LinetypeScale.ToString(), style2.LinetypeScale.ToString(), SyncStatus.Modified);
            }
            if (style1.UseDatabaseColor != style2.UseDatabaseColor)
            {
                field.AddSubField(PlantToolsResources.UseDatabaseColorText, style1.UseDatabaseColor.ToString(), style2.UseDatabaseColor.ToString(), SyncStatus.Modified);
            }
            if (style1.UseDatabaseLayer != style2.UseDatabaseLayer)
            {
                field.AddSubField(PlantToolsResources.UseDatabaseLayerText, style1.UseDatabaseLayer.ToString(), style2.UseDatabaseLayer.ToString(), SyncStatus.Modified);
            }
            if (style1.UseDatabaseLinetype != style2.UseDatabaseLinetype)
            {
                field.AddSubField(PlantToolsResources.UseDatabaseLinetypeText, style1.UseDatabaseLinetype.ToString(), style2.UseDatabaseLinetype.ToString(), SyncStatus.Modified);
            }
            if (style1.UseDatabaseLinetypeScale != style2.UseDatabaseLinetypeScale)
            {
                field.AddSubField(PlantToolsResources.UseDatabaseLinetypeScaleText, style1.UseDatabaseLinetypeScale.ToString(), style2.UseDatabaseLinetypeScale.ToString(), SyncStatus.Modified);
            }
            if (style1.UseDatabaseLineWeight != style2.UseDatabaseLineWeight)
            {
                field.AddSubField(PlantToolsResources.UseDatabaseLineWeightText, style1.UseDatabaseLineWeight.ToString(), style2.UseDatabaseLineWeight.ToString(), SyncStatus.Modified);
            }
            if (style1.UseDatabasePlotStyle != style2.UseDatabasePlotStyle)
            {
                field.AddSubField(PlantToolsResources.UseDatabasePlotStyleText, style1.UseDatabasePlotStyle.ToString(), style2.UseDatabasePlotStyle.ToString(), SyncStatus.Modified);
            }
            if (style1.PlotStyleName != style2.PlotStyleName)
            {
                field.AddSubField("Plot Style", style1.PlotStyleName, style2.PlotStyleName, SyncStatus.Modified);
            }

            LinetypeTableRecord linetype1 = null;
            if (style1.LinetypeId != ObjectId.Null)
            {
                linetype1 = StyleTagUtils.GetDBObject(style1.Database, style1.LinetypeId) as LinetypeTableRecord;
            }
            LinetypeTableRecord linetype2 = null;
            if (style2.LinetypeId != ObjectId.Null)
            {
                linetype2 = StyleTagUtils.GetDBObject(style2.Database, style2.LinetypeId) as LinetypeTableRecord;
            }

            if (linetype1 != null && linetype2 != null)
            {
                // Resolves to the private name-comparing overload below, not to object.Equals.
                if (!Equals(linetype1, linetype2))
                {
                    field.AddSubField(PlantToolsResources.LineTypeText, linetype1.Name, linetype2.Name, SyncStatus.Modified);
                }
            }
            else if (linetype1 != linetype2)
            {
                string linetypeName1 = linetype1 != null ? linetype1.Name : string.Empty;
                string linetypeName2 = linetype2 != null ? linetype2.Name : string.Empty;
                field.AddSubField(PlantToolsResources.LineTypeText, linetypeName1, linetypeName2, SyncStatus.Modified);
            }

            LayerTableRecord layer1 = null;
            if (style1.LayerId != ObjectId.Null)
            {
                layer1 = StyleTagUtils.GetDBObject(style1.Database, style1.LayerId) as LayerTableRecord;
            }
            LayerTableRecord layer2 = null;
            if (style2.LayerId != ObjectId.Null)
            {
                layer2 = StyleTagUtils.GetDBObject(style2.Database, style2.LayerId) as LayerTableRecord;
            }

            if (layer1 != null && layer2 != null)
            {
                if (!Equals(layer1, layer2))
                {
                    field.AddSubField(PlantToolsResources.LayerText, layer1.Name, layer2.Name, SyncStatus.Modified);
                }
            }
            else if (layer1 != layer2)
            {
                string layerName1 = layer1 != null ? layer1.Name : string.Empty;
                string layerName2 = layer2 != null ? layer2.Name : string.Empty;
                field.AddSubField(PlantToolsResources.LayerText, layerName1, layerName2, SyncStatus.Modified);
            }
        }

        /// <summary>
        /// Annotation styles: the base settings, then auto insert options, the link flag,
        /// positional offset, scale and target property use.
        /// </summary>
        private static void Presync(AnnotationStyle annoStyle1, AnnotationStyle annoStyle2, SyncItemField field)
        {
            Presync((Style)annoStyle1, (Style)annoStyle2, field);

            if (annoStyle1.AnnotationAutoInsertOptions != annoStyle2.AnnotationAutoInsertOptions)
            {
                field.AddSubField(PlantToolsResources.AnnotationAutoInsertOptionsText, annoStyle1.AnnotationAutoInsertOptions.ToString(), annoStyle2.AnnotationAutoInsertOptions.ToString(), SyncStatus.Modified);
            }
            if (annoStyle1.Linked != annoStyle2.Linked)
            {
                field.AddSubField(PlantToolsResources.LinkedText, annoStyle1.Linked.ToString(), annoStyle2.Linked.ToString(), SyncStatus.Modified);
            }
            if (annoStyle1.PositionalOffset != annoStyle2.PositionalOffset)
            {
                field.AddSubField(PlantToolsResources.PositionalOffsetText, annoStyle1.PositionalOffset.ToString(), annoStyle2.PositionalOffset.ToString(), SyncStatus.Modified);
            }
            if (annoStyle1.ScaleFactor != annoStyle2.ScaleFactor)
            {
                field.AddSubField(PlantToolsResources.ScaleFactorText, annoStyle1.ScaleFactor.ToString(), annoStyle2.ScaleFactor.ToString(), SyncStatus.Modified);
            }
            if (annoStyle1.ScaleMode != annoStyle2.ScaleMode)
            {
                field.AddSubField(PlantToolsResources.ScaleModeText, annoStyle1.ScaleMode.ToString(), annoStyle2.ScaleMode.ToString(), SyncStatus.Modified);
            }
            if (annoStyle1.ScaleOnInsert != annoStyle2.ScaleOnInsert)
            {
                field.AddSubField(PlantToolsResources.ScaleOnInsertText, annoStyle1.ScaleOnInsert.ToString(), annoStyle2.ScaleOnInsert.ToString(), SyncStatus.Modified);
            }
            if (annoStyle1.UseTargetProps != annoStyle2.UseTargetProps)
            {
                field.AddSubField(PlantToolsResources.UseTargetPropsText, annoStyle1.UseTargetProps.ToString(), annoStyle2.UseTargetProps.ToString(), SyncStatus.Modified);
            }
        }

        /// <summary>
        /// Line styles: the base settings, then flow direction display, flag type, gap priority and
        /// line type. After those come the flow arrow and mline styles, compared by name, with a
        /// missing one shown as empty.
        /// </summary>
        private static void Presync(LineStyle lineStyle1, LineStyle lineStyle2, SyncItemField field)
        {
            Presync((Style)lineStyle1, (Style)lineStyle2, field);

            if (lineStyle1.ShowFlowDirection != lineStyle2.ShowFlowDirection)
            {
                field.AddSubField(PlantToolsResources.ShowFlowArrowsText, lineStyle1.ShowFlowDirection.ToString(), lineStyle2.ShowFlowDirection.ToString(), SyncStatus.Modified);
            }
            if (lineStyle1.FlagType != lineStyle2.FlagType)
            {
                field.AddSubField(PlantToolsResources.TaggingPromptText, lineStyle1.FlagType.ToString(), lineStyle2.FlagType.ToString(), SyncStatus.Modified);
            }
            if (lineStyle1.GapPriority != lineStyle2.GapPriority)
            {
                field.AddSubField(PlantToolsResources.GapPriorityText, lineStyle1.GapPriority.ToString(), lineStyle2.GapPriority.ToString(), SyncStatus.Modified);
            }
            if (lineStyle1.SlineType != lineStyle2.SlineType)
            {
                field.AddSubField(PlantToolsResources.SmartLineTypeText, lineStyle1.SlineType.ToString(), lineStyle2.SlineType.ToString(), SyncStatus.Modified);
            }

            AssetStyle flowArrow1 = null;
            if (lineStyle1.FlowArrowStyleId != ObjectId.Null)
            {
                flowArrow1 = StyleTagUtils.GetDBObject(lineStyle1.Database, lineStyle1.FlowArrowStyleId) as AssetStyle;
            }
            AssetStyle flowArrow2 = null;
            if (lineStyle2.FlowArrowStyleId != ObjectId.Null)
            {
                flowArrow2 = StyleTagUtils.GetDBObject(lineStyle2.Database, lineStyle2.FlowArrowStyleId) as AssetStyle;
            }

            if (flowArrow1 != null && flowArrow2 != null)
            {
                if (flowArrow1.Name != flowArrow2.Name)
                {
                    field.AddSubField(PlantToolsResources.FlowArrowStyleText, flowArrow1.Name, flowArrow2.Name, SyncStatus.Modified);
                }
            }
            else if (flowArrow1 != flowArrow2)
            {
                string flowArrowName1 = flowArrow1 != null ? flowArrow1.Name : string.Empty;
                string flowArrowName2 = flowArrow2 != null ? flowArrow2.Name : string.Empty;
                field.AddSubField(PlantToolsResources.FlowArrowStyleText, flowArrowName1, flowArrowName2, SyncStatus.Modified);
            }

            AssetStyle mlineStyle1 = null;
            if (lineStyle1.MlineStyleId != ObjectId.Null)
            {
                mlineStyle1 = StyleTagUtils.GetDBObject(lineStyle1.Database, lineStyle1.MlineStyleId) as AssetStyle;
            }
            AssetStyle mlineStyle2 = null;
            if (lineStyle2.MlineStyleId != ObjectId.Null)
            {
                mlineStyle2 = StyleTagUtils.GetDBObject(lineStyle2.Database, lineStyle2.MlineStyleId) as AssetStyle;
            }

            if (mlineStyle1 != null && mlineStyle2 != null)
            {
                if (mlineStyle1.Name != mlineStyle2.Name)
                {
                    field.AddSubField(PlantToolsResources.MlineStyleText, mlineStyle1.Name, mlineStyle2.Name, SyncStatus.Modified);
                }
            }
            else if (mlineStyle1 != mlineStyle2)
            {
                string mlineStyleName1 = mlineStyle1 != null ? mlineStyle1.Name : string.Empty;
                string mlineStyleName2 = mlineStyle2 != null ? mlineStyle2.Name : string.Empty;
                field.AddSubField(PlantToolsResources.MlineStyleText, mlineStyleName1, mlineStyleName2, SyncStatus.Modified);
            }
        }

        /// <summary>
        /// Records from the two drawings are distinct objects, so layers, linetypes and asset
        /// styles are compared by name only.
        /// </summary>
        private static bool Equals(LinetypeTableRecord linetype1, LinetypeTableRecord linetype2)
        {
            return linetype1.Name == linetype2.Name;
        }

        private static bool Equals(LayerTableRecord layer1, LayerTableRecord layer2)
        {
            return layer1.Name == layer2.Name;
        }

        private static bool Equals(AssetStyle assetStyle1, AssetStyle assetStyle2)
        {
            return assetStyle1.Name == assetStyle2.Name;
        }

        /// <summary>
        /// True when class attributes are overwritten. In-use tags and annotations missing from the
        /// source are then deleted instead of kept with a warning.
        /// </summary>
        private bool IsClassesAttributesSynched
        {
            get
            {
                return (_syncInfo as P3DClassesSyncInfo).Classes.OverwriteExistingItems;
            }
        }

        /// <summary>
        /// When missing annotations are added, any source annotation style may be assigned to a
        /// class without checking the target.
        /// </summary>
        private bool AreMissingAnnotationsAdded
        {
            get
            {
                return (_syncInfo as P3DClassesSyncInfo).Annotations.AddMissingItems;
            }
        }

        /// <summary>
        /// Same rule for tags, used by the tag format comparison.
        /// </summary>
        private bool AreMissingTagsAdded
        {
            get
            {
                return (_syncInfo as P3DClassesSyncInfo).Tags.AddMissingItems;
            }
        }

        /// <summary>
        /// Scans the project's acquisition definitions for the one whose target is this class and
        /// property. It returns the first match, or null when the list is null or holds no match.
        /// </summary>
        private PnPAcquisitionDefinition GetAcquisitionDefinition(Project project, IClassPropertyDefinition propDef)
        {
            List<PnPAcquisitionDefinition> acqDefs = project.GetAcquisitionDefinitions();
            if (acqDefs != null)
            {
                foreach (PnPAcquisitionDefinition acqDef in acqDefs)
                {
                    if (acqDef.TargetProperty.ClassName == propDef.ClassDefinition.Name && acqDef.TargetProperty.PropertyName == propDef.Name)
                    {
                        return acqDef;
                    }
                }
            }
            return null;
        }

        #endregion

        #region Helpers

        /// <summary>
        /// Tag of a class item. New items carry the source definition used to create the class.
        /// Matched items carry the target definition, though the sync step looks classes up by
        /// Name.
        /// </summary>
        private class ClassInfo
        {
            private readonly string _name;
            private readonly string _displayName;
            private readonly IClassDefinition _sourceClassDef;
            private readonly IClassDefinition _targetClassDef;
            public ClassInfo(string name, string displayName, IClassDefinition sourceClassDef, IClassDefinition targetClassDef)
            {
                _name = name;
                _displayName = displayName;
                _sourceClassDef = sourceClassDef;
                _targetClassDef = targetClassDef;
            }

            public ClassInfo(string name, string displayName, IClassDefinition sourceClassDef)
                : this(name, displayName, sourceClassDef, null)
            {
            }

            public string Name
            {
                get
                {
                    return _name;
                }
            }

            public string DisplayName
            {
                get
                {
                    return _displayName;
                }
            }

            public IClassDefinition SourceClassDef
            {
                get
                {
                    return _sourceClassDef;
                }
            }

            public IClassDefinition TargetClassDef
            {
                get
                {
                    return _targetClassDef;
                }
            }
        }

        /// <summary>
        /// Tag of a property field. A null source marks a target-only property, a null target marks
        /// a property to be added, and both set means a shared property.
        /// </summary>
        private class PropertyInfo
        {
            private readonly IClassPropertyDefinition _sourcepropDef;
            private readonly IClassPropertyDefinition _targetpropDef;

            public PropertyInfo(IClassPropertyDefinition sourcepropDef, IClassPropertyDefinition targetpropDef)
            {
                _sourcepropDef = sourcepropDef;
                _targetpropDef = targetpropDef;
            }

            public IClassPropertyDefinition SourcePropertyDef
            {
                get
                {
                    return _sourcepropDef;
                }
            }

            public IClassPropertyDefinition TargetPropertyDef
            {
                get
                {
                    return _targetpropDef;
                }
            }
        }

        /// <summary>
        /// Tag of an annotation field: the style name and type, plus the two overwrite flags handed
        /// to SyncStyle.
        /// </summary>
        private class StyleInfo
        {
            private readonly string _name;
            private readonly StyleType _styleType;
            private readonly bool _overwriteBlock;
            private readonly bool _syncProperties;

            public StyleInfo(string name, StyleType type, bool syncProperties, bool overwriteBlock)
            {
                _styleType = type;
                _name = name;
                _overwriteBlock = overwriteBlock;
                _syncProperties = syncProperties;
            }

            public string Name
            {
                get
                {
                    return _name;
                }
            }

            public StyleType StyleType
            {
                get
                {
                    return _styleType;
                }
            }

            public bool OverwriteBlock
            {
                get
                {
                    return _overwriteBlock;
                }
            }

            public bool OverwriteProperties
            {
                get
                {
                    return _syncProperties;
                }
            }
        }

        /// <summary>
        /// Tag of a tag field, carrying the raw tag format name used with GetTagFormat,
        /// SetTagFormat and DeleteTagFormat.
        /// </summary>
        private class ClassTagInfo
        {
            private readonly string _name;

            public ClassTagInfo(string name)
            {
                _name = name;
            }

            public string Name
            {
                get
                {
                    return _name;
                }
            }
        }

        /// <summary>
        /// Tag of a class attribute field. NewValue is the value to write, boxed as a string for
        /// names, a bool for Substitution and HasFlowDirection, and a uint for SupportedStandards.
        /// It is null for deletions, which read only the type.
        /// </summary>
        private class ClassAttributeInfo
        {
            public enum ClassAttributeType { AnnotationStyleName, Substitution, SupportedStandards, DisplayName, TagFormatName, GraphicalStyleName,
                HasFlowDirection, SubstitutionPaletteItem}

            private readonly ClassAttributeType _type;
            private readonly object _newValue;
           

            public ClassAttributeInfo(ClassAttributeType type, object newValue)
            {
                _type = type;
                _newValue = newValue;
            }

            public ClassAttributeType ClassAttribute
            {
                get { return _type; }
            }

            public object NewValue
            {
                get { return _newValue; }
            }
        }

        /// <summary>
        /// Tag of a property attribute subfield. NewValue holds a string for description, default
        /// value, selection list and display name, a bool for Hidden and ReadOnly, and the
        /// acquisition definition for Acquisition. Null marks a deletion.
        /// </summary>
        private class PropertyAttributeInfo
        {
            public enum PropertyAttributeType { Description, Hidden, ReadOnly, DefaultValue, SelectionList, DisplayName, Acquisition }
            private readonly PropertyAttributeType _type;
            private readonly object _newValue;

            public PropertyAttributeInfo(PropertyAttributeType type, object newValue)
            {
                _type = type;
                _newValue = newValue;
            }

            public PropertyAttributeType PropertyAttribute
            {
                get { return _type; }
            }

            public object NewValue
            {
                get { return _newValue; }
            }
        }
        #endregion
    }
}
