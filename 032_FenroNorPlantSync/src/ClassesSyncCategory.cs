/*
 * Compares the P&ID class hierarchy of a source plant project with that of a target project and
 * then applies the chosen differences to the target. PreSyncInternal walks both class trees down
 * from their root classes and pairs classes by name. It builds a tree of SyncItem rows whose
 * fields and subfields carry typed Tag objects that record what each row would change.
 * SynchronizeInternal later walks that same tree in four passes and reads those tags to delete
 * classes, create new classes, remove deleted fields and then add or update the rest. The five
 * maps hold the value each class or property will have in the target after sync, so derived
 * classes visited later can resolve what they inherit.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using FenroNor.PlantSyncCommon;
using Autodesk.AutoCAD.Runtime;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources.Resources;
using Autodesk.ProcessPower.Common;
using Autodesk.ProcessPower.DataObjects;
using Autodesk.ProcessPower.DataLinks;
using Autodesk.ProcessPower.ProjectManager;
using Autodesk.ProcessPower.TagFormats;
using Autodesk.ProcessPower.Styles;
using log4net;
using Autodesk.AutoCAD.DatabaseServices;
using FenroNor.AcPlant.Database;
using FenroNor.ElriTor;

namespace FenroNor.PlantSync
{
    /// <summary>
    /// Represents a PID class synchronization category 
    /// </summary>
    class ClassesSyncCategory : SyncCategory
    {
        /// <summary>
        /// Set by every sync step that copies, updates or removes a style, a tag or a class.
        /// SynchronizeInternal clears it before the passes and, when it ends up true, reports a
        /// changed symbol style drawing to the target project.
        /// </summary>
        private bool _symbolStyleDwgModified;

        /// <summary>
        /// Asks LogHelper for the logger on every access instead of keeping it in a field. The tag
        /// and style comparison helpers near the end use it to log a failure before rethrowing.
        /// </summary>
        private static ILog Log
        {
            get { return LogHelper.Log(); }
        }

        /// <summary>
        /// Maps a class name to the annotation style name that class will carry in the target once
        /// the sync is applied. PresyncNewClassAttributes or PresyncAnnotationStyleClassAttribute
        /// writes one entry per class. Derived classes whose value is inherited read their base
        /// class's entry. Dictionary.Add throws on a repeated key, so each class name may be
        /// recorded only once per presync.
        /// </summary>
        private readonly Dictionary<string, string> _classesAnnotationsMap = new Dictionary<string, string>();
        /// <summary>
        /// Same scheme as the annotation map, for tag format names. PresyncNewClassAttributes
        /// writes it for new classes and PresyncTagFormatClassAttribute for classes present in both
        /// projects. A derived class reads its base entry when its own value is inherited.
        /// </summary>
        private readonly Dictionary<string, string> _classesTagsMap = new Dictionary<string, string>();
        /// <summary>
        /// Same scheme for graphical (symbol) style names. PresyncSubstitutionPaletteImage also
        /// reads the entry of the class itself, which is why the graphical style must be recorded
        /// before the palette image is compared.
        /// </summary>
        private readonly Dictionary<string, string> _classesSymbolsMap = new Dictionary<string, string>();
        /// <summary>
        /// Maps class name directly followed by property name to the selection list name the
        /// property will have in the target. For example, class Pump and property Size give the key
        /// "PumpSize". A derived class looks up its base class name plus the same property name to
        /// resolve an inherited list.
        /// </summary>
        private readonly Dictionary<string, string> _propSelListMap = new Dictionary<string, string>();
        /// <summary>
        /// Uses the same concatenated key as the selection list map and holds the default value a
        /// selection-list property will have in the target. An empty string is stored when the
        /// resolved list name is empty.
        /// </summary>
        private readonly Dictionary<string, string> _propDefValueSelListMap = new Dictionary<string, string>();

        /// <summary>
        /// Class to store data in the 'Tag' field for the syncElement instances for the classes.
        /// </summary>
        private class ClassInfo
        {
            /// <summary>
            /// Class name used during sync to find the class again by name under each project's
            /// root. For rows built from a target class it is the target name, which equals the
            /// source name because classes are only paired when their names match.
            /// </summary>
            private readonly String _name;
            private readonly String _displayName;
            /// <summary>
            /// In every ClassInfo built in this file exactly one definition is set. SourceClassDef
            /// is set for a source-only class, whose item is New. TargetClassDef is set for
            /// target-only and paired classes. New classes are created from SourceClassDef, and
            /// deleted classes are removed through TargetClassDef.
            /// </summary>
            private readonly IClassDefinition _sourceClassDef;
            private readonly IClassDefinition _targetClassDef;

            public ClassInfo(String name, String displayName, IClassDefinition sourceClassDef, IClassDefinition targetClassDef)
            {
                _name = name;
                _displayName = displayName;
                _sourceClassDef = sourceClassDef;
                _targetClassDef = targetClassDef;
            }

            public ClassInfo(String name, String displayName, IClassDefinition sourceClassDef)
                : this(name, displayName, sourceClassDef, null)
            {
            }

            public string Name
            {
                get { return _name; }
            }

            public string DisplayName
            {
                get { return _displayName; }
            }

            public IClassDefinition SourceClassDef
            {
                get { return _sourceClassDef; }
            }

            public IClassDefinition TargetClassDef
            {
                get { return _targetClassDef; }
            }
        }

        /// <summary>
        /// Class to store data in the 'Tag' field for the syncElement instances for the properties.
        /// </summary>
        private class PropertyInfo
        {
            /// <summary>
            /// Either side may be null. A (source, null) pair marks a property to add. A (null,
            /// target) pair marks a target property to delete or keep. Both set marks a paired
            /// property. SynchronizeNonDeletedItem reads SourcePropertyDef for New rows,
            /// TargetPropertyDef for Deleted rows, and both for Modified rows.
            /// </summary>
            private readonly IClassPropertyDefinition _sourcepropDef;
            private readonly IClassPropertyDefinition _targetpropDef;

            public PropertyInfo(IClassPropertyDefinition sourcepropDef, IClassPropertyDefinition targetpropDef)
            {
                _sourcepropDef = sourcepropDef;
                _targetpropDef = targetpropDef;
            }

            public IClassPropertyDefinition SourcePropertyDef
            {
                get { return _sourcepropDef; }
            }

            public IClassPropertyDefinition TargetPropertyDef
            {
                get { return _targetpropDef; }
            }
        }

        /// <summary>
        /// Class to store data in the 'Tag' field for the syncElement instances for the symbols and annotations.
        /// </summary>
        private class StyleInfo
        {
            private readonly string _name;
            private readonly StyleType _styleType;
            /// <summary>
            /// Both flags are captured at presync from the user's options and later passed to
            /// StyleTagUtils.SyncStyle when a style existing in both projects is updated. New
            /// styles are built with both true and target-only ones with both false.
            /// </summary>
            private readonly bool _overwriteBlock;
            private readonly bool _syncProperties;

            /// <summary>
            /// The third argument is the property-overwrite flag and the fourth the block-overwrite
            /// flag, the reverse of the field order above; OverwriteProperties returns the third.
            /// </summary>
            public StyleInfo(string name, StyleType type, bool syncProperties, bool overwriteBlock)
            {
                _styleType = type;
                _name = name;
                _overwriteBlock = overwriteBlock;
                _syncProperties = syncProperties;
            }

            public string Name
            {
                get { return _name; }
            }

            public StyleType StyleType
            {
                get { return _styleType; }
            }

            public bool OverwriteBlock
            {
                get { return _overwriteBlock; }
            }

            public bool OverwriteProperties
            {
                get { return _syncProperties; }
            }
        }

        /// <summary>
        /// Class to store data in the 'Tag' field for the syncElement instances for the tags.
        /// </summary>
        private class ClassTagInfo
        {
            /// <summary>
            /// Tag format name passed to StyleTagUtils when the tag is copied, synced or removed in
            /// the symbol style database of the target project.
            /// </summary>
            private readonly string _name;

            public ClassTagInfo(String name)
            {
                _name = name;
            }

            public string Name
            {
                get { return _name; }
            }
        }

        /// <summary>
        /// Class to store data in the 'Tag' field for the syncElement instances for the class level attributes.
        /// </summary>

        private class ClassAttributeInfo
        {
            /// <summary>
            /// NewValue is boxed with the runtime type SyncClassAttributes casts it back to. That
            /// is a string for annotation style, tag format, graphical style, display name and
            /// palette data, a bool for substitution and flow direction, and a uint for supported
            /// standards. Deleted rows store null because the delete branch never reads the value.
            /// </summary>
            private readonly ClassAttributeType _type;
            private readonly object _newValue;


            public ClassAttributeInfo(ClassAttributeType type, object newValue)
            {
                _type = type;
                _newValue = newValue;
            }

            /// <summary>
            /// Each member selects one branch of SyncClassAttributes. DisplayName and
            /// SubstitutionPaletteItem have no case in its delete branch, so a Deleted row of
            /// either kind changes nothing.
            /// </summary>
            public enum ClassAttributeType
            {
                AnnotationStyleName,
                Substitution,
                SupportedStandards,
                DisplayName,
                TagFormatName,
                GraphicalStyleName,
                HasFlowDirection,
                SubstitutionPaletteItem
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
        /// Class to store data in the 'Tag' field for the syncElement instances for the property level attributes.
        /// </summary>
        private class PropertyAttributeInfo
        {
            /// <summary>
            /// Each member selects one case of SyncPropertyAttributes. For Hidden the stored value
            /// is the hidden flag itself even though rows show its inverse under the visible label.
            /// For Acquisition the stored definition is not used when applying, because the rule is
            /// read again from the source project.
            /// </summary>
            public enum PropertyAttributeType
            {
                Description,
                Hidden,
                ReadOnly,
                DefaultValue,
                SelectionList,
                DisplayName,
                Acquisition
            }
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

        /// <summary>
        /// All shared state, including the project synchronizer and the sync options read below, is
        /// handed to the base class; the maps above start empty.
        /// </summary>
        internal ClassesSyncCategory(ProjectSynchronizer syncMng, PidClassesSyncInfo syncInfo)
            : base(syncMng, syncInfo)
        {

        }

        #region Overrides

        public override string DisplayName
        {
            get { return PlantToolsResources.PIDClassesText; }
        }

        /// <summary>
        /// True because the items are nested to mirror class inheritance: each class item holds the
        /// items of its derived classes as children.
        /// </summary>
        public override bool IsHierarchical
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Derived behavior
        /// </summary>
        protected override void PreSyncInternal()
        {
            SyncPlantProject sourceProject = _prjSyncer.SourceProject;
            SyncPlantProject targetProject = _prjSyncer.TargetProject;

            // The comparison starts from the derived classes of both roots, so the root class
            // itself is never compared or changed. PresyncLevels then reaches every class below by
            // recursion, always handling a base class before the classes derived from it.
            IClassDefinition sourceRootClassDef = sourceProject.GetRootClassDefinition();
            IClassDefinition targetRootClassDef = targetProject.GetRootClassDefinition();
            PresyncLevels(sourceRootClassDef.GetDerivedClasses(), targetRootClassDef.GetDerivedClasses(), null);
        }


        /// <summary>
        /// A SyncItem structure must already be built as part of the presync operation
        /// </summary>
        protected override void SynchronizeInternal()
        {
            // The target project is put into exclusive mode before the first change to its classes
            // or styles.
            _prjSyncer.TargetProject.SetExclusiveMode(true);

            // Reset so that only changes made by this run decide whether the symbol style drawing
            // is reported as modified.
            _symbolStyleDwgModified = false;

            //synchronize deleted definitions first
            foreach (var syncItem in _items)
            {
                // First pass: removes Deleted classes, children before parents, so the later
                // passes work on a class tree that no longer contains them.
                SynchronizeDeletedItems(syncItem);
            }

            //then synchronize the classes and then its components
            foreach (var syncItem in _items)
            {
                // Second pass (syncNewClasses true) only creates New classes with their fields;
                // Modified items are skipped. Because each parent is handled before its children,
                // a new base class already exists in the target when a new class derived from it
                // looks it up.
                SynchronizeNonDeletedItem(syncItem, true, false);
            }

            foreach (var syncItem in _items)
            {
                // Third pass (syncDeletedFields true) removes Deleted properties, styles and tags
                // of existing classes before the last pass adds anything. This lets a property
                // dropped because of a type change be added again with the source type in the
                // fourth pass.
                SynchronizeNonDeletedItem(syncItem, false, true);
            }

            foreach (var syncItem in _items)
            {
                // Fourth pass applies the New and Modified fields of existing classes; New classes
                // are not touched again because syncNewClasses is false.
                SynchronizeNonDeletedItem(syncItem, false, false);
            }

            // The database is marked modified whenever the passes complete, while the symbol style
            // drawing is flagged only if some step touched a style, a tag or removed a class.
            _prjSyncer.TargetProject.SetDatabaseModified();
            if (_symbolStyleDwgModified)
                _prjSyncer.TargetProject.SetSymbolStyleDwgModified();
        }

        #endregion

        #region Methods
        /// <summary>
        /// A null parent means the class lies directly below the root, so its item becomes a
        /// top-level entry of _items; otherwise it is nested under the item of its base class.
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
        /// Recursive
        /// </summary>
        /// <param name="src"></param>
        /// <param name="tgt"></param>
        /// <param name="parentSyncItem"></param>
        private void PresyncLevels(ReadOnlyCollection<IClassDefinition> src, ReadOnlyCollection<IClassDefinition> tgt, SyncItem parentSyncItem)
        {
            // Compares one level of the hierarchy. Every target class is paired with the source
            // class of the same name, or with null. Then, when missing classes are to be added,
            // every source class without a target namesake is paired with null. Null results are
            // dropped. Example: source {A, B}, target {B, C} yields (B,B), (null,C), then
            // (A,null). With an empty or null target level only source classes are considered.
            PidClassesSyncInfo classSyncInfo = _syncInfo as PidClassesSyncInfo;

            if (tgt != null && tgt.Count > 0)
            {
                foreach (IClassDefinition tgtClassDef in tgt)
                {
                    // Cancellation is checked before each class, and the exception unwinds through
                    // every recursion level back to the caller of the presync.
                    if (SyncCategoryBase.PreSyncCancel)
                    {
                        throw new PreSyncCancelException("cancel from syncCategory");
                    }

                    // FindClass compares names exactly, so two classes whose names differ only in
                    // letter case are treated as unrelated and each appears on its own.
                    IClassDefinition srcClassDef = FindClass(src, tgtClassDef.Name);
                    SyncItem syncItem = PresyncClasses(srcClassDef, tgtClassDef);
                    if (syncItem != null)
                    {
                        AddChildSyncItem(parentSyncItem, syncItem);
                    }
                }

                //add source-only classes:
                if (classSyncInfo.Classes.AddMissingItems && src != null)
                {
                    // Source-only classes are collected after the target loop, so on each level
                    // they come after the matched and target-only classes.
                    foreach (IClassDefinition srcClassDef in src)
                    {
                        if (SyncCategoryBase.PreSyncCancel)
                        {
                            throw new PreSyncCancelException("cancel from syncCategory");
                        }

                        if (FindClass(tgt, srcClassDef.Name) == null)
                        {
                            SyncItem syncItem = PresyncClasses(srcClassDef, null);
                            if (syncItem != null)
                            {
                                AddChildSyncItem(parentSyncItem, syncItem);
                            }
                        }
                    }
                }
            }
            else
            {
                // No target classes on this level, so every source class is new. This branch is
                // reached when PresyncClasses recurses below a source-only class with a null
                // target list, and at the top when the target root has no derived classes.
                if (classSyncInfo.Classes.AddMissingItems && src != null)
                {
                    // The loop variable uses the concrete ClassDefinition type, so each element is
                    // cast to it while iterating.
                    foreach (ClassDefinition srcClassDef in src)
                    {
                        if (SyncCategoryBase.PreSyncCancel)
                        {
                            throw new PreSyncCancelException("cancel from syncCategory");
                        }
                        SyncItem syncItem = PresyncClasses(srcClassDef, null);
                        if (syncItem != null)
                        {
                            AddChildSyncItem(parentSyncItem, syncItem);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// A class is in use when it has instances, when the project uses it in control valves, or
        /// when any class derived from it, at any depth, is in use. The search stops at the first
        /// hit. PresyncClasses uses it to keep a target-only class from being offered for deletion.
        /// </summary>
        private bool ClassIsInUse(SyncPlantProject project, IClassDefinition clsDef)
        {
            if (clsDef.HasInstances)
            {
                return true;
            }
            else if (project.IsValveUsedInControlValves(clsDef))
            {
                return true;
            }

            foreach (ClassDefinition childClass in clsDef.GetDerivedClasses())
            {
                if (ClassIsInUse(project, childClass))
                {
                    return true;
                }
            }

            return false;
        }
        /// <summary>
        /// source and target are compatible here, not null
        /// </summary>
        /// <param name="srcClass"></param>
        /// <param name="tgtClass"></param>
        private SyncItem PresyncClasses(IClassDefinition srcClass, IClassDefinition tgtClass)
        {
            // At least one of the two classes must be non-null; the name comes from the source
            // when it exists. Returns the item for this class with its whole subtree already
            // built, or null when a source-only class is not to be added.
            string className = (srcClass != null) ? srcClass.Name : tgtClass.Name;
            string tempMessage = string.Format(PlantToolsResources.ClassProcessingMessage, className);
            // Reports which class is being compared; the message is built from a resource format
            // string and the class name.
            base.RaiseStatusEvent(this, tempMessage, true);
            PidClassesSyncInfo classSyncInfo = _syncInfo as PidClassesSyncInfo;
            SyncItem item = null;
            SyncPlantProject sourceProject = _prjSyncer.SourceProject;
            SyncPlantProject targetProject = _prjSyncer.TargetProject;
            Autodesk.ProcessPower.ProjectManager.Project sourceProjPnIdProjectPart = sourceProject.PnIdProjectPart;
            Autodesk.ProcessPower.ProjectManager.Project tgtProjPnIdProjectPart = targetProject.PnIdProjectPart;

            // src missing tgt has
            if (srcClass == null && tgtClass != null)
            {
                // Target-only class. With removal enabled it becomes Deleted unless it or a
                // descendant is in use, in which case it stays NotModified with a warning. Without
                // removal it stays NotModified and only lists its current values for the enabled
                // groups. Its derived classes are then visited with a null source list, so all of
                // them are target-only as well.
                if (classSyncInfo.Classes.RemoveItemsNotInSource)  //Target only tgt classes, warn of delete
                {
                    if (ClassIsInUse(targetProject, tgtClass))
                    {
                        ClassInfo tag = new ClassInfo(tgtClass.Name, tgtClass.DisplayName, null, tgtClass);
                        item = new SyncItem(SyncStatus.NotModified, targetProject.GetClassLocalizedName(tgtClass), SyncItemType.Generic, tag);
                        item.Warning = PlantToolsResources.ClassInUse;
                    }
                    else
                    {
                        ClassInfo tag = new ClassInfo(tgtClass.Name, tgtClass.DisplayName, null, tgtClass);
                        item = new SyncItem(SyncStatus.Deleted, targetProject.GetClassLocalizedName(tgtClass), SyncItemType.Generic, tag);
                    }
                }
                else //Target only tgt classes, build element in case we sync  
                {
                    ClassInfo tag = new ClassInfo(tgtClass.Name, tgtClass.DisplayName, null, tgtClass);
                    item = new SyncItem(SyncStatus.NotModified, targetProject.GetClassLocalizedName(tgtClass), SyncItemType.Generic, tag);
                    // These rows are listing-only: the Create...NotModified methods add no tags,
                    // so the sync never changes anything of a target-only class.
                    if (classSyncInfo.Classes.Synchronize)
                    {
                        CreateNotModifiedFieldsForClassAttributes(tgtClass, item);
                    }
                    if (classSyncInfo.Properties.Synchronize)
                    {
                        CreateNotModifiedFieldsForProperties(tgtClass, item);
                    }
                    if (classSyncInfo.SymbolsAndLines.Synchronize)
                    {
                        CreateNotModifiedFieldsForSymbols(targetProject, tgtClass, item);
                    }
                    if (classSyncInfo.Annotations.Synchronize)
                    {
                        CreateNotModifiedFieldsForAnnotations(targetProject, tgtClass, item);
                    }
                    if (classSyncInfo.Tags.Synchronize)
                    {
                        CreateNotModifiedFieldsForTags(targetProject, tgtClass, item);
                    }
                }
                // recursive
                PresyncLevels(null, tgtClass.GetDerivedClasses(), item);
            }
            //srcClass has - tgtClass missing
            else if (srcClass != null && tgtClass == null)
            {
                // Source-only class. Nothing is returned unless missing classes are to be added,
                // which also drops its whole subtree. Otherwise the item is New and lists its
                // attributes and properties. Its derived classes are visited with a null target
                // list and therefore all become New items below it.
                if (!classSyncInfo.Classes.AddMissingItems)  //Source only classes, add missing not specified
                {
                    return null;    //do not sync new classes
                }
                ClassInfo tag = new ClassInfo(srcClass.Name, srcClass.DisplayName, srcClass, null);
                // The item is labelled with the class's localized name from the source project,
                // since the target has no such class yet.
                item = new SyncItem(SyncStatus.New, sourceProject.GetClassLocalizedName(srcClass), SyncItemType.Generic, tag);
                PresyncNewClassAttributes(srcClass, item);
                PresyncNewClassProperties(srcClass, item);
                // When IsProjSymbolStyleSynchronised is true, no symbol, annotation or tag rows
                // are created for the new class, so creating the class copies none of them.
                if (!_prjSyncer.IsProjSymbolStyleSynchronised)
                {
                    CreateNewFieldsForSymbols(srcClass, item);
                    CreateNewFieldsForAnnotations(srcClass, item);
                    CreateNewFieldsForTags(srcClass, item);
                }
                // recursive
                PresyncLevels(srcClass.GetDerivedClasses(), null, item);
            }
            // tgt class also has class -> check for changes
            else if (srcClass != null && tgtClass != null)
            {
                // Class present in both projects. The item starts NotModified and each enabled
                // group adds its comparison rows.
                ClassInfo tag = new ClassInfo(tgtClass.Name, tgtClass.DisplayName, null, tgtClass);
                item = new SyncItem(SyncStatus.NotModified, targetProject.GetClassLocalizedName(tgtClass), SyncItemType.Generic, tag);
                if (classSyncInfo.Classes.OverwriteExistingItems)
                {
                    // Class attributes are compared only when existing classes may be overwritten.
                    // Otherwise the three style maps get no entry for this class, and its derived
                    // classes fall back to their own source values when resolving inherited ones.
                    PresyncClassAttributes(srcClass, tgtClass, item);
                }
                if (classSyncInfo.Properties.Synchronize)
                {
                    // Properties are compared using the P&ID project parts of both projects, which
                    // PresyncPropertyAttributes needs to read acquisition rules.
                    PresyncProperties(sourceProjPnIdProjectPart, tgtProjPnIdProjectPart, srcClass, tgtClass, item, classSyncInfo.Properties);
                }
                if (classSyncInfo.SymbolsAndLines.Synchronize)
                {
                    // With IsProjSymbolStyleSynchronised set, the target's symbols are only
                    // listed, with no comparison and no change proposed; the annotation and tag
                    // groups below follow the same rule.
                    if (!_prjSyncer.IsProjSymbolStyleSynchronised)
                    {
                        PresyncSymbols(sourceProject, targetProject, srcClass, tgtClass, item, classSyncInfo.SymbolsAndLines);
                    }
                    else
                    {
                        CreateNotModifiedFieldsForSymbols(targetProject, tgtClass, item);
                    }
                }

                if (classSyncInfo.Annotations.Synchronize)
                {
                    if (!_prjSyncer.IsProjSymbolStyleSynchronised)
                    {
                        PresyncAnnotations(sourceProject, targetProject, srcClass, tgtClass, item, classSyncInfo.Annotations);
                    }
                    else
                    {
                        CreateNotModifiedFieldsForAnnotations(targetProject, tgtClass, item);
                    }
                }
                if (classSyncInfo.Tags.Synchronize)
                {
                    if (!_prjSyncer.IsProjSymbolStyleSynchronised)
                    {
                        // Tags are compared with their own options; as with symbols and
                        // annotations, a tag exists in the target only through the symbol style
                        // database.
                        PresyncTags(sourceProject, targetProject, srcClass, tgtClass, item, classSyncInfo.Tags);
                    }
                    else
                    {
                        CreateNotModifiedFieldsForTags(targetProject, tgtClass, item);
                    }
                }
                // recursive
                PresyncLevels(srcClass.GetDerivedClasses(), tgtClass.GetDerivedClasses(), item);
            }
            // Null only when a source-only class is skipped or when both arguments are null.
            return item;
        }

        /// <summary>
        /// Lists every property of a new source class. Properties the class declares itself become
        /// New rows with their explicit attributes as New subfields. Inherited ones, whose label
        /// gets a leading asterisk, become NotModified rows without a checkbox. The class sync
        /// creates properties only for New rows, so inherited ones are never added to the new class
        /// directly.
        /// </summary>
        private void PresyncNewClassProperties(IClassDefinition srcClass, SyncItem si)
        {
            SyncPlantProject tgtProject = _prjSyncer.TargetProject;
            SyncPlantProject sourceProject = _prjSyncer.SourceProject;
            foreach (IClassPropertyDefinition srcPropDef in srcClass.Properties)
            {
                PropertyInfo tag = new PropertyInfo(srcPropDef, null);
                string srcDisplayName = sourceProject.GetPropertyLocalizedName(srcPropDef);

                String prefix = PlantToolsResources.PropertyText;
                if (srcPropDef.IsInherited)
                {
                    prefix = "*" + prefix;
                }

                SyncItemField field = null;
                if (!srcPropDef.IsInherited)
                {
                    field = si.AddNewField(prefix, srcPropDef.Name, tag);
                    CheckNewPropertyAttributes(srcPropDef, srcDisplayName, field);  //special case because no traversal occurs for an item with sync status 'new'
                }
                else
                {
                    field = si.AddNotModifiedField(prefix, srcPropDef.Name, tag);
                    // CheckNewPropertyAttributes also runs for inherited properties, so
                    // selection-list properties still get their list and default value recorded in
                    // the property maps for classes further down.
                    CheckNewPropertyAttributes(srcPropDef, srcDisplayName, field);
                }

                if (srcPropDef.IsInherited)
                {
                    //if field is inherited from a base class, don't ask for
                    //confirmation of new property
                    field.HasCheckBox = false;
                }
            }
        }

        private void CreateNewFieldsForTags(IClassDefinition srcClass, SyncItem si)
        {
            // A null or empty collection adds nothing. Each tag name becomes a New row whose
            // ClassTagInfo makes the sync copy that tag into the target symbol style database.
            StringCollection tagNames = _prjSyncer.SourceProject.GetClassTagNames(srcClass.Name);
            if (tagNames != null && tagNames.Count > 0)
            {
                foreach (string tagName in tagNames)
                {
                    ClassTagInfo tagInfo = new ClassTagInfo(tagName);
                    si.AddNewField(PlantToolsResources.TagText, tagName, tagInfo);
                }
            }
        }

        private void CreateNewFieldsForAnnotations(IClassDefinition srcClass, SyncItem si)
        {
            // Same as for tags, but each annotation gets a StyleInfo with both overwrite flags
            // set; during sync a New style row is copied, not merged.
            StringCollection annotationNames = _prjSyncer.SourceProject.GetClassAnnotationNames(srcClass.Name);
            if (annotationNames != null && annotationNames.Count > 0)
            {
                foreach (string annotationName in annotationNames)
                {
                    StyleInfo tagInfo = new StyleInfo(annotationName, StyleType.Annotation, true, true);
                    si.AddNewField(PlantToolsResources.AnnotationText, annotationName, tagInfo);
                }
            }
        }

        private void CreateNewFieldsForSymbols(IClassDefinition srcClass, SyncItem si)
        {
            // Same pattern as annotations, for symbol styles; StyleType.Symbol tells CopyStyle
            // which kind of style to copy.
            StringCollection symbolNames = _prjSyncer.SourceProject.GetClassSymbolNames(srcClass.Name);
            if (symbolNames != null && symbolNames.Count > 0)
            {
                foreach (string symbolName in symbolNames)
                {
                    StyleInfo tagInfo = new StyleInfo(symbolName, StyleType.Symbol, true, true);
                    si.AddNewField(PlantToolsResources.SymbolText, symbolName, tagInfo);
                }
            }
        }

        /// <summary>
        /// Note: because it is a class which does not exist in the target, only info from the source is relevant
        /// here.
        /// </summary>
        /// <param name="srcClass"></param>
        /// <param name="si"></param>
        private void PresyncNewClassAttributes(IClassDefinition srcClass, SyncItem si)
        {
            // Lists the class-level attributes of a class that exists only in the source. For
            // annotation style, graphical style and tag format, an inherited value is resolved
            // through the base class's map entry and shown without a tag, so nothing is written
            // and the new class keeps inheriting. An explicit value is tagged and set on the new
            // class. The resolved value is recorded under the class name for derived classes.
            ClassAttributeInfo tag;
            SyncPlantProject sourceProject = _prjSyncer.SourceProject;

            // The display name is always tagged, so it is always written to the new class, whether
            // or not it is inherited.
            tag = new ClassAttributeInfo(ClassAttributeInfo.ClassAttributeType.DisplayName, srcClass.DisplayName);
            si.AddNewField(PlantToolsResources.DisplayNameText, srcClass.DisplayName, tag);

            string srcAnnotationValue = srcClass.AnnotationStyleName;
            string tgtAnnotationValue;
            if (srcClass.IsAnnotationStyleInherited)
            {
                string newAnnotationValue = srcAnnotationValue;
                // Example: if the base class was recorded with annotation style "B1" and this
                // class inherits, the row shows "B1" even when the source value read from the
                // class differs.
                if (srcClass.BaseClass != null && _classesAnnotationsMap.ContainsKey(srcClass.BaseClass.Name))
                {
                    newAnnotationValue = _classesAnnotationsMap[srcClass.BaseClass.Name];
                }

                si.AddNewField(PlantToolsResources.AnnotationStyleNameText, newAnnotationValue);
                tgtAnnotationValue = newAnnotationValue;
            }
            else
            {
                tag = new ClassAttributeInfo(ClassAttributeInfo.ClassAttributeType.AnnotationStyleName, srcClass.AnnotationStyleName);
                si.AddNewField(PlantToolsResources.AnnotationStyleNameText, srcAnnotationValue, tag);
                tgtAnnotationValue = srcAnnotationValue;
            }
            // Recorded under the source class name, which becomes the target name; Dictionary.Add
            // throws if that name was already recorded.
            _classesAnnotationsMap.Add(srcClass.Name, tgtAnnotationValue);



            string srcSymbolValue = srcClass.GraphicalStyleName;
            // Any graphical style that is not among the class's own symbol names in the source is
            // blanked first. An explicit value the class does not list is therefore written as an
            // empty style name.
            if (!string.IsNullOrEmpty(srcSymbolValue) && !sourceProject.GetClassSymbolNames(srcClass.Name).Contains(srcSymbolValue))
                srcSymbolValue = string.Empty;
            string tgtSymbolValue;
            if (srcClass.IsGraphicalStyleInherited)
            {
                string newAnnotationValue = srcSymbolValue;
                if (srcClass.BaseClass != null && _classesSymbolsMap.ContainsKey(srcClass.BaseClass.Name))
                {
                    newAnnotationValue = _classesSymbolsMap[srcClass.BaseClass.Name];
                }

                si.AddNewField(PlantToolsResources.GraphicalStyleNameText, newAnnotationValue);
                tgtSymbolValue = newAnnotationValue;
            }
            else
            {
                tag = new ClassAttributeInfo(ClassAttributeInfo.ClassAttributeType.GraphicalStyleName, srcSymbolValue);
                si.AddNewField(PlantToolsResources.GraphicalStyleNameText, srcSymbolValue, tag);
                tgtSymbolValue = srcSymbolValue;
            }
            _classesSymbolsMap.Add(srcClass.Name, tgtSymbolValue);



            // Same inherit-or-explicit handling as the two styles above, recorded in the tag
            // format map.
            string srcTagFormatValue = srcClass.TagFormatName;
            string tgtTagFormatValue;
            if (srcClass.IsTagFormatNameInherited)
            {
                string newTagFormatValue = srcTagFormatValue;
                if (srcClass.BaseClass != null && _classesTagsMap.ContainsKey(srcClass.BaseClass.Name))
                {
                    newTagFormatValue = _classesTagsMap[srcClass.BaseClass.Name];
                }

                si.AddNewField(PlantToolsResources.TagFormatNameText, newTagFormatValue);
                tgtTagFormatValue = newTagFormatValue;
            }
            else
            {
                tag = new ClassAttributeInfo(ClassAttributeInfo.ClassAttributeType.TagFormatName, srcTagFormatValue);
                si.AddNewField(PlantToolsResources.TagFormatNameText, srcTagFormatValue, tag);
                tgtTagFormatValue = srcTagFormatValue;
            }
            _classesTagsMap.Add(srcClass.Name, tgtTagFormatValue);

            if (srcClass.IsSubstitutionInherited)
            {
                // Substitution and supported standards have no map; an inherited value is shown as
                // text without a tag and is therefore left to the base class.
                si.AddNewField(PlantToolsResources.SubstitutionText, srcClass.Substitution.ToString());
            }
            else
            {
                tag = new ClassAttributeInfo(ClassAttributeInfo.ClassAttributeType.Substitution, srcClass.Substitution);
                si.AddNewField(PlantToolsResources.SubstitutionText, srcClass.Substitution.ToString(), tag);
            }


            if (srcClass.IsSupportedStandardsInherited)
            {
                si.AddNewField(PlantToolsResources.SupportedStandardsText, srcClass.SupportedStandards.ToString());
            }
            else
            {
                tag = new ClassAttributeInfo(ClassAttributeInfo.ClassAttributeType.SupportedStandards, srcClass.SupportedStandards);
                si.AddNewField(PlantToolsResources.SupportedStandardsText, srcClass.SupportedStandards.ToString(), tag);
            }

            //need the substitution palette image data:
            if (srcClass.BaseClass != null && !String.IsNullOrEmpty(srcClass.GraphicalStyleName))
            {
                // Palette image data is read only for a class with a base class and a graphical
                // style, keyed by base and class name in the source's substitution palette. Empty
                // data adds no row. This row comes after the graphical style row, so during sync
                // the style is already set when the palette entry that uses it is written.
                string srcPaletteImageData = sourceProject.GetSubstitutionPaletteImageData(srcClass.BaseClass.Name, srcClass.Name);
                if (!String.IsNullOrEmpty(srcPaletteImageData))
                {
                    tag = new ClassAttributeInfo(ClassAttributeInfo.ClassAttributeType.SubstitutionPaletteItem, srcPaletteImageData);
                    si.AddNewField(PlantToolsResources.SubstitutionPaletteImage, srcPaletteImageData, tag);
                }
            }
        }

        private void CreateNotModifiedFieldsForClassAttributes(IClassDefinition tgtClass, SyncItem si)
        {
            // The six attributes of a target-only class are listed as plain NotModified rows with
            // no tags, so SyncClassAttributes never receives them.
            si.AddNotModifiedField(PlantToolsResources.AnnotationStyleNameText, tgtClass.AnnotationStyleName);

            si.AddNotModifiedField(PlantToolsResources.TagFormatNameText, tgtClass.TagFormatName);

            si.AddNotModifiedField(PlantToolsResources.DisplayNameText, tgtClass.DisplayName);

            si.AddNotModifiedField(PlantToolsResources.SubstitutionText, tgtClass.Substitution.ToString());

            si.AddNotModifiedField(PlantToolsResources.SupportedStandardsText, tgtClass.SupportedStandards.ToString());

            si.AddNotModifiedField(PlantToolsResources.GraphicalStyleNameText, tgtClass.GraphicalStyleName);
        }

        private void CreateNotModifiedFieldsForTags(SyncPlantProject tgtSyncProject, IClassDefinition tgtClass, SyncItem si)
        {
            // Unlike CreateNewFieldsForTags there is no null check, so the collection returned for
            // the class must not be null; the annotation and symbol listings below share this
            // requirement.
            foreach (string tagName in tgtSyncProject.GetClassTagNames(tgtClass.Name))
            {
                si.AddNotModifiedField(PlantToolsResources.TagText, tagName);
            }
        }

        private void CreateNotModifiedFieldsForAnnotations(SyncPlantProject tgtSyncProject, IClassDefinition tgtClass, SyncItem si)
        {
            foreach (string annotationName in tgtSyncProject.GetClassAnnotationNames(tgtClass.Name))
            {
                si.AddNotModifiedField(PlantToolsResources.AnnotationText, annotationName);
            }
        }

        private void CreateNotModifiedFieldsForSymbols(SyncPlantProject tgtSyncProject, IClassDefinition tgtClass, SyncItem si)
        {
            foreach (string symbolName in tgtSyncProject.GetClassSymbolNames(tgtClass.Name))
            {
                si.AddNotModifiedField(PlantToolsResources.SymbolText, symbolName);
            }
        }

        private void CreateNotModifiedFieldsForProperties(IClassDefinition tgtClass, SyncItem si)
        {
            foreach (IClassPropertyDefinition propertyDefinition in tgtClass.Properties)
            {
                // Rows show each property's user display name and carry no PropertyInfo, so the
                // sync ignores them.
                si.AddNotModifiedField(PlantToolsResources.PropertyText, propertyDefinition.UserDisplayName);
            }
        }

        private void PresyncTags(SyncPlantProject srcSyncProject, SyncPlantProject tgtSyncProject, IClassDefinition srcClass, IClassDefinition tgtClass, SyncItem si, OptionsSyncInfo tagsSyncInfo)
        {
            // Compares the tag formats assigned to the class in both projects by name. Common tags
            // are NotModified rows that get attribute subfields only when overwriting is allowed.
            // Target-only tags are Deleted when removal is enabled, but a tag in use stays with a
            // warning unless class attributes are also being synchronised. Source-only tags become
            // New rows when missing items are added. Example: source {A, B}, target {B, C}, all
            // options on: B compared, C deleted or warned, A new.
            StringCollection tgtClassTagNames = tgtSyncProject.GetClassTagNames(tgtClass.Name);
            StringCollection srcClassTagNames = srcSyncProject.GetClassTagNames(srcClass.Name);
            Autodesk.ProcessPower.ProjectManager.Project srcProject = srcSyncProject.PnIdProjectPart;
            Autodesk.ProcessPower.ProjectManager.Project tgtProject = tgtSyncProject.PnIdProjectPart;
            //Traverse tag names with the same name in src and tgt
            foreach (string tgtTagName in tgtClassTagNames)
            {
                string tgtTagDisplayName = tgtSyncProject.GetTagLocalizedName(tgtTagName);
                // StringCollection.Contains compares names exactly, so tags differing only by case
                // count as different tags.
                if (srcClassTagNames.Contains(tgtTagName))
                {
                    ClassTagInfo tag = new ClassTagInfo(tgtTagName);
                    // The row shows the localized tag name, while the ClassTagInfo keeps the raw
                    // name needed to find the tag again in the style databases.
                    SyncItemField field = si.AddNotModifiedField(PlantToolsResources.TagText, tgtTagDisplayName, tag);
                    if (tagsSyncInfo.OverwriteExistingItems == true)
                    {
                        PresyncTagAttributes(tgtClass.Name, tgtTagName, field);
                    }
                }
                else   //tgt only
                {
                    ClassTagInfo tag = new ClassTagInfo(tgtTagName);

                    // A tag in use is kept only while class attributes are not synchronised; when
                    // they are, it is offered for deletion like an unused one.
                    if (tagsSyncInfo.RemoveItemsNotInSource == true)
                    {
                        if (tgtSyncProject.IsTagInUse(tgtTagName)
                          && !IsClassesAttributesSynched)
                        {
                            si.AddNotModifiedWarningField(PlantToolsResources.TagText, tgtTagDisplayName, tag, PlantToolsResources.TagInUse);
                        }
                        else
                        {
                            si.AddDeletedField(PlantToolsResources.TagText, tgtTagDisplayName, tag);  //for available tags user has a choice
                        }
                    }
                    else
                    {
                        si.AddNotModifiedField(PlantToolsResources.TagText, tgtTagDisplayName, tag);
                    }
                }
            }
            //add tags from src that do not exists in target
            if (tagsSyncInfo.AddMissingItems == true)
            {
                // Source-only tags are appended after all target tags, so new rows follow the
                // existing ones in the item.
                foreach (string srcTagName in srcClassTagNames)
                {
                    if (!tgtClassTagNames.Contains(srcTagName))
                    {
                        string srcTagDisplayName = srcSyncProject.GetTagLocalizedName(srcTagName);
                        ClassTagInfo tag = new ClassTagInfo(srcTagName);
                        si.AddNewField(PlantToolsResources.TagText, srcTagDisplayName, tag); //no need for prefix here because we explicitely selecetd what tags are to be added
                    }
                }

            }
        }

        private void PresyncAnnotations(SyncPlantProject srcSyncProject, SyncPlantProject tgtSyncProject, IClassDefinition srcClass, IClassDefinition tgtClass, SyncItem si, BlockOptionsSyncInfo annotationsSyncInfo)
        {
            // Same three-way comparison as PresyncTags, for annotation styles. Common styles carry
            // the user's overwrite flags in their StyleInfo and, when existing items may be
            // overwritten, get one subfield per differing style setting.
            StringCollection tgtAnnotationStyleNames = tgtSyncProject.GetClassAnnotationNames(tgtClass.Name);
            StringCollection srcAnnotationStyleNames = srcSyncProject.GetClassAnnotationNames(srcClass.Name);
            Autodesk.ProcessPower.ProjectManager.Project srcProject = srcSyncProject.PnIdProjectPart;
            Autodesk.ProcessPower.ProjectManager.Project tgtProject = tgtSyncProject.PnIdProjectPart;
            //Traverse annotations with the same name in src and tgt
            foreach (string tgtAnnotationName in tgtAnnotationStyleNames)
            {
                if (srcAnnotationStyleNames.Contains(tgtAnnotationName))
                {
                    // The StyleInfo records whether properties and block should be overwritten,
                    // and SyncStyle later receives exactly these flags.
                    StyleInfo tag = new StyleInfo(tgtAnnotationName, StyleType.Annotation, annotationsSyncInfo.OverwriteExistingItems, annotationsSyncInfo.OverwriteBlocks);
                    SyncItemField field = si.AddNotModifiedField(PlantToolsResources.AnnotationText, tgtAnnotationName, tag);
                    if (annotationsSyncInfo.OverwriteExistingItems == true)
                    {
                        PresyncStyles(tgtAnnotationName, StyleType.Annotation, srcSyncProject.SymbolStyleDb, tgtSyncProject.SymbolStyleDb, field);
                    }
                    if (annotationsSyncInfo.OverwriteBlocks == true)
                    {
                        // The Block row has empty old and new values and is always Modified; it
                        // only shows that the block definition will be replaced when SyncStyle
                        // runs with the block flag.
                        field.AddSubField(PlantToolsResources.BlockText, String.Empty, String.Empty, SyncStatus.Modified);
                    }
                }
                else   //tgt only
                {
                    // Target-only styles get both flags false; when such a row is Deleted,
                    // RemoveStyle needs only the name and type.
                    StyleInfo tag = new StyleInfo(tgtAnnotationName, StyleType.Annotation, false, false);
                    if (annotationsSyncInfo.RemoveItemsNotInSource == true)
                    {
                        if (tgtSyncProject.IsAnnotationInUse(tgtAnnotationName)
                           && !IsClassesAttributesSynched)
                        {
                            si.AddNotModifiedWarningField(PlantToolsResources.AnnotationText, tgtAnnotationName, tag, PlantToolsResources.AnnotationInUse);
                        }
                        else
                        {
                            si.AddDeletedField(PlantToolsResources.AnnotationText, tgtAnnotationName, tag);
                        }
                    }
                    else
                    {
                        si.AddNotModifiedField(PlantToolsResources.AnnotationText, tgtAnnotationName, tag);
                    }
                }
            }
            //add annotations from src that do not exists in target
            if (annotationsSyncInfo.AddMissingItems == true)
            {
                // Source-only annotations are proposed as New with both overwrite flags set, and
                // CopyStyle copies them whole during sync.
                foreach (string srcAnnotationName in srcAnnotationStyleNames)
                {
                    if (!tgtAnnotationStyleNames.Contains(srcAnnotationName))
                    {
                        StyleInfo tag = new StyleInfo(srcAnnotationName, StyleType.Annotation, true, true);
                        si.AddNewField(PlantToolsResources.AnnotationText, srcAnnotationName, tag);
                    }
                }
            }
        }

        private void PresyncSymbols(SyncPlantProject srcSyncProject, SyncPlantProject tgtSyncProject, IClassDefinition srcClass, IClassDefinition tgtClass, SyncItem si, BlockOptionsSyncInfo symbolsSyncInfo)
        {
            // Mirrors PresyncAnnotations for symbol and line styles. Usage is checked with
            // IsSymbolLineInUse, and the style comparison dispatches on the actual style kind of
            // each symbol.
            StringCollection tgtSymbolNames = tgtSyncProject.GetClassSymbolNames(tgtClass.Name);
            StringCollection srcSymbolNames = srcSyncProject.GetClassSymbolNames(srcClass.Name);
            Autodesk.ProcessPower.ProjectManager.Project srcProject = srcSyncProject.PnIdProjectPart;
            Autodesk.ProcessPower.ProjectManager.Project tgtProject = tgtSyncProject.PnIdProjectPart;
            //Traverse symbols with the same name in src and tgt
            foreach (string tgtSymbolName in tgtSymbolNames)
            {
                // A symbol present in both projects is always listed; its subfields appear only
                // for the settings that differ and for the optional block row.
                if (srcSymbolNames.Contains(tgtSymbolName))
                {
                    StyleInfo tag = new StyleInfo(tgtSymbolName, StyleType.Symbol, symbolsSyncInfo.OverwriteExistingItems, symbolsSyncInfo.OverwriteBlocks);
                    SyncItemField field = si.AddNotModifiedField(PlantToolsResources.SymbolText, tgtSymbolName, tag);
                    if (symbolsSyncInfo.OverwriteExistingItems == true)
                    {
                        PresyncStyles(tgtSymbolName, StyleType.Symbol, srcSyncProject.SymbolStyleDb, tgtSyncProject.SymbolStyleDb, field);
                    }
                    if (symbolsSyncInfo.OverwriteBlocks == true)
                    {
                        field.AddSubField(PlantToolsResources.BlockText, String.Empty, String.Empty, SyncStatus.Modified);
                    }
                }
                else   //tgt only
                {
                    StyleInfo tag = new StyleInfo(tgtSymbolName, StyleType.Symbol, false, false);
                    if (symbolsSyncInfo.RemoveItemsNotInSource == true)
                    {
                        if (tgtSyncProject.IsSymbolLineInUse(tgtSymbolName)
                          && !IsClassesAttributesSynched)
                        {
                            si.AddNotModifiedWarningField(PlantToolsResources.SymbolText, tgtSymbolName, tag, PlantToolsResources.SymbolInUse);
                        }
                        else
                        {
                            si.AddDeletedField(PlantToolsResources.SymbolText, tgtSymbolName, tag);
                        }
                    }
                    else
                    {
                        si.AddNotModifiedField(PlantToolsResources.SymbolText, tgtSymbolName, tag);
                    }
                }
            }
            //add symbols from src that do not exists in target
            if (symbolsSyncInfo.AddMissingItems == true)
            {
                foreach (string srcSymbolName in srcSymbolNames)
                {
                    if (!tgtSymbolNames.Contains(srcSymbolName))
                    {
                        StyleInfo tag = new StyleInfo(srcSymbolName, StyleType.Symbol, true, true);
                        si.AddNewField(PlantToolsResources.SymbolText, srcSymbolName, tag);
                    }
                }
            }
        }
        private void PresyncClassAttributes(IClassDefinition srcClass, IClassDefinition tgtClass, SyncItem si)
        {
            // Each call adds exactly one row to the item, except the palette call, which adds none
            // when nothing differs. The order matters: the graphical style runs before the
            // substitution palette image, which reads the value just recorded for this class in
            // _classesSymbolsMap.
            PresyncAnnotationStyleClassAttribute(srcClass, tgtClass, si);
            PresyncGraphicalStyleClassAttribute(srcClass, tgtClass, si);
            PresyncTagFormatClassAttribute(srcClass, tgtClass, si);
            PresyncDisplayNameClassAttribute(srcClass, tgtClass, si);
            PresyncSubstitutionClassAttribute(srcClass, tgtClass, si);
            PresyncSupportedStandardsClassAttribute(srcClass, tgtClass, si);
            PresyncFlowDirectionClassAttribute(srcClass, tgtClass, si);
            PresyncSubstitutionPaletteImage(srcClass, tgtClass, si);
        }

        private void PresyncDisplayNameClassAttribute(IClassDefinition srcClass, IClassDefinition tgtClass, SyncItem si)
        {
            SyncPlantProject targetProject = _prjSyncer.TargetProject;
            // Compares localized names from each project's string tables rather than the raw
            // DisplayName. A difference is tagged so the sync writes the source name. Equals is
            // called on the source name, so that name must not be null.
            string srcDisplayName = _prjSyncer.SourceProject.GetClassLocalizedName(srcClass);
            string tgtDisplayName = targetProject.GetClassLocalizedName(tgtClass);

            if (!srcDisplayName.Equals(tgtDisplayName))
            {
                ClassAttributeInfo tag = new ClassAttributeInfo(ClassAttributeInfo.ClassAttributeType.DisplayName, srcDisplayName);
                si.AddModifiedField(PlantToolsResources.DisplayNameText, tgtDisplayName, srcDisplayName, tag);
            }
            else
            {
                si.AddNotModifiedField(PlantToolsResources.DisplayNameText, tgtDisplayName);
            }
        }

        private void PresyncFlowDirectionClassAttribute(IClassDefinition srcClass, IClassDefinition tgtClass, SyncItem si)
        {
            // Applies the four-way inheritance rule shared by the attribute comparisons below. If
            // both sides inherit, a difference is shown untagged, since the value follows the base
            // class. If the source inherits and the target is explicit, a Deleted row tagged with
            // null removes the target's own value so it inherits again. If the source is explicit
            // and the target inherits, a Modified row writes the source value. If both are
            // explicit, a tagged row appears only when they differ.
            bool srcValue = srcClass.HasFlowDirection;
            bool tgtValue = tgtClass.HasFlowDirection;
            bool isSrcInherited = srcClass.IsFlowDirectionInherited;
            bool isTgtInherited = tgtClass.IsFlowDirectionInherited;
            if (isSrcInherited && isTgtInherited)
            {
                if (srcValue != tgtValue)
                {
                    si.AddField(PlantToolsResources.HasFlowDirection, tgtValue.ToString(), srcValue.ToString(), SyncStatus.Modified);
                }
                else
                {
                    si.AddNotModifiedField(PlantToolsResources.HasFlowDirection, tgtValue.ToString());
                }

            }
            else if (isSrcInherited && !isTgtInherited)
            {
                ClassAttributeInfo tag = new ClassAttributeInfo(ClassAttributeInfo.ClassAttributeType.HasFlowDirection, null);
                SyncItemField item = si.AddField(PlantToolsResources.HasFlowDirection, tgtValue.ToString(), srcValue.ToString(), SyncStatus.Deleted, tag);
                item.Remark = PlantToolsResources.AttributeDeleteRemark;
            }
            else if (!isSrcInherited && isTgtInherited)
            {
                ClassAttributeInfo tag = new ClassAttributeInfo(ClassAttributeInfo.ClassAttributeType.HasFlowDirection, srcValue);
                SyncItemField item = si.AddModifiedField(PlantToolsResources.HasFlowDirection, tgtValue.ToString(), srcValue.ToString(), tag);
                // The overwrite remark appears only when the values already match: the row then
                // changes no visible value, but the target gains an explicit attribute instead of
                // inheriting it.
                string remark = (srcValue == tgtValue) ? PlantToolsResources.AttributeOverwriteRemark : string.Empty;
                item.Remark = remark;
            }
            else
            {
                if (srcValue != tgtValue)
                {
                    ClassAttributeInfo tag = new ClassAttributeInfo(ClassAttributeInfo.ClassAttributeType.HasFlowDirection, srcValue);
                    si.AddModifiedField(PlantToolsResources.HasFlowDirection, tgtValue.ToString(), srcValue.ToString(), tag);
                }
                else
                {
                    si.AddNotModifiedField(PlantToolsResources.HasFlowDirection, tgtValue.ToString());
                }
            }
        }

        private void PresyncSupportedStandardsClassAttribute(IClassDefinition srcClass, IClassDefinition tgtClass, SyncItem si)
        {
            // Same four-way rule as the flow direction; the value is a uint, which
            // SyncClassAttributes casts back from NewValue when it writes it.
            uint srcValue = srcClass.SupportedStandards;
            uint tgtValue = tgtClass.SupportedStandards;
            bool isSrcInherited = srcClass.IsSupportedStandardsInherited;
            bool isTgtInherited = tgtClass.IsSupportedStandardsInherited;
            if (isSrcInherited && isTgtInherited)
            {
                if (srcValue != tgtValue)
                {
                    si.AddField(PlantToolsResources.SupportedStandardsText, tgtValue.ToString(), srcValue.ToString(), SyncStatus.Modified);
                }
                else
                {
                    si.AddNotModifiedField(PlantToolsResources.SupportedStandardsText, tgtValue.ToString());
                }

            }
            else if (isSrcInherited && !isTgtInherited)
            {
                ClassAttributeInfo tag = new ClassAttributeInfo(ClassAttributeInfo.ClassAttributeType.SupportedStandards, null);
                SyncItemField item = si.AddField(PlantToolsResources.SupportedStandardsText, tgtValue.ToString(), srcValue.ToString(), SyncStatus.Deleted, tag);
                item.Remark = PlantToolsResources.AttributeDeleteRemark;
            }
            else if (!isSrcInherited && isTgtInherited)
            {
                ClassAttributeInfo tag = new ClassAttributeInfo(ClassAttributeInfo.ClassAttributeType.SupportedStandards, srcValue);
                SyncItemField item = si.AddModifiedField(PlantToolsResources.SupportedStandardsText, tgtValue.ToString(), srcValue.ToString(), tag);
                string remark = (srcValue == tgtValue) ? PlantToolsResources.AttributeOverwriteRemark : string.Empty;
                item.Remark = remark;
            }
            else
            {
                if (srcValue != tgtValue)
                {
                    ClassAttributeInfo tag = new ClassAttributeInfo(ClassAttributeInfo.ClassAttributeType.SupportedStandards, srcValue);
                    si.AddModifiedField(PlantToolsResources.SupportedStandardsText, tgtValue.ToString(), srcValue.ToString(), tag);
                }
                else
                {
                    si.AddNotModifiedField(PlantToolsResources.SupportedStandardsText, tgtValue.ToString());
                }
            }
        }

        private void PresyncSubstitutionClassAttribute(IClassDefinition srcClass, IClassDefinition tgtClass, SyncItem si)
        {
            // Same four-way rule for the substitution flag, stored as a bool in the tag.
            bool srcValue = srcClass.Substitution;
            bool tgtValue = tgtClass.Substitution;
            bool isSrcInherited = srcClass.IsSubstitutionInherited;
            bool isTgtInherited = tgtClass.IsSubstitutionInherited;
            if (isSrcInherited && isTgtInherited)
            {
                if (srcValue != tgtValue)
                {
                    si.AddField(PlantToolsResources.SubstitutionText, tgtValue.ToString(), srcValue.ToString(), SyncStatus.Modified);
                }
                else
                {
                    si.AddNotModifiedField(PlantToolsResources.SubstitutionText, tgtValue.ToString());
                }

            }
            else if (isSrcInherited && !isTgtInherited)
            {
                ClassAttributeInfo tag = new ClassAttributeInfo(ClassAttributeInfo.ClassAttributeType.Substitution, null);
                SyncItemField item = si.AddField(PlantToolsResources.SubstitutionText, tgtValue.ToString(), srcValue.ToString(), SyncStatus.Deleted, tag);
                item.Remark = PlantToolsResources.AttributeDeleteRemark;
            }
            else if (!isSrcInherited && isTgtInherited)
            {
                ClassAttributeInfo tag = new ClassAttributeInfo(ClassAttributeInfo.ClassAttributeType.Substitution, srcValue);
                SyncItemField item = si.AddModifiedField(PlantToolsResources.SubstitutionText, tgtValue.ToString(), srcValue.ToString(), tag);
                string remark = (srcValue == tgtValue) ? PlantToolsResources.AttributeOverwriteRemark : string.Empty;
                item.Remark = remark;
            }
            else
            {
                if (srcValue != tgtValue)
                {
                    ClassAttributeInfo tag = new ClassAttributeInfo(ClassAttributeInfo.ClassAttributeType.Substitution, srcValue);
                    si.AddModifiedField(PlantToolsResources.SubstitutionText, tgtValue.ToString(), srcValue.ToString(), tag);
                }
                else
                {
                    si.AddNotModifiedField(PlantToolsResources.SubstitutionText, tgtValue.ToString());
                }
            }
        }

        private void PresyncTagFormatClassAttribute(IClassDefinition srcClass, IClassDefinition tgtClass, SyncItem si)
        {
            // Follows the four-way rule with two additions. An inherited source value is replaced
            // by the value already recorded for the target's base class, so inheritance is judged
            // against what the base will hold after sync. An explicit source value that differs is
            // proposed only when it is empty, when missing tags are added in the same run, or when
            // the target already offers that tag for the class. Otherwise a warning is shown and
            // the target value kept.
            SyncPlantProject targetSyncProject = _prjSyncer.TargetProject;
            SyncPlantProject sourceSyncProject = _prjSyncer.SourceProject;
            string srcTagFormat = srcClass.TagFormatName;
            string tgtTagFormat = tgtClass.TagFormatName;
            bool isSrcInherited = srcClass.IsTagFormatNameInherited;
            bool isTgtInherited = tgtClass.IsTagFormatNameInherited;
            string newSrcTag = srcTagFormat;
            // Example: base recorded with "T1", both sides inherit, target currently "T2": the row
            // shows the change to T1 and T1 is recorded for this class.
            if (tgtClass.BaseClass != null && _classesTagsMap.ContainsKey(tgtClass.BaseClass.Name))
            {
                newSrcTag = _classesTagsMap[tgtClass.BaseClass.Name];
            }
            // Rows show localized tag names, looked up in the source project for the source values
            // and in the target project for the target value.
            string newSrcTagDispName = sourceSyncProject.GetTagLocalizedName(newSrcTag);
            string srcTagDispName = sourceSyncProject.GetTagLocalizedName(srcTagFormat);
            string tgtTagDispName = targetSyncProject.GetTagLocalizedName(tgtTagFormat);
            string newTgtTag = null;
            if (isSrcInherited && isTgtInherited)
            {
                if (newSrcTag != tgtTagFormat)
                {
                    si.AddModifiedField(PlantToolsResources.TagFormatNameText, tgtTagDispName, newSrcTagDispName);
                    newTgtTag = newSrcTag;
                }
                else
                {
                    si.AddNotModifiedField(PlantToolsResources.TagFormatNameText, tgtTagDispName);
                    newTgtTag = tgtTagFormat;
                }
            }
            else if (isSrcInherited && !isTgtInherited)
            {
                ClassAttributeInfo tag = new ClassAttributeInfo(ClassAttributeInfo.ClassAttributeType.TagFormatName, null);
                SyncItemField item = si.AddField(PlantToolsResources.TagFormatNameText, tgtTagDispName, newSrcTagDispName, SyncStatus.Deleted, tag);
                item.Remark = PlantToolsResources.AttributeDeleteRemark;
                newTgtTag = newSrcTag;
            }
            else if (!isSrcInherited && isTgtInherited)
            {
                if (srcTagFormat != tgtTagFormat)
                {
                    // Checks whether the tag may be used: an empty source value needs no tag, and
                    // when missing tags are added the source tag will exist in the target by the
                    // time this value is written.
                    if (string.IsNullOrEmpty(srcTagFormat) || AreMissingTagsAdded || targetSyncProject.IsTagAvailableForClass(tgtClass, srcTagFormat))
                    {
                        ClassAttributeInfo tag = new ClassAttributeInfo(ClassAttributeInfo.ClassAttributeType.TagFormatName, srcTagFormat);
                        si.AddModifiedField(PlantToolsResources.TagFormatNameText, tgtTagDispName, srcTagDispName, tag);
                        newTgtTag = srcTagFormat;
                    }
                    else
                    {
                        // The target keeps its tag format, and the warning names the source tag
                        // that the target does not offer for this class.
                        SyncItemField item = si.AddNotModifiedField(PlantToolsResources.TagFormatNameText, tgtTagFormat);
                        item.Warning = String.Format(PlantToolsResources.TagNotAvailableInTarget, srcTagDispName);
                        newTgtTag = tgtTagFormat;
                    }
                }
                else
                {
                    ClassAttributeInfo tag = new ClassAttributeInfo(ClassAttributeInfo.ClassAttributeType.TagFormatName, srcTagFormat);
                    SyncItemField sField = si.AddModifiedField(PlantToolsResources.TagFormatNameText, tgtTagDispName, srcTagDispName, tag);
                    sField.Remark = PlantToolsResources.AttributeOverwriteRemark;
                    newTgtTag = srcTagFormat;
                }
            }
            else
            {
                if (srcTagFormat != tgtTagFormat)
                {
                    if (string.IsNullOrEmpty(srcTagFormat) || AreMissingTagsAdded || targetSyncProject.IsTagAvailableForClass(tgtClass, srcTagFormat))
                    {
                        ClassAttributeInfo tag = new ClassAttributeInfo(ClassAttributeInfo.ClassAttributeType.TagFormatName, srcTagFormat);
                        si.AddModifiedField(PlantToolsResources.TagFormatNameText, tgtTagDispName, srcTagDispName, tag);
                        newTgtTag = srcTagFormat;
                    }
                    else
                    {
                        SyncItemField item = si.AddNotModifiedField(PlantToolsResources.TagFormatNameText, tgtTagDispName);
                        item.Warning = String.Format(PlantToolsResources.TagNotAvailableInTarget, srcTagFormat);
                        newTgtTag = tgtTagFormat;
                    }
                }
                else
                {
                    si.AddNotModifiedField(PlantToolsResources.TagFormatNameText, tgtTagFormat);
                    newTgtTag = tgtTagFormat;
                }
            }
            // Recorded even when the row is untagged or only warns, so a derived class sees the
            // value this class will actually have after the sync.
            _classesTagsMap.Add(tgtClass.Name, newTgtTag);
        }

        private void PresyncGraphicalStyleClassAttribute(IClassDefinition srcClass, IClassDefinition tgtClass, SyncItem si)
        {
            SyncPlantProject targetSyncProject = _prjSyncer.TargetProject;
            SyncPlantProject sourceSyncProject = _prjSyncer.SourceProject;
            // Same scheme as the tag format, keyed into _classesSymbolsMap. Availability is
            // checked with IsGraphicalStyleAvailableForClass and the symbols' add-missing option.
            string srcWrkPrp = srcClass.GraphicalStyleName;
            // Only for the class named EngineeringItems, a style not listed among that class's
            // symbols is treated as empty, on each side separately.
            if (srcClass.Name == "EngineeringItems")
            {
                if (!string.IsNullOrEmpty(srcWrkPrp) && !sourceSyncProject.GetClassSymbolNames(srcClass.Name).Contains(srcWrkPrp))
                    srcWrkPrp = string.Empty;
            }

            string tgtWrkPrp = tgtClass.GraphicalStyleName;
            if (tgtClass.Name == "EngineeringItems")
            {
                if (!string.IsNullOrEmpty(tgtWrkPrp) && !targetSyncProject.GetClassSymbolNames(tgtClass.Name).Contains(tgtWrkPrp))
                    tgtWrkPrp = string.Empty;
            }
            bool isSrcInherited = srcClass.IsGraphicalStyleInherited;
            // An inherited value on either side is replaced by the recorded base value, so when
            // both sides inherit and the base is recorded, the two values match and the row is
            // NotModified.
            if (isSrcInherited && tgtClass.BaseClass != null && _classesSymbolsMap.ContainsKey(srcClass.BaseClass.Name))
            {
                srcWrkPrp = _classesSymbolsMap[tgtClass.BaseClass.Name];
            }
            bool isTgtInherited = tgtClass.IsGraphicalStyleInherited;
            if (isTgtInherited && tgtClass.BaseClass != null && _classesSymbolsMap.ContainsKey(tgtClass.BaseClass.Name))
            {
                tgtWrkPrp = _classesSymbolsMap[tgtClass.BaseClass.Name];
            }
            string newSrcWrkPrp = srcWrkPrp;
            // This resolved base value is what an inherited source style stands for when the
            // target declares its own value and the row proposes removing it.
            if (tgtClass.BaseClass != null && _classesSymbolsMap.ContainsKey(tgtClass.BaseClass.Name))
            {
                newSrcWrkPrp = _classesSymbolsMap[tgtClass.BaseClass.Name];
            }

            string newTgtWrkPrp = null;
            if (isSrcInherited && isTgtInherited)
            {
                if (newSrcWrkPrp != tgtWrkPrp)
                {
                    si.AddModifiedField(PlantToolsResources.GraphicalStyleNameText, tgtWrkPrp, newSrcWrkPrp);
                    newTgtWrkPrp = newSrcWrkPrp;
                }
                else
                {
                    si.AddNotModifiedField(PlantToolsResources.GraphicalStyleNameText, tgtWrkPrp);
                    newTgtWrkPrp = tgtWrkPrp;
                }
            }
            else if (isSrcInherited && !isTgtInherited)
            {
                ClassAttributeInfo tag = new ClassAttributeInfo(ClassAttributeInfo.ClassAttributeType.GraphicalStyleName, null);
                SyncItemField item = si.AddField(PlantToolsResources.GraphicalStyleNameText, tgtWrkPrp, newSrcWrkPrp, SyncStatus.Deleted, tag);
                item.Remark = PlantToolsResources.AttributeDeleteRemark;
                newTgtWrkPrp = newSrcWrkPrp;
            }
            else if (!isSrcInherited && isTgtInherited)
            {
                if (srcWrkPrp != tgtWrkPrp)
                {
                    // An explicit source style is proposed only if it is empty, if missing symbols
                    // are added in the same run, or if the target already offers it for this
                    // class.
                    if (string.IsNullOrEmpty(srcWrkPrp) || AreMissingSymbolsAdded || targetSyncProject.IsGraphicalStyleAvailableForClass(tgtClass, srcWrkPrp))
                    {
                        ClassAttributeInfo tag = new ClassAttributeInfo(ClassAttributeInfo.ClassAttributeType.GraphicalStyleName, srcWrkPrp);
                        si.AddModifiedField(PlantToolsResources.GraphicalStyleNameText, tgtWrkPrp, srcWrkPrp, tag);
                        newTgtWrkPrp = srcWrkPrp;
                    }
                    else
                    {
                        SyncItemField item = si.AddNotModifiedField(PlantToolsResources.GraphicalStyleNameText, tgtWrkPrp);
                        item.Warning = String.Format(PlantToolsResources.SymbolNotAvailableInTarget, srcWrkPrp);
                        newTgtWrkPrp = tgtWrkPrp;
                    }
                }
                else
                {
                    ClassAttributeInfo tag = new ClassAttributeInfo(ClassAttributeInfo.ClassAttributeType.GraphicalStyleName, srcWrkPrp);
                    SyncItemField sField = si.AddModifiedField(PlantToolsResources.GraphicalStyleNameText, tgtWrkPrp, srcWrkPrp, tag);
                    sField.Remark = PlantToolsResources.AttributeOverwriteRemark;
                    newTgtWrkPrp = srcWrkPrp;
                }
            }
            else
            {
                if (srcWrkPrp != tgtWrkPrp)
                {
                    if (string.IsNullOrEmpty(srcWrkPrp) || AreMissingSymbolsAdded || targetSyncProject.IsGraphicalStyleAvailableForClass(tgtClass, srcWrkPrp))
                    {
                        ClassAttributeInfo tag = new ClassAttributeInfo(ClassAttributeInfo.ClassAttributeType.GraphicalStyleName, srcWrkPrp);
                        si.AddModifiedField(PlantToolsResources.GraphicalStyleNameText, tgtWrkPrp, srcWrkPrp, tag);
                        newTgtWrkPrp = srcWrkPrp;
                    }
                    else
                    {
                        SyncItemField item = si.AddNotModifiedField(PlantToolsResources.GraphicalStyleNameText, tgtWrkPrp);
                        item.Warning = String.Format(PlantToolsResources.SymbolNotAvailableInTarget, srcWrkPrp);
                        newTgtWrkPrp = tgtWrkPrp;
                    }
                }
                else
                {
                    si.AddNotModifiedField(PlantToolsResources.GraphicalStyleNameText, tgtWrkPrp);
                    newTgtWrkPrp = tgtWrkPrp;
                }
            }
            // The graphical style that the class will have is recorded here;
            // PresyncSubstitutionPaletteImage reads it right after for the same class.
            _classesSymbolsMap.Add(tgtClass.Name, newTgtWrkPrp);
        }

        private void PresyncSubstitutionPaletteImage(IClassDefinition srcClass, IClassDefinition tgtClass, SyncItem si)
        {
            SyncPlantProject sourceSyncProject = _prjSyncer.SourceProject;
            SyncPlantProject targetSyncProject = _prjSyncer.TargetProject;
            string symbolStyleOfClass = null;
            // Reads the value that PresyncGraphicalStyleClassAttribute has just recorded; without
            // that earlier call there is no entry and no palette row is produced.
            if (_classesSymbolsMap.ContainsKey(tgtClass.Name))
            {
                symbolStyleOfClass = _classesSymbolsMap[tgtClass.Name];
            }

            // The palette entry is compared only for a class with a base and a non-empty recorded
            // graphical style, looked up by base and class name in both projects. Missing in the
            // target gives New, different data gives Modified, and equal data or no source data
            // adds no row.
            if (srcClass.BaseClass != null && !String.IsNullOrEmpty(symbolStyleOfClass))
            {
                string srcPaletteImageData = sourceSyncProject.GetSubstitutionPaletteImageData(srcClass.BaseClass.Name, srcClass.Name);
                string tgtPaletteImageData = targetSyncProject.GetSubstitutionPaletteImageData(srcClass.BaseClass.Name, srcClass.Name);
                if (srcPaletteImageData != null)
                {
                    ClassAttributeInfo tag = new ClassAttributeInfo(ClassAttributeInfo.ClassAttributeType.SubstitutionPaletteItem, srcPaletteImageData);
                    if (tgtPaletteImageData == null)
                    {
                        si.AddNewField(PlantToolsResources.SubstitutionPaletteImage, srcPaletteImageData, tag);
                    }
                    else if (srcPaletteImageData != tgtPaletteImageData)
                    {
                        si.AddModifiedField(PlantToolsResources.SubstitutionPaletteImage, tgtPaletteImageData, srcPaletteImageData, tag);
                    }
                }
            }
        }

        private void PresyncAnnotationStyleClassAttribute(IClassDefinition srcClass, IClassDefinition tgtClass, SyncItem si)
        {
            // Same scheme as the tag format, with the annotation map,
            // IsAnnotationAvailableForClass and the annotations' add-missing option deciding
            // whether an explicit source value may be proposed.
            SyncPlantProject targetSyncProject = _prjSyncer.TargetProject;
            string srcAnnStyle = srcClass.AnnotationStyleName;
            string tgtAnnStyle = tgtClass.AnnotationStyleName;
            bool isSrcInherited = srcClass.IsAnnotationStyleInherited;
            bool isTgtInherited = tgtClass.IsAnnotationStyleInherited;
            string newSrcAnnStyle = srcAnnStyle;
            if (tgtClass.BaseClass != null && _classesAnnotationsMap.ContainsKey(tgtClass.BaseClass.Name))
            {
                newSrcAnnStyle = _classesAnnotationsMap[tgtClass.BaseClass.Name];
            }

            string newTgtAnnStyle = null;
            if (isSrcInherited && isTgtInherited)
            {
                if (newSrcAnnStyle != tgtAnnStyle)
                {
                    si.AddModifiedField(PlantToolsResources.AnnotationStyleNameText, tgtAnnStyle, newSrcAnnStyle);
                    newTgtAnnStyle = newSrcAnnStyle;
                }
                else
                {
                    si.AddNotModifiedField(PlantToolsResources.AnnotationStyleNameText, tgtAnnStyle);
                    newTgtAnnStyle = tgtAnnStyle;
                }

            }
            else if (isSrcInherited && !isTgtInherited)
            {
                ClassAttributeInfo tag = new ClassAttributeInfo(ClassAttributeInfo.ClassAttributeType.AnnotationStyleName, null);
                SyncItemField item = si.AddField(PlantToolsResources.AnnotationStyleNameText, tgtAnnStyle, newSrcAnnStyle, SyncStatus.Deleted, tag);
                item.Remark = PlantToolsResources.AttributeDeleteRemark;
                newTgtAnnStyle = newSrcAnnStyle;
            }
            else if (!isSrcInherited && isTgtInherited)
            {
                if (srcAnnStyle != tgtAnnStyle)
                {
                    // An empty source style, a style being added in the same run, or one already
                    // available for the class can be proposed; any other value leaves the target
                    // unchanged with a warning.
                    if (string.IsNullOrEmpty(srcAnnStyle) || AreMissingAnnotationsAdded || targetSyncProject.IsAnnotationAvailableForClass(tgtClass, srcAnnStyle))
                    {
                        ClassAttributeInfo tag = new ClassAttributeInfo(ClassAttributeInfo.ClassAttributeType.AnnotationStyleName, srcAnnStyle);
                        si.AddModifiedField(PlantToolsResources.AnnotationStyleNameText, tgtAnnStyle, srcAnnStyle, tag);
                        newTgtAnnStyle = srcAnnStyle;
                    }
                    else
                    {
                        SyncItemField item = si.AddNotModifiedField(PlantToolsResources.AnnotationStyleNameText, tgtAnnStyle);
                        item.Warning = String.Format(PlantToolsResources.AnnotationNotAvailableInTarget, srcAnnStyle);
                        newTgtAnnStyle = tgtAnnStyle;
                    }
                }
                else
                {
                    ClassAttributeInfo tag = new ClassAttributeInfo(ClassAttributeInfo.ClassAttributeType.AnnotationStyleName, srcAnnStyle);
                    SyncItemField sField = si.AddModifiedField(PlantToolsResources.AnnotationStyleNameText, tgtAnnStyle, srcAnnStyle, tag);
                    sField.Remark = PlantToolsResources.AttributeOverwriteRemark;
                    newTgtAnnStyle = srcAnnStyle;
                }
            }
            else
            {
                if (srcAnnStyle != tgtAnnStyle)
                {
                    if (string.IsNullOrEmpty(srcAnnStyle) || AreMissingAnnotationsAdded || targetSyncProject.IsAnnotationAvailableForClass(tgtClass, srcAnnStyle))
                    {
                        ClassAttributeInfo tag = new ClassAttributeInfo(ClassAttributeInfo.ClassAttributeType.AnnotationStyleName, srcAnnStyle);
                        si.AddModifiedField(PlantToolsResources.AnnotationStyleNameText, tgtAnnStyle, srcAnnStyle, tag);
                        newTgtAnnStyle = srcAnnStyle;
                    }
                    else
                    {
                        SyncItemField item = si.AddNotModifiedField(PlantToolsResources.AnnotationStyleNameText, tgtAnnStyle);
                        item.Warning = String.Format(PlantToolsResources.AnnotationNotAvailableInTarget, srcAnnStyle);
                        newTgtAnnStyle = tgtAnnStyle;
                    }
                }
                else
                {
                    si.AddNotModifiedField(PlantToolsResources.AnnotationStyleNameText, tgtAnnStyle);
                    newTgtAnnStyle = tgtAnnStyle;
                }
            }
            // Recorded for derived classes whether or not this row changes anything.
            _classesAnnotationsMap.Add(tgtClass.Name, newTgtAnnStyle);
        }

        private void PresyncProperties(Autodesk.ProcessPower.ProjectManager.Project srcProject, Autodesk.ProcessPower.ProjectManager.Project tgtProject, IClassDefinition srcClass, IClassDefinition tgtClass, SyncItem si, OptionsSyncInfo propsSyncInfo)
        {
            // Walks the target's properties first, then, when missing items are added, the
            // source's. A target property is paired with the same-named source property unless the
            // source only inherits it while the target declares it; for example, Size declared on
            // the target class but inherited in the source counts as target-only. Target-only
            // properties become Deleted or stay NotModified according to RemoveItemsNotInSource.
            var targetSyncProject = _prjSyncer.TargetProject;
            SyncPlantProject sourceSyncProject = _prjSyncer.SourceProject;
            foreach (IClassPropertyDefinition tgtPropDef in tgtClass.Properties)
            {
                PropertyInfo tag = null;
                string displayName = targetSyncProject.GetPropertyLocalizedName(tgtPropDef);
                SyncItemField field;
                string prefix = PlantToolsResources.PropertyText;
                if (tgtPropDef.IsInherited)
                {
                    prefix = "*" + prefix;
                }
                bool hasCorrespondingProperty = false;
                IClassPropertyDefinition srcPropDef = null;
                // HasProperty is called with false here and in the source-only loop below, so both
                // loops decide correspondence in the same way.
                if (srcClass.HasProperty(tgtPropDef.Name, false))
                {
                    srcPropDef = srcClass.GetProperty(tgtPropDef.Name);
                    // A source property is paired unless it is inherited while the target one is
                    // declared on this class.
                    if (!srcPropDef.IsInherited || tgtPropDef.IsInherited)
                    {
                        hasCorrespondingProperty = true;
                    }
                }
                if (hasCorrespondingProperty)
                {
                    tag = new PropertyInfo(srcPropDef, tgtPropDef);
                    if (propsSyncInfo.OverwriteExistingItems == true)
                    {
                        // Same type: the property is kept and its attributes compared. Different
                        // type: the property cannot be updated in place, so a Deleted target row
                        // and a New source row are added, both without a checkbox. The third sync
                        // pass removes it and the fourth adds it again.
                        if (string.Equals(srcPropDef.PropertyType, tgtPropDef.PropertyType))
                        {
                            field = si.AddNotModifiedField(prefix, tgtPropDef.Name, tag);
                            PresyncPropertyAttributes(srcProject, tgtProject, srcPropDef, tgtPropDef, field);
                        }
                        else
                        {
                            // An inherited target property keeps the paired tag; both tags hold
                            // the target definition that the delete pass removes.
                            if (!tgtPropDef.IsInherited)
                            {
                                tag = new PropertyInfo(null, tgtPropDef);
                            }
                            field = si.AddDeletedField(prefix, tgtPropDef.Name, tag);
                            field.Warning = PlantToolsResources.DifferentPropertyType2;
                            field.HasCheckBox = false;
                            string newSrcDisplayName = sourceSyncProject.GetPropertyLocalizedName(srcPropDef);
                            PropertyInfo tag1 = new PropertyInfo(srcPropDef, null);
                            field = si.AddNewField(prefix, srcPropDef.Name, tag1);
                            field.Warning = PlantToolsResources.DifferentPropertyType2;
                            field.HasCheckBox = false;
                            CheckNewPropertyAttributes(srcPropDef, newSrcDisplayName, field);
                        }
                    }
                    else
                    {
                        field = si.AddNotModifiedField(prefix, tgtPropDef.Name, tag);
                    }
                }
                else if (propsSyncInfo.RemoveItemsNotInSource == true)
                {
                    //the target-only property is deleted
                    if (!tgtPropDef.IsInherited)
                    {
                        tag = new PropertyInfo(null, tgtPropDef);
                    }
                    // For an inherited target property the tag stays null, so the delete pass has
                    // nothing to remove; only a property declared on this class is removed.
                    field = si.AddDeletedField(prefix, tgtPropDef.Name, tag);
                }
                else
                {
                    // Kept rows still get a target-only PropertyInfo, which the sync ignores
                    // because their status is NotModified.
                    tag = new PropertyInfo(null, tgtPropDef);
                    field = si.AddNotModifiedField(prefix, tgtPropDef.Name, tag);
                }
                if (tgtPropDef.IsInherited)
                {
                    //if field is inherited from a base class, don't ask for
                    //confirmation of new property
                    field.HasCheckBox = false;
                }
            }

            //add source-only properties
            if (propsSyncInfo.AddMissingItems == true)
            {
                // A source property is added only when the target has no property of that name at
                // all; a target property that was left unpaired above blocks it.
                foreach (IClassPropertyDefinition srcPropDef in srcClass.Properties)
                {
                    string prefix = PlantToolsResources.PropertyText;
                    if (srcPropDef.IsInherited)
                    {
                        prefix = "*" + prefix;
                    }

                    if (!tgtClass.HasProperty(srcPropDef.Name, false))
                    {
                        string srcDisplayName = sourceSyncProject.GetPropertyLocalizedName(srcPropDef);
                        PropertyInfo tag = new PropertyInfo(srcPropDef, null);
                        SyncItemField field = si.AddNewField(prefix, srcPropDef.Name, tag);
                        if (srcPropDef.IsInherited)
                        {
                            //if field is inherited from a base class, don't ask for
                            //confirmation of new property
                            field.HasCheckBox = false;
                        }
                        CheckNewPropertyAttributes(srcPropDef, srcDisplayName, field);//special case because no traversal occurs for an item with sync status 'new'
                    }
                }
            }
        }

        private void CheckNewPropertyAttributes(IClassPropertyDefinition srcPropDef, String srcDisplayName, SyncItemField field)
        {
            // Adds a New subfield for each attribute the source property sets itself and leaves
            // inherited ones out, so the new property keeps inheriting them. Selection-list
            // properties also resolve and record their list and its default value in the property
            // maps. An acquisition rule on the source property becomes a New subfield too.
            if (!srcPropDef.IsDisplayNameAttributeInherited)
            {
                PropertyAttributeInfo tag = new PropertyAttributeInfo(PropertyAttributeInfo.PropertyAttributeType.DisplayName, srcDisplayName);
                field.AddSubField(PlantToolsResources.DisplayNameText, null, srcDisplayName, SyncStatus.New, tag);
            }
            string v = srcPropDef.ReadOnly.ToString();
            if (!srcPropDef.IsReadOnlyInherited)
            {
                PropertyAttributeInfo tag = new PropertyAttributeInfo(PropertyAttributeInfo.PropertyAttributeType.ReadOnly, srcPropDef.ReadOnly);
                field.AddSubField(PlantToolsResources.ReadOnlyText, null, v, SyncStatus.New, tag);
            }

            bool bHidden = srcPropDef.Hidden;
            // The visible row shows the inverse of Hidden, so a hidden property shows False, while
            // the tag keeps the Hidden value itself.
            string hiddenText = (!bHidden).ToString();
            if (!srcPropDef.IsHiddenAttributeInherited)
            {
                PropertyAttributeInfo tag = new PropertyAttributeInfo(PropertyAttributeInfo.PropertyAttributeType.Hidden, bHidden);
                field.AddSubField(PlantToolsResources.VisibleText, null, hiddenText, SyncStatus.New, tag);
            }
            string description = srcPropDef.Description;
            if (!srcPropDef.IsDescriptionInherited)
            {
                PropertyAttributeInfo tag = new PropertyAttributeInfo(PropertyAttributeInfo.PropertyAttributeType.Description, description);
                field.AddSubField(PlantToolsResources.DescriptionText, null, description, SyncStatus.New, tag);
            }

            // Both regular and symbol pick list columns use the maps, so derived classes can
            // resolve an inherited list name and default value.
            if (srcPropDef.IsRegularPickListColumn ||
                srcPropDef.IsSymbolPickListColumn)
            {
                string srcSelectionList = srcPropDef.GetPicklistName();
                string newSrcSelectionList = srcSelectionList;
                // Looks up base class name plus property name, for example "PumpSize" for base
                // Pump and property Size.
                if (srcPropDef.ClassDefinition.BaseClass != null && _propSelListMap.ContainsKey(srcPropDef.ClassDefinition.BaseClass.Name + srcPropDef.Name))
                {
                    newSrcSelectionList = _propSelListMap[srcPropDef.ClassDefinition.BaseClass.Name + srcPropDef.Name];
                }
                string newTgtSelectionList;
                if (srcPropDef.IsSelectionListTypeInherited)
                {
                    newTgtSelectionList = newSrcSelectionList;
                }
                else
                {
                    PropertyAttributeInfo tag = new PropertyAttributeInfo(PropertyAttributeInfo.PropertyAttributeType.SelectionList, srcSelectionList);
                    field.AddSubField(PlantToolsResources.SelectionList, null, srcSelectionList, SyncStatus.New, tag);
                    newTgtSelectionList = srcSelectionList;
                }
                // Recorded under this class's name plus property name, for example "DerivedSize",
                // for classes further down.
                _propSelListMap.Add(srcPropDef.ClassDefinition.Name + srcPropDef.Name, newTgtSelectionList);
                string newTgtDefValue;
                // A default value is tracked only when the resolved list name is non-empty;
                // otherwise an empty string is recorded.
                if (!String.IsNullOrEmpty(newTgtSelectionList))
                {
                    string newSrcDefValue = String.Empty;
                    if (srcPropDef.ClassDefinition.BaseClass != null && _propDefValueSelListMap.ContainsKey(srcPropDef.ClassDefinition.BaseClass.Name + srcPropDef.Name))
                    {
                        newSrcDefValue = _propDefValueSelListMap[srcPropDef.ClassDefinition.BaseClass.Name + srcPropDef.Name];
                    }
                    // An inherited default takes the base value from the map; when the base entry
                    // is missing that value is empty, not the source value.
                    string srcDefValue = srcPropDef.DefaultValue;
                    if (srcPropDef.IsDefaultValueInherited)
                    {
                        newTgtDefValue = newSrcDefValue;
                    }
                    else
                    {
                        PropertyAttributeInfo tag = new PropertyAttributeInfo(PropertyAttributeInfo.PropertyAttributeType.DefaultValue, srcDefValue);
                        field.AddSubField(PlantToolsResources.DefaultValueText, null, srcDefValue, SyncStatus.New, tag);
                        newTgtDefValue = srcDefValue;
                    }
                }
                else
                {
                    newTgtDefValue = string.Empty;
                }
                _propDefValueSelListMap.Add(srcPropDef.ClassDefinition.Name + srcPropDef.Name, newTgtDefValue);
            }
            else
            {
                // Other properties show only an explicit default value and record nothing in the
                // maps.
                if (!srcPropDef.IsDefaultValueInherited)
                {
                    PropertyAttributeInfo tag = new PropertyAttributeInfo(PropertyAttributeInfo.PropertyAttributeType.DefaultValue, srcPropDef.DefaultValue);
                    field.AddSubField(PlantToolsResources.DefaultValueText, null, srcPropDef.DefaultValue, SyncStatus.New, tag);
                }
            }

            //sync property acquisition
            if (_prjSyncer.SourceProject.PnIdProjectPart.IsAcquisitionProperty(srcPropDef.ClassDefinition.Name, srcPropDef.Name))
            {
                // Passing null as the target yields a New acquisition subfield, since the property
                // does not exist in the target yet.
                PresyncAcquisitionRules(srcPropDef, null, field);
            }
        }

        /// <summary>
        /// Performs the sync according to the settings in the Tag field of the sync item.
        /// </summary>
        /// <param name="syncItem"></param>
        private void SynchronizeNonDeletedItem(SyncItem syncItem, bool syncNewClasses, bool syncDeletedFields)
        {
            // Applies one item and then its children. A disabled item is skipped with its whole
            // subtree. syncNewClasses selects the pass that creates New classes. Otherwise
            // Modified classes are processed, and syncDeletedFields chooses between removing
            // Deleted rows and applying New and Modified ones. Items in other states change
            // nothing, but their children are still visited.
            if (syncItem.DisabledFromPresnc == true)
            {
                return;
            }

            SyncPlantProject sourceSyncProject = _prjSyncer.SourceProject;
            SyncPlantProject targetSyncProject = _prjSyncer.TargetProject;
            IClassDefinition sourceRootClassDef = sourceSyncProject.GetRootClassDefinition();
            IClassDefinition targetRootClassDef = targetSyncProject.GetRootClassDefinition();


            ClassInfo classInfoTag = syncItem.Tag as ClassInfo;
            // An item without a ClassInfo tag also ends the walk for its subtree.
            if (classInfoTag == null)
            {
                return;
            }
            switch (syncItem.Status)
            {
                case SyncStatus.New:
                    // New classes are created only in the new-class pass; the third and fourth
                    // passes pass over them and go on to their children.
                    if (syncNewClasses == true)
                    {
                        IClassDefinition srcClassDef = classInfoTag.SourceClassDef;
                        // The base class is found in the target by the source base's name. Because
                        // parents are handled first, new bases already exist. If the base is still
                        // missing, the class and its fields are skipped with no message.
                        IClassDefinition tgtClassDefBase = targetRootClassDef.GetDerivedClassDefinition(srcClassDef.BaseClass.Name);
                        if (tgtClassDefBase != null)
                        {
                            tgtClassDefBase.AddNewClass(srcClassDef);
                            IClassDefinition newTgtClassDef = tgtClassDefBase.GetDerivedClassDefinition(srcClassDef.Name);
                            // After AddNewClass the class is fetched back by name, so its rows are
                            // applied to the definition stored in the target.
                            if (syncItem.Fields.Count > 0)
                            {
                                foreach (SyncItemField field in syncItem.Fields)
                                {
                                    if (field.DisabledFromPresnc == false)
                                    {
                                        ClassAttributeInfo tag = field.Tag as ClassAttributeInfo;
                                        if (tag != null)
                                        {
                                            // Only tagged attribute rows are applied; inherited
                                            // values were listed without tags and stay inherited.
                                            SyncClassAttributes(newTgtClassDef, tag, field.Status);
                                        }

                                        PropertyInfo fieldTag = field.Tag as PropertyInfo;
                                        if (fieldTag != null)
                                        {
                                            IClassPropertyDefinition tgtPropDef = null;
                                            // New rows create the property from the source
                                            // definition. Inherited NotModified rows yield no
                                            // target definition and are skipped, so inherited
                                            // properties are not added to the new class directly.
                                            if (field.Status == SyncStatus.New)
                                            {
                                                tgtPropDef = newTgtClassDef.AddNewProperty(fieldTag.SourcePropertyDef);
                                            }
                                            else if (field.Status == SyncStatus.Modified)
                                            {
                                                tgtPropDef = newTgtClassDef.GetProperty(fieldTag.SourcePropertyDef.Name);
                                            }
                                            if (tgtPropDef != null)
                                            {
                                                // Attribute subfields of the new property are
                                                // applied right after it is created, with its
                                                // selection lists added first if needed.
                                                SyncPropertyAttributes(fieldTag.SourcePropertyDef, tgtPropDef, field);
                                            }
                                        }
                                        StyleInfo styleInfoTag = field.Tag as StyleInfo;
                                        if (styleInfoTag != null && field.Status == SyncStatus.New)
                                        {
                                            // New style and tag rows of a new class are copied
                                            // whole from the source symbol style database.
                                            _symbolStyleDwgModified = true;
                                            StyleTagUtils.CopyStyle(styleInfoTag.Name, styleInfoTag.StyleType, sourceSyncProject.SymbolStyleDb, targetSyncProject.SymbolStyleDb);
                                        }

                                        ClassTagInfo tagTag = field.Tag as ClassTagInfo;
                                        if (tagTag != null && field.Status == SyncStatus.New)
                                        {
                                            _symbolStyleDwgModified = true;
                                            StyleTagUtils.CopyTag(tagTag.Name, sourceSyncProject.SymbolStyleDb, targetSyncProject.SymbolStyleDb);
                                        }
                                    }
                                }
                            }
                        }
                    }
                    break;
                case SyncStatus.Modified:
                    {
                        // Modified items are left for the two later passes.
                        if (syncNewClasses == true)
                        {
                            break;
                        }
                        if (syncItem.Fields.Count > 0)
                        {
                            // Both projects must still contain the class by name; otherwise no row
                            // of this item is applied.
                            IClassDefinition tgtClassDef = targetRootClassDef.GetDerivedClassDefinition(classInfoTag.Name);
                            IClassDefinition srcClassDef = sourceRootClassDef.GetDerivedClassDefinition(classInfoTag.Name);
                            if (tgtClassDef != null && srcClassDef != null)
                            {
                                foreach (SyncItemField field in syncItem.Fields)
                                {
                                    if (field.DisabledFromPresnc == false)
                                    {
                                        PropertyInfo fieldTag = field.Tag as PropertyInfo;
                                        StyleInfo styleInfoTag = field.Tag as StyleInfo;
                                        ClassTagInfo tagTag = field.Tag as ClassTagInfo;

                                        ClassAttributeInfo tag = field.Tag as ClassAttributeInfo;
                                        // Class attribute rows are applied whenever a Modified
                                        // item is visited outside the new-class pass, that is in
                                        // both the deleted-fields pass and the final pass,
                                        // whatever the value of syncDeletedFields.
                                        if (tag != null)
                                        {
                                            SyncClassAttributes(tgtClassDef, tag, field.Status);
                                        }

                                        switch (field.Status)
                                        {
                                            case SyncStatus.New:
                                                {
                                                    // New rows of existing classes wait for the final
                                                    // pass, after deleted rows are gone.
                                                    if (syncDeletedFields == true)
                                                    {
                                                        break;
                                                    }
                                                    if (fieldTag != null)
                                                    {
                                                        IClassPropertyDefinition tgtPropDef = tgtClassDef.AddNewProperty(fieldTag.SourcePropertyDef);
                                                        SyncPropertyAttributes(fieldTag.SourcePropertyDef, tgtPropDef, field);

                                                        // A newly added property named Tag (case ignored)
                                                        // also needs table setup. The column is made
                                                        // non-removable, and the table gets a tag-format
                                                        // attribute if it has none. The column is enlisted
                                                        // in the tag registry, and then the class's
                                                        // TagFormatName row is applied again now that the
                                                        // tag column exists.
                                                        if (string.Equals(fieldTag.SourcePropertyDef.Name, "Tag", StringComparison.OrdinalIgnoreCase))
                                                        {
                                                            // Any exception in this setup is caught without
                                                            // rethrow, so the property stays added and the loop
                                                            // goes on with the next row.
                                                            try
                                                            {
                                                                Autodesk.ProcessPower.ProjectManager.Project prj = _prjSyncer.TargetProject.PnIdProjectPart;
                                                                // The P&ID database table has the same name as the
                                                                // class, so the table is found by the target class
                                                                // name.
                                                                PnPTable table = prj.DataLinksManager.GetPnPDatabase().Tables[tgtClassDef.Name];
                                                                table.SetColumnAttribute(fieldTag.SourcePropertyDef.Name, "ISREMOVABLE", "false");
                                                                //Setting the Table's TagFormat as the Toolkit will crash if the Table's TagFormat is not set.
                                                                StringCollection attribNames = table.GetTableAttributeNames();
                                                                bool bTagFormatIsSet = false;
                                                                // Scans the table attributes for one whose type is
                                                                // PnPTagFormat, comparing without case; the first
                                                                // match ends the scan.
                                                                for (int i = 0; i < attribNames.Count; i++)
                                                                {
                                                                    string attribName = attribNames[i];
                                                                    if (!String.IsNullOrEmpty(attribName))
                                                                    {
                                                                        if (String.Compare(table.GetTableAttributeType(attribName), "PnPTagFormat", true) == 0)
                                                                        {
                                                                            bTagFormatIsSet = true;
                                                                            break;
                                                                        }
                                                                    }
                                                                }
                                                                if (!bTagFormatIsSet)
                                                                {
                                                                    // Without such an attribute, a TagFormatName
                                                                    // attribute of that type is created with a single
                                                                    // space as its value.
                                                                    table.SetTableAttribute("TagFormatName", " ", "PnPTagFormat");
                                                                }
                                                                string registryName = prj.GetTagRegistryName(table.Name, "Tag");
                                                                prj.DataLinksManager.EnlistColumnInTagRegistry(registryName, table.Name, "Tag");
                                                                //Set the tag-format name
                                                                foreach (SyncItemField field1 in syncItem.Fields)
                                                                {
                                                                    // Only enabled rows are considered, and among them
                                                                    // only the TagFormatName attribute is applied again.
                                                                    if (field1.DisabledFromPresnc == false)
                                                                    {
                                                                        ClassAttributeInfo tag1 = field1.Tag as ClassAttributeInfo;
                                                                        if (tag1 != null)
                                                                        {
                                                                            if (tag1.ClassAttribute == ClassAttributeInfo.ClassAttributeType.TagFormatName)
                                                                            {
                                                                                SyncClassAttributes(tgtClassDef, tag1, field1.Status);
                                                                            }
                                                                        }
                                                                    }
                                                                }
                                                            }
                                                            catch
                                                            {
                                                            }
                                                        }
                                                    }

                                                    // A New style row of an existing class copies the
                                                    // whole style; CopyStyle receives the style kind
                                                    // stored in the tag.
                                                    if (styleInfoTag != null)
                                                    {
                                                        _symbolStyleDwgModified = true;
                                                        StyleTagUtils.CopyStyle(styleInfoTag.Name, styleInfoTag.StyleType, sourceSyncProject.SymbolStyleDb, targetSyncProject.SymbolStyleDb);
                                                    }

                                                    if (tagTag != null)
                                                    {
                                                        _symbolStyleDwgModified = true;
                                                        StyleTagUtils.CopyTag(tagTag.Name, sourceSyncProject.SymbolStyleDb, targetSyncProject.SymbolStyleDb);
                                                    }
                                                    break;
                                                }
                                            case SyncStatus.Modified:
                                                {
                                                    // Modified rows are also left for the final pass.
                                                    if (syncDeletedFields == true)
                                                    {
                                                        break;
                                                    }
                                                    if (fieldTag != null)
                                                    {
                                                        // Paired properties carry both definitions, so their
                                                        // attribute subfields are applied directly to the
                                                        // existing target property.
                                                        SyncPropertyAttributes(fieldTag.SourcePropertyDef, fieldTag.TargetPropertyDef, field);
                                                    }

                                                    if (styleInfoTag != null)
                                                    {
                                                        _symbolStyleDwgModified = true;
                                                        // SyncStyle receives the overwrite flags captured at
                                                        // presync, so the options chosen then decide whether
                                                        // properties and block are replaced.
                                                        StyleTagUtils.SyncStyle(styleInfoTag.Name, styleInfoTag.StyleType,
                                                            sourceSyncProject.SymbolStyleDb, targetSyncProject.SymbolStyleDb,
                                                            styleInfoTag.OverwriteProperties, styleInfoTag.OverwriteBlock);
                                                    }

                                                    if (tagTag != null)
                                                    {
                                                        _symbolStyleDwgModified = true;
                                                        StyleTagUtils.SyncTag(tagTag.Name, sourceSyncProject.SymbolStyleDb, targetSyncProject.SymbolStyleDb);
                                                    }

                                                    break;
                                                }
                                            case SyncStatus.Deleted:
                                                {
                                                    // Deleted rows act only in the deleted-fields pass;
                                                    // in the final pass they fall through.
                                                    if (syncDeletedFields == true)
                                                    {
                                                        if (fieldTag != null)
                                                        {
                                                            // The tag holds the target definition for paired and
                                                            // declared target-only properties; inherited
                                                            // target-only rows have no tag and are skipped.
                                                            RemoveProperty(fieldTag.TargetPropertyDef);
                                                        }
                                                        if (styleInfoTag != null)
                                                        {
                                                            _symbolStyleDwgModified = true;
                                                            StyleTagUtils.RemoveStyle(targetSyncProject.SymbolStyleDb, styleInfoTag.Name, styleInfoTag.StyleType);
                                                        }
                                                        if (tagTag != null)
                                                        {
                                                            _symbolStyleDwgModified = true;
                                                            StyleTagUtils.RemoveTag(targetSyncProject.SymbolStyleDb, tagTag.Name);
                                                        }
                                                    }
                                                    break;
                                                }
                                            default:
                                                break;
                                        }
                                    }
                                }
                            }
                        }

                        break;
                    }
                default:
                    break;
            }

            //the child items may still have to be synchronized
            foreach (SyncItem childSyncItem in syncItem.Items)
            {
                // Children run after the parent's own changes, which is what lets a new derived
                // class find its newly created base.
                SynchronizeNonDeletedItem(childSyncItem, syncNewClasses, syncDeletedFields);
            }
        }


        /// <summary>
        /// Sync deleted classes
        /// </summary>
        /// <param name="syncItem"></param>
        private void SynchronizeDeletedItems(SyncItem syncItem)
        {
            // A disabled item protects its whole subtree from deletion.
            if (syncItem.DisabledFromPresnc == true)
            {
                return;
            }

            // Children are handled before the parent, so derived classes are removed before the
            // class they derive from.
            foreach (SyncItem childSyncItem in syncItem.Items)
            {
                SynchronizeDeletedItems(childSyncItem);
            }
            if (syncItem.Status == SyncStatus.Deleted)
            {
                _symbolStyleDwgModified = true;
                // The tag is cast directly, so every Deleted item must carry a ClassInfo, as all
                // items built by PresyncClasses do.
                ClassInfo tag = (ClassInfo)syncItem.Tag;
                _prjSyncer.TargetProject.RemoveClass(tag.TargetClassDef);
            }
        }


        private void AddListsIfNeeded(IClassPropertyDefinition srcColumn)
        {
            // Makes sure the selection lists a property refers to exist in the target before its
            // attributes are set. Example: source list {A, B, C} and target list {A}: B and C are
            // appended with their descriptions.
            Autodesk.ProcessPower.ProjectManager.Project srcProject = _prjSyncer.SourceProject.PnIdProjectPart;
            Autodesk.ProcessPower.ProjectManager.Project tgtProject = _prjSyncer.TargetProject.PnIdProjectPart;

            if (srcColumn.IsRegularPickListColumn)
            {
                string srcPickListName = srcColumn.GetPicklistName();
                // A regular pick list is handled here only when missing selection lists are not
                // added by the project synchronizer as a whole. Symbol pick lists below are
                // handled whatever that setting.
                if (!_prjSyncer.AreMissingSelectionListsAdded &&
                   !String.IsNullOrEmpty(srcPickListName))
                {
                    Autodesk.ProcessPower.ProjectManager.PnPPicklist pickList = null, newPickList = null;
                    if (srcProject.Picklists.Contains(srcPickListName))
                    {
                        pickList = srcProject.Picklists[srcPickListName];
                    }

                    if (tgtProject.Picklists.Contains(srcPickListName))
                    {
                        newPickList = tgtProject.Picklists[srcPickListName];
                    }

                    // Nothing happens if the source has no list of that name. An existing target
                    // list gains the source values it lacks. A missing list is created with the
                    // source name and display name and filled with every item.
                    if (pickList != null)
                    {
                        if (newPickList != null)
                        {
                            foreach (PnPPicklistItem item in pickList)
                            {
                                if (!newPickList.Contains(item.Value))
                                {
                                    newPickList.Add(item.Value, item.Description);
                                }
                            }
                        }
                        else
                        {
                            newPickList = tgtProject.Picklists.Add(pickList.Name, pickList.DisplayName, false);
                            foreach (PnPPicklistItem item in pickList)
                            {
                                newPickList.Add(item.Value, item.Description);
                            }
                        }
                    }
                }
            }

            if (srcColumn.IsSymbolPickListColumn)
            {
                string srcPickListName = srcColumn.GetPicklistName();
                if (!String.IsNullOrEmpty(srcPickListName))
                {
                    Autodesk.ProcessPower.ProjectManager.PnPSymbolPicklist pickList = null, newPickList = null;
                    if (srcProject.Picklists.Contains(srcPickListName))
                    {
                        // The lookups use as, so a list of that name that is not a symbol pick
                        // list counts as absent on either side.
                        pickList = srcProject.Picklists[srcPickListName] as PnPSymbolPicklist;
                    }

                    if (tgtProject.Picklists.Contains(srcPickListName))
                    {
                        newPickList = tgtProject.Picklists[srcPickListName] as PnPSymbolPicklist;
                    }

                    if (pickList != null)
                    {
                        if (newPickList != null)
                        {
                            foreach (PnPSymbolPicklistItem item in pickList)
                            {
                                if (!newPickList.Contains(item.Value))
                                {
                                    newPickList.Add(item.Value, item.Description);
                                }
                            }
                        }
                        else
                        {
                            // A missing symbol pick list is created from the class and property
                            // names and the source list's style. Each item is added with its
                            // symbol name in place of a description.
                            newPickList = tgtProject.Picklists.Add(srcColumn.ClassDefinition.Name, srcColumn.Name, pickList.Style);
                            foreach (PnPSymbolPicklistItem item in pickList)
                            {
                                newPickList.Add(item.Value, item.SymbolName);
                            }
                        }
                    }
                }
            }
        }

        private void SyncClassAttributes(IClassDefinition tgtClassDef, ClassAttributeInfo attrInfoTag, SyncStatus syncStatus)
        {
            // Writes one class attribute to the target class. New and Modified set the value by
            // casting NewValue, so a tag must hold a string, bool or uint as its attribute type
            // requires. Deleted removes the class's own value so it inherits again. Exceptions
            // pass to the caller unchanged.
            SyncPlantProject tgtProject = _prjSyncer.TargetProject;
            SyncPlantProject srcProject = _prjSyncer.SourceProject;
            try
            {
                switch (syncStatus)
                {
                    case SyncStatus.Modified:
                    case SyncStatus.New:
                        {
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
                                    // The display name goes into the target's localized string
                                    // table; the DisplayName property is set only when that call
                                    // returns false.
                                    if (!_prjSyncer.TargetProject.SetOrAddLocalizedString(Autodesk.ProcessPower.Common.AppStringTableReader.StringTableType.Class, tgtClassDef.Name, null, (string)attrInfoTag.NewValue))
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
                                    // The palette entry is written only for a class with a base,
                                    // together with the graphical style the class holds at that
                                    // moment.
                                    if (tgtClassDef.BaseClass != null)
                                    {
                                        string paletteImage = (string)attrInfoTag.NewValue;
                                        tgtProject.AddUpdateClassInSubstitutionPalette(tgtClassDef.BaseClass.Name, tgtClassDef.Name, tgtClassDef.GraphicalStyleName, paletteImage);
                                    }
                                    break;
                            }
                        }
                        break;
                    // Deleted rows carry null values, so this branch reads only the attribute type
                    // and removes the class's own value.
                    case SyncStatus.Deleted:
                        {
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
                        }
                        break;
                    default:
                        break;
                }

            }
            catch (System.Exception)
            {
                throw;
            }
        }

        private void RemoveProperty(IClassPropertyDefinition propDef)
        {
            // Deletes a target property together with its acquisition rule and any symbol pick
            // lists on its column in this table and derived tables. If the data links manager or
            // its database is missing, it returns after removing the acquisition rule and leaves
            // the property in place.
            string className = propDef.ClassDefinition.Name;
            string propertyName = propDef.Name;
            Autodesk.ProcessPower.ProjectManager.Project prj = _prjSyncer.TargetProject.PnIdProjectPart;
            if (prj.IsAcquisitionProperty(className, propertyName))
            {
                prj.RemoveAcquisitionDefinition(new Autodesk.ProcessPower.ProjectManager.Acquisition.PnPObjectProperty(className, propertyName));
            }
            Autodesk.ProcessPower.DataLinks.DataLinksManager dlMgr = prj.DataLinksManager;
            if (dlMgr == null)
                return;
            PnPDatabase pnpDB = dlMgr.GetPnPDatabase();
            if (pnpDB == null)
                return;
            // Pick lists are removed before the property itself, while the column and its
            // attributes can still be read.
            RemoveSymbolsList(prj, pnpDB, className, propertyName);
            propDef.ClassDefinition.RemoveProperty(propDef);
        }

        /// <summary>
        /// Performs the presync for class properties that already presnt in the target project
        /// </summary>
        /// <param name="srcPropDef"></param>
        /// <param name="tgtPropDef"></param>
        /// <param name="field"></param>
        private void PresyncPropertyAttributes(Autodesk.ProcessPower.ProjectManager.Project srcProject, Autodesk.ProcessPower.ProjectManager.Project tgtProject, IClassPropertyDefinition srcPropDef, IClassPropertyDefinition tgtPropDef, SyncItemField field)
        {
            // Adds subfields for a paired property: description, visibility, read-only and display
            // name first, then either the acquisition rule or the selection list and default
            // value.
            PresyncDescriptionAttribute(srcPropDef, tgtPropDef, field);

            PresyncVisibleAttribute(srcPropDef, tgtPropDef, field);

            PresyncReadOnlyAttribute(srcPropDef, tgtPropDef, field);

            PresyncDisplayNameAttribute(srcPropDef, tgtPropDef, field);

            // With different property types only the default values are shown, as a NotModified
            // row with a warning, and nothing else is compared.
            if (srcPropDef.PropertyType != tgtPropDef.PropertyType)
            {
                field.AddSubField(PlantToolsResources.DefaultValueText, tgtPropDef.DefaultValue, srcPropDef.DefaultValue, SyncStatus.NotModified).Warning = PlantToolsResources.DifferentPropertyType;
                return;
            }
            bool srcPropIsAcquired = srcProject.IsAcquisitionProperty(srcPropDef.ClassDefinition.Name, srcPropDef.Name);
            bool tgtPropIsAcquired = tgtProject.IsAcquisitionProperty(tgtPropDef.ClassDefinition.Name, tgtPropDef.Name);
            // When the source property is acquired, the method stops after comparing rules. A rule
            // only on the target is compared, giving a Deleted row, and the normal comparison then
            // continues.
            if (srcPropIsAcquired)
            {
                PresyncAcquisitionRules(srcPropDef, tgtPropDef, field);
                return;
            }
            else if (tgtPropIsAcquired)
            {
                PresyncAcquisitionRules(srcPropDef, tgtPropDef, field);
            }

            if (srcPropDef.IsRegularPickListColumn ||
                srcPropDef.IsSymbolPickListColumn)
            {
                // The list name the target will hold is returned and passed on to the
                // default-value comparison, and it is recorded for derived classes.
                string newTgtSelectionList = PresyncSelectionListValueProperty(srcPropDef, tgtPropDef, field);
                PresyncDefaultValueForSelectionListProperty(srcPropDef, tgtPropDef, field, newTgtSelectionList);
            }
            else
            {
                PresyncDefaultValueForCommonProperty(srcPropDef, tgtPropDef, field);
            }
        }

        /// <summary>
        /// source and target properties have corresponding acquisition definitions
        /// </summary>
        /// <param name="srcPropDef"></param>
        /// <param name="tgtPropDef"></param>
        /// <param name="field"></param>
        private void PresyncAcquisitionRules(IClassPropertyDefinition srcPropDef, IClassPropertyDefinition tgtPropDef, SyncItemField field)
        {
            // Looks up each property's rule by class and property name; tgtPropDef may be null for
            // a new property. Both rules present and different gives Modified, source only gives
            // New, target only gives Deleted, and neither or equal rules give no row. Rows show
            // each rule's source property as text.
            Autodesk.ProcessPower.ProjectManager.Project srcProject = _prjSyncer.SourceProject.PnIdProjectPart;
            Autodesk.ProcessPower.ProjectManager.Project tgtProject = _prjSyncer.TargetProject.PnIdProjectPart;
            Autodesk.ProcessPower.ProjectManager.Acquisition.PnPAcquisitionDefinition srcAcqDef = GetAcquisitionDefinition(srcProject, srcPropDef);
            Autodesk.ProcessPower.ProjectManager.Acquisition.PnPAcquisitionDefinition tgtAcqDef = null;
            if (tgtPropDef != null)
                tgtAcqDef = GetAcquisitionDefinition(tgtProject, tgtPropDef);
            if (srcAcqDef != null && tgtAcqDef != null)
            {
                if (!AreAcquisitionRulesEqual(srcAcqDef, tgtAcqDef))
                {
                    PropertyAttributeInfo tag = new PropertyAttributeInfo(PropertyAttributeInfo.PropertyAttributeType.Acquisition, srcAcqDef);
                    field.AddSubField(PlantToolsResources.AqcuisitionRuleText, tgtAcqDef.SourceProperty.ToString(), srcAcqDef.SourceProperty.ToString(), SyncStatus.Modified, tag);
                }
            }
            else if (srcAcqDef != null && tgtAcqDef == null)
            {
                // The tag keeps the source definition; when the rule is applied,
                // SyncPropertyAttributes reads it again from the source project.
                PropertyAttributeInfo tag = new PropertyAttributeInfo(PropertyAttributeInfo.PropertyAttributeType.Acquisition, srcAcqDef);
                field.AddSubField(PlantToolsResources.AqcuisitionRuleText, null, srcAcqDef.SourceProperty.ToString(), SyncStatus.New, tag);
            }
            else if (srcAcqDef == null && tgtAcqDef != null)
            {
                PropertyAttributeInfo tag = new PropertyAttributeInfo(PropertyAttributeInfo.PropertyAttributeType.Acquisition, tgtAcqDef);
                field.AddSubField(PlantToolsResources.AqcuisitionRuleText, tgtAcqDef.SourceProperty.ToString(), null, SyncStatus.Deleted, tag);
            }
        }

        private void PresyncDefaultValueForCommonProperty(IClassPropertyDefinition srcPropDef, IClassPropertyDefinition tgtPropDef, SyncItemField field)
        {
            // Applies the four-way inheritance rule to plain default values. Unlike the
            // class-level versions, a subfield is added in every case, including NotModified ones.
            string srcDefValue = srcPropDef.DefaultValue;
            string tgtDefValue = tgtPropDef.DefaultValue;
            bool isSrcInherited = srcPropDef.IsDefaultValueInherited;
            bool isTgtInherited = tgtPropDef.IsDefaultValueInherited;
            if (isSrcInherited && isTgtInherited)
            {
                if (srcDefValue != tgtDefValue)
                {
                    field.AddSubField(PlantToolsResources.DefaultValueText, tgtDefValue, srcDefValue, SyncStatus.Modified);
                }
                else
                {
                    field.AddSubField(PlantToolsResources.DefaultValueText, tgtDefValue, srcDefValue, SyncStatus.NotModified);
                }

            }
            else if (isSrcInherited && !isTgtInherited)
            {
                // A null value marks removal of the target's own default, so the property inherits
                // it again.
                PropertyAttributeInfo tag = new PropertyAttributeInfo(PropertyAttributeInfo.PropertyAttributeType.DefaultValue, null);
                SyncItemField item = field.AddSubField(PlantToolsResources.DefaultValueText, tgtDefValue, srcDefValue, SyncStatus.Deleted, tag);
                item.Remark = PlantToolsResources.AttributeDeleteRemark;
            }
            else if (!isSrcInherited && isTgtInherited)
            {
                PropertyAttributeInfo tag = new PropertyAttributeInfo(PropertyAttributeInfo.PropertyAttributeType.DefaultValue, srcDefValue);
                SyncItemField item = field.AddSubField(PlantToolsResources.DefaultValueText, tgtDefValue, srcDefValue, SyncStatus.Modified, tag);
                // The overwrite remark appears when the values match but the target will switch
                // from inheriting to an explicit default.
                string remark = (srcDefValue == tgtDefValue) ? PlantToolsResources.AttributeOverwriteRemark : string.Empty;
                item.Remark = remark;
            }
            else
            {
                if (srcDefValue != tgtDefValue)
                {
                    PropertyAttributeInfo tag = new PropertyAttributeInfo(PropertyAttributeInfo.PropertyAttributeType.DefaultValue, srcDefValue);
                    field.AddSubField(PlantToolsResources.DefaultValueText, tgtDefValue, srcDefValue, SyncStatus.Modified, tag);
                }
                else
                {
                    field.AddSubField(PlantToolsResources.DefaultValueText, tgtDefValue, srcDefValue, SyncStatus.NotModified);
                }
            }
        }

        private string PresyncSelectionListValueProperty(IClassPropertyDefinition srcPropDef, IClassPropertyDefinition tgtPropDef, SyncItemField field)
        {
            // Applies the four-way rule to the pick list name, using _propSelListMap to resolve an
            // inherited source value from the base class, and returns the name the target will
            // hold. Example: both inherit, base recorded with "L1", target now "L2": Modified row,
            // returns L1.
            Autodesk.ProcessPower.ProjectManager.Project srcProject = _prjSyncer.SourceProject.PnIdProjectPart;
            Autodesk.ProcessPower.ProjectManager.Project tgtProject = _prjSyncer.TargetProject.PnIdProjectPart;

            string tgtPickName = tgtPropDef.GetPicklistName();
            string srcPickName = srcPropDef.GetPicklistName();
            bool isSrcInherited = srcPropDef.IsSelectionListTypeInherited;
            bool isTgtInherited = tgtPropDef.IsSelectionListTypeInherited;
            string newSrcPickName = srcPickName;
            if (tgtPropDef.ClassDefinition.BaseClass != null && _propSelListMap.ContainsKey(tgtPropDef.ClassDefinition.BaseClass.Name + tgtPropDef.Name))
            {
                newSrcPickName = _propSelListMap[tgtPropDef.ClassDefinition.BaseClass.Name + tgtPropDef.Name];
            }

            string newTgtPickName;
            if (isSrcInherited && isTgtInherited)
            {
                // This row has no tag, since the value follows the base class and nothing is
                // written.
                if (newSrcPickName != tgtPickName)
                {
                    field.AddSubField(PlantToolsResources.SelectionList, tgtPickName, newSrcPickName, SyncStatus.Modified);
                    newTgtPickName = newSrcPickName;
                }
                else
                {
                    field.AddSubField(PlantToolsResources.SelectionList, tgtPickName, tgtPickName, SyncStatus.NotModified);
                    newTgtPickName = tgtPickName;
                }
            }
            else if (isSrcInherited && !isTgtInherited)
            {
                PropertyAttributeInfo tag = new PropertyAttributeInfo(PropertyAttributeInfo.PropertyAttributeType.SelectionList, null);
                SyncItemField item = field.AddSubField(PlantToolsResources.SelectionList, tgtPickName, newSrcPickName, SyncStatus.Deleted, tag);
                item.Remark = PlantToolsResources.AttributeDeleteRemark;
                newTgtPickName = newSrcPickName;
            }
            else if (!isSrcInherited && isTgtInherited)
            {
                PropertyAttributeInfo tag = new PropertyAttributeInfo(PropertyAttributeInfo.PropertyAttributeType.SelectionList, srcPickName);
                SyncItemField item = field.AddSubField(PlantToolsResources.SelectionList, tgtPickName, srcPickName, SyncStatus.Modified, tag);
                newTgtPickName = srcPickName;
                string remark = (srcPickName == tgtPickName) ? PlantToolsResources.AttributeOverwriteRemark : string.Empty;
                item.Remark = remark;
            }
            else
            {
                if (srcPickName != tgtPickName)
                {
                    PropertyAttributeInfo tag = new PropertyAttributeInfo(PropertyAttributeInfo.PropertyAttributeType.SelectionList, srcPickName);
                    field.AddSubField(PlantToolsResources.SelectionList, tgtPickName, srcPickName, SyncStatus.Modified, tag);

                    newTgtPickName = srcPickName;
                }
                else
                {
                    field.AddSubField(PlantToolsResources.SelectionList, tgtPickName, srcPickName, SyncStatus.NotModified);
                    newTgtPickName = tgtPickName;
                }
            }
            // The result is recorded under this class and property, so classes further down
            // resolve against it.
            _propSelListMap.Add(tgtPropDef.ClassDefinition.Name + tgtPropDef.Name, newTgtPickName);
            return newTgtPickName;
        }

        private void PresyncDefaultValueForSelectionListProperty(IClassPropertyDefinition srcPropDef, IClassPropertyDefinition tgtPropDef, SyncItemField field, string newTgtPickListName)
        {
            Autodesk.ProcessPower.ProjectManager.Project srcProject = _prjSyncer.SourceProject.PnIdProjectPart;
            Autodesk.ProcessPower.ProjectManager.Project tgtProject = _prjSyncer.TargetProject.PnIdProjectPart;

            // Same as the plain default value rule, except that an inherited source value comes
            // from _propDefValueSelListMap.
            string srcDefValue = srcPropDef.DefaultValue;
            string tgtDefValue = tgtPropDef.DefaultValue;
            bool isSrcInherited = srcPropDef.IsDefaultValueInherited;
            bool isTgtInherited = tgtPropDef.IsDefaultValueInherited;
            string newSrcDefValue = srcDefValue;
            if (tgtPropDef.ClassDefinition.BaseClass != null && _propDefValueSelListMap.ContainsKey(tgtPropDef.ClassDefinition.BaseClass.Name + tgtPropDef.Name))
            {
                newSrcDefValue = _propDefValueSelListMap[tgtPropDef.ClassDefinition.BaseClass.Name + tgtPropDef.Name];
            }

            string newTgtDefValue;
            if (isSrcInherited && isTgtInherited)
            {
                if (newSrcDefValue != tgtDefValue)
                {
                    field.AddSubField(PlantToolsResources.DefaultValueText, tgtDefValue, newSrcDefValue, SyncStatus.Modified);
                    newTgtDefValue = newSrcDefValue;
                }
                else
                {
                    field.AddSubField(PlantToolsResources.DefaultValueText, tgtDefValue, tgtDefValue, SyncStatus.NotModified);
                    newTgtDefValue = tgtDefValue;
                }

            }
            else if (isSrcInherited && !isTgtInherited)
            {
                PropertyAttributeInfo tag = new PropertyAttributeInfo(PropertyAttributeInfo.PropertyAttributeType.DefaultValue, null);
                SyncItemField item = field.AddSubField(PlantToolsResources.DefaultValueText, tgtDefValue, newSrcDefValue, SyncStatus.Deleted, tag);
                item.Remark = PlantToolsResources.AttributeDeleteRemark;
                newTgtDefValue = newSrcDefValue;
            }
            else if (!isSrcInherited && isTgtInherited)
            {
                PropertyAttributeInfo tag = new PropertyAttributeInfo(PropertyAttributeInfo.PropertyAttributeType.DefaultValue, srcDefValue);
                if (srcDefValue == string.Empty)
                {
                    field.AddSubField(PlantToolsResources.DefaultValueText, tgtDefValue, tgtDefValue, SyncStatus.NotModified);  //we can't inherit an empty value fron a pick list
                }
                else
                {
                    SyncItemField item = field.AddSubField(PlantToolsResources.DefaultValueText, tgtDefValue, srcDefValue, SyncStatus.Modified, tag);
                    item.Remark = (srcDefValue == tgtDefValue) ? PlantToolsResources.AttributeOverwriteRemark : string.Empty;
                }
                // Recorded as the source value even when the row above proposes no change because
                // that value is empty.
                newTgtDefValue = srcDefValue;
            }
            else
            {
                // Both values are explicit; a tagged Modified row writes the source default when
                // they differ.
                if (srcDefValue == tgtDefValue)
                {
                    field.AddSubField(PlantToolsResources.DefaultValueText, tgtDefValue, srcDefValue, SyncStatus.NotModified);
                    newTgtDefValue = srcDefValue;
                }
                else
                {
                    PropertyAttributeInfo tag = new PropertyAttributeInfo(PropertyAttributeInfo.PropertyAttributeType.DefaultValue, srcDefValue);
                    field.AddSubField(PlantToolsResources.DefaultValueText, tgtDefValue, srcDefValue, SyncStatus.Modified, tag);
                    newTgtDefValue = srcDefValue;
                }

            }
            _propDefValueSelListMap.Add(tgtPropDef.ClassDefinition.Name + tgtPropDef.Name, newTgtDefValue);
        }

        private void PresyncDisplayNameAttribute(IClassPropertyDefinition srcPropDef, IClassPropertyDefinition tgtPropDef, SyncItemField field)
        {
            // Compares localized property names from both projects. A tagged difference writes
            // both the string table entry and DisplayName of the target property.
            SyncPlantProject targetSyncProject = _prjSyncer.TargetProject;
            string srcDisplayName = _prjSyncer.SourceProject.GetPropertyLocalizedName(srcPropDef);
            string tgtDisplayName = targetSyncProject.GetPropertyLocalizedName(tgtPropDef);


            if (srcDisplayName != tgtDisplayName)
            {
                PropertyAttributeInfo tag = new PropertyAttributeInfo(PropertyAttributeInfo.PropertyAttributeType.DisplayName, srcDisplayName);
                field.AddSubField(PlantToolsResources.DisplayNameText, tgtDisplayName, srcDisplayName, SyncStatus.Modified, tag);
            }
            else
            {
                field.AddSubField(PlantToolsResources.DisplayNameText, tgtDisplayName, srcDisplayName, SyncStatus.NotModified);
            }
        }

        private static void PresyncReadOnlyAttribute(IClassPropertyDefinition srcPropDef, IClassPropertyDefinition tgtPropDef, SyncItemField field)
        {
            // Four-way inheritance rule for the read-only flag, shown as True or False text.
            bool srcReadOnly = srcPropDef.ReadOnly;
            bool tgtReadOnly = tgtPropDef.ReadOnly;
            string srcReadOnlyText = srcReadOnly.ToString();
            string tgtReadOnlyText = tgtReadOnly.ToString();
            bool isSrcInherited = srcPropDef.IsReadOnlyInherited;
            bool isTgtInherited = tgtPropDef.IsReadOnlyInherited;
            if (isSrcInherited && isTgtInherited)
            {
                if (srcReadOnly != tgtReadOnly)
                {
                    field.AddSubField(PlantToolsResources.ReadOnlyText, tgtReadOnlyText, srcReadOnlyText, SyncStatus.Modified);
                }
                else
                {
                    field.AddSubField(PlantToolsResources.ReadOnlyText, tgtReadOnlyText, srcReadOnlyText, SyncStatus.NotModified);
                }

            }
            else if (isSrcInherited && !isTgtInherited)
            {
                PropertyAttributeInfo tag = new PropertyAttributeInfo(PropertyAttributeInfo.PropertyAttributeType.ReadOnly, null);
                SyncItemField item = field.AddSubField(PlantToolsResources.ReadOnlyText, tgtReadOnlyText, srcReadOnlyText, SyncStatus.Deleted, tag);
                item.Remark = PlantToolsResources.AttributeDeleteRemark;
            }
            else if (!isSrcInherited && isTgtInherited)
            {
                PropertyAttributeInfo tag = new PropertyAttributeInfo(PropertyAttributeInfo.PropertyAttributeType.ReadOnly, srcReadOnly);
                SyncItemField item = field.AddSubField(PlantToolsResources.ReadOnlyText, tgtReadOnlyText, srcReadOnlyText, SyncStatus.Modified, tag);
                string remark = (srcReadOnly == tgtReadOnly) ? PlantToolsResources.AttributeOverwriteRemark : string.Empty;
                item.Remark = remark;
            }
            else
            {
                if (srcReadOnly != tgtReadOnly)
                {
                    PropertyAttributeInfo tag = new PropertyAttributeInfo(PropertyAttributeInfo.PropertyAttributeType.ReadOnly, srcReadOnly);
                    field.AddSubField(PlantToolsResources.ReadOnlyText, tgtReadOnlyText, srcReadOnlyText, SyncStatus.Modified, tag);
                }
                else
                {
                    field.AddSubField(PlantToolsResources.ReadOnlyText, tgtReadOnlyText, srcReadOnlyText, SyncStatus.NotModified);
                }
            }
        }

        private static void PresyncVisibleAttribute(IClassPropertyDefinition srcPropDef, IClassPropertyDefinition tgtPropDef, SyncItemField field)
        {
            // Compares Hidden flags but shows them inverted under the visible label; tags hold the
            // Hidden value itself, which SyncPropertyAttributes writes back to Hidden.
            bool srcHidden = srcPropDef.Hidden;
            bool tgtHidden = tgtPropDef.Hidden;
            string srcVisibleText = (!srcHidden).ToString();
            string tgtVisibleText = (!tgtHidden).ToString();
            bool isSrcInherited = srcPropDef.IsHiddenAttributeInherited;
            bool isTgtInherited = tgtPropDef.IsHiddenAttributeInherited;
            if (isSrcInherited && isTgtInherited)
            {
                if (srcHidden != tgtHidden)
                {
                    field.AddSubField(PlantToolsResources.VisibleText, tgtVisibleText, srcVisibleText, SyncStatus.Modified);
                }
                else
                {
                    field.AddSubField(PlantToolsResources.VisibleText, tgtVisibleText, srcVisibleText, SyncStatus.NotModified);
                }

            }
            else if (isSrcInherited && !isTgtInherited)
            {
                PropertyAttributeInfo tag = new PropertyAttributeInfo(PropertyAttributeInfo.PropertyAttributeType.Hidden, null);
                SyncItemField item = field.AddSubField(PlantToolsResources.VisibleText, tgtVisibleText, srcVisibleText, SyncStatus.Deleted, tag);
                item.Remark = PlantToolsResources.AttributeDeleteRemark;
            }
            else if (!isSrcInherited && isTgtInherited)
            {
                PropertyAttributeInfo tag = new PropertyAttributeInfo(PropertyAttributeInfo.PropertyAttributeType.Hidden, srcHidden);
                SyncItemField item = field.AddSubField(PlantToolsResources.VisibleText, tgtVisibleText, srcVisibleText, SyncStatus.Modified, tag);
                string remark = (srcHidden == tgtHidden) ? PlantToolsResources.AttributeOverwriteRemark : string.Empty;
                item.Remark = remark;
            }
            else
            {
                if (srcHidden != tgtHidden)
                {
                    PropertyAttributeInfo tag = new PropertyAttributeInfo(PropertyAttributeInfo.PropertyAttributeType.Hidden, srcHidden);
                    field.AddSubField(PlantToolsResources.VisibleText, tgtVisibleText, srcVisibleText, SyncStatus.Modified, tag);
                }
                else
                {
                    field.AddSubField(PlantToolsResources.VisibleText, tgtVisibleText, srcVisibleText, SyncStatus.NotModified);
                }
            }
        }

        private void PresyncDescriptionAttribute(IClassPropertyDefinition srcPropDef, IClassPropertyDefinition tgtPropDef, SyncItemField field)
        {
            // Four-way inheritance rule for the property description; a subfield is added in every
            // case.
            string srcDescription = srcPropDef.Description;
            string tgtDescription = tgtPropDef.Description;
            bool isSrcInherited = srcPropDef.IsDescriptionInherited;
            bool isTgtInherited = tgtPropDef.IsDescriptionInherited;
            if (isSrcInherited && isTgtInherited)
            {
                if (srcDescription != tgtDescription)
                {
                    field.AddSubField(PlantToolsResources.DescriptionText, tgtDescription, srcDescription, SyncStatus.Modified);
                }
                else
                {
                    field.AddSubField(PlantToolsResources.DescriptionText, tgtDescription, srcDescription, SyncStatus.NotModified);
                }

            }
            else if (isSrcInherited && !isTgtInherited)
            {
                PropertyAttributeInfo tag = new PropertyAttributeInfo(PropertyAttributeInfo.PropertyAttributeType.Description, null);
                SyncItemField item = field.AddSubField(PlantToolsResources.DescriptionText, tgtDescription, srcDescription, SyncStatus.Deleted, tag);
                item.Remark = PlantToolsResources.AttributeDeleteRemark;
            }
            else if (!isSrcInherited && isTgtInherited)
            {
                PropertyAttributeInfo tag = new PropertyAttributeInfo(PropertyAttributeInfo.PropertyAttributeType.Description, srcDescription);
                SyncItemField item = field.AddSubField(PlantToolsResources.DescriptionText, tgtDescription, srcDescription, SyncStatus.Modified, tag);
                string remark = (srcDescription == tgtDescription) ? PlantToolsResources.AttributeOverwriteRemark : string.Empty;
                item.Remark = remark;
            }
            else
            {
                if (srcDescription != tgtDescription)
                {
                    PropertyAttributeInfo tag = new PropertyAttributeInfo(PropertyAttributeInfo.PropertyAttributeType.Description, srcDescription);
                    field.AddSubField(PlantToolsResources.DescriptionText, tgtDescription, srcDescription, SyncStatus.Modified, tag);
                }
                else
                {
                    field.AddSubField(PlantToolsResources.DescriptionText, tgtDescription, srcDescription, SyncStatus.NotModified);
                }
            }
        }

        private bool AreAcquisitionRulesEqual(Autodesk.ProcessPower.ProjectManager.Acquisition.PnPAcquisitionDefinition srcAcqDef, Autodesk.ProcessPower.ProjectManager.Acquisition.PnPAcquisitionDefinition tgtAcqDef)
        {
            // Rules are equal when the source property and the initialize-only flag match and the
            // relationship constraints are either both absent or agree on source role, target role
            // and relationship type.
            if (srcAcqDef.SourceProperty != tgtAcqDef.SourceProperty || srcAcqDef.InitializeOnly != tgtAcqDef.InitializeOnly)
            {
                return false;
            }
            if (srcAcqDef.RelationshipConstraint != null && tgtAcqDef.RelationshipConstraint != null)
            {
                if (srcAcqDef.RelationshipConstraint.SourceRoleName != tgtAcqDef.RelationshipConstraint.SourceRoleName ||
                    srcAcqDef.RelationshipConstraint.TargetRoleName != tgtAcqDef.RelationshipConstraint.TargetRoleName ||
                    srcAcqDef.RelationshipConstraint.RelationshipTypeName != tgtAcqDef.RelationshipConstraint.RelationshipTypeName)
                {
                    return false;
                }
            }
            else if (srcAcqDef.RelationshipConstraint != tgtAcqDef.RelationshipConstraint)
            {
                // A constraint on one side only makes the rules unequal.
                return false;
            }
            return true;
        }

        private void SyncPropertyAttributes(IClassPropertyDefinition srcPropDef, IClassPropertyDefinition tgtPropDef, SyncItemField field)
        {
            // First ensures the needed selection lists exist in the target, then applies each
            // tagged subfield. Untagged rows, such as differences in inherited values, change
            // nothing.
            Autodesk.ProcessPower.ProjectManager.Project srcProject = _prjSyncer.SourceProject.PnIdProjectPart;
            Autodesk.ProcessPower.ProjectManager.Project tgtProject = _prjSyncer.TargetProject.PnIdProjectPart;
            AddListsIfNeeded(srcPropDef);
            foreach (SyncItemField subItem in field.SubFields)
            {
                PropertyAttributeInfo attrTag = subItem.Tag as PropertyAttributeInfo;
                if (attrTag != null)
                {
                    switch (attrTag.PropertyAttribute)
                    {
                        case PropertyAttributeInfo.PropertyAttributeType.Description:
                            if (subItem.Status == SyncStatus.Modified || subItem.Status == SyncStatus.New)
                            {
                                // New and Modified both write the source value; a Deleted row
                                // removes the target's own attribute so it is inherited again.
                                tgtPropDef.Description = attrTag.NewValue as string;
                            }
                            else if (subItem.Status == SyncStatus.Deleted)
                            {
                                tgtPropDef.RemoveDescriptionAttribute();
                            }
                            break;
                        case PropertyAttributeInfo.PropertyAttributeType.Hidden:
                            if (subItem.Status == SyncStatus.Modified || subItem.Status == SyncStatus.New)
                            {
                                tgtPropDef.Hidden = (bool)attrTag.NewValue;
                            }
                            else if (subItem.Status == SyncStatus.Deleted)
                            {
                                tgtPropDef.RemoveHiddenAttribute();
                            }
                            break;
                        case PropertyAttributeInfo.PropertyAttributeType.ReadOnly:
                            if (subItem.Status == SyncStatus.Modified || subItem.Status == SyncStatus.New)
                            {
                                tgtPropDef.ReadOnly = (bool)attrTag.NewValue;
                            }
                            else if (subItem.Status == SyncStatus.Deleted)
                            {
                                tgtPropDef.RemoveReadOnlyAttribute();
                            }
                            break;
                        case PropertyAttributeInfo.PropertyAttributeType.DefaultValue:
                            if (subItem.Status == SyncStatus.Modified || subItem.Status == SyncStatus.New)
                            {
                                tgtPropDef.DefaultValue = attrTag.NewValue as string;
                            }
                            else if (subItem.Status == SyncStatus.Deleted)
                            {
                                tgtPropDef.RemoveDefaultValueAttribute();
                            }
                            break;
                        case PropertyAttributeInfo.PropertyAttributeType.SelectionList:
                            if (subItem.Status == SyncStatus.Modified || subItem.Status == SyncStatus.New)
                            {
                                tgtPropDef.SetPicklistName(attrTag.NewValue as string);
                            }
                            else if (subItem.Status == SyncStatus.Deleted)
                            {
                                tgtPropDef.RemovePicklistAttribute();
                            }
                            break;
                        case PropertyAttributeInfo.PropertyAttributeType.DisplayName:
                            if (subItem.Status == SyncStatus.Modified || subItem.Status == SyncStatus.New)
                            {
                                // The localized string table entry is written as well as
                                // DisplayName; this attribute has no delete branch.
                                _prjSyncer.TargetProject.SetOrAddLocalizedString(Autodesk.ProcessPower.Common.AppStringTableReader.StringTableType.Class, tgtPropDef.ClassDefinition.Name, tgtPropDef.Name, attrTag.NewValue as string);
                                tgtPropDef.DisplayName = attrTag.NewValue as string;
                            }
                            break;
                        case PropertyAttributeInfo.PropertyAttributeType.Acquisition:
                            {
                                // The source rule is read again from the source project instead of
                                // being taken from the tag.
                                Autodesk.ProcessPower.ProjectManager.Acquisition.PnPAcquisitionDefinition srcAcqDef = GetAcquisitionDefinition(srcProject, srcPropDef);
                                Autodesk.ProcessPower.ProjectManager.Acquisition.PnPObjectProperty targetProp = new Autodesk.ProcessPower.ProjectManager.Acquisition.PnPObjectProperty(tgtPropDef.ClassDefinition.Name, tgtPropDef.Name);
                                Autodesk.ProcessPower.ProjectManager.Acquisition.PnPAcquisitionDefinition tgtAcqDef = GetAcquisitionDefinition(tgtProject, tgtPropDef);
                                // A Modified rule replaces the target's: the old definition is
                                // removed, then the source one is set. Deleted removes only while
                                // the target still has a rule.
                                if (subItem.Status == SyncStatus.Modified)
                                {
                                    tgtProject.RemoveAcquisitionDefinition(targetProp);
                                    tgtProject.SetAcquisitionSource(srcAcqDef.TargetProperty, srcAcqDef.SourceProperty, srcAcqDef.InitializeOnly, srcAcqDef.RelationshipConstraint);
                                }
                                else if (subItem.Status == SyncStatus.New)
                                {
                                    tgtProject.SetAcquisitionSource(srcAcqDef.TargetProperty, srcAcqDef.SourceProperty, srcAcqDef.InitializeOnly, srcAcqDef.RelationshipConstraint);
                                }
                                else if (subItem.Status == SyncStatus.Deleted && tgtAcqDef != null)
                                {
                                    tgtProject.RemoveAcquisitionDefinition(targetProp);
                                }
                                break;
                            }
                        default:
                            break;
                    }
                }
            }
        }

        private static void RemoveSymbolsList(Autodesk.ProcessPower.ProjectManager.Project prj, PnPDatabase pnpDB, string className, string deletedProp)
        {
            // Starting from the class table and going through every derived table, removes the
            // symbol pick list on the column when the column is a pick list of the symbol kind.
            // The list name is built from the table and column names. The recursion stops at a
            // table that lacks the column.
            PnPTable table = pnpDB.Tables[className];
            if (table.AllColumns.Contains(deletedProp))
            {
                PnPColumn column = table.AllColumns[deletedProp];
                if (column != null)
                {
                    string columnName = column.Name;
                    if (!string.IsNullOrEmpty(columnName))
                    {
                        // Both attribute checks compare without case; a regular pick list column
                        // is left alone.
                        if (string.Compare(table.GetColumnAttribute(columnName, "type"), "PnPPickListType", true) == 0)
                        {
                            if (string.Compare(table.GetColumnAttribute(columnName, "pickListType"), Autodesk.ProcessPower.ProjectManager.Project.PicklistSymbol, true) == 0)
                            {
                                string symbolicPicklistName = Autodesk.ProcessPower.ProjectManager.SymbolPicklists.PnPSymbolPicklistHelper.GetPicklistName(table.Name, columnName);
                                prj.Picklists.Remove(symbolicPicklistName);
                            }
                        }
                        StringCollection derivedTableNames = table.DerivedTables;
                        foreach (string derivedTableName in derivedTableNames)
                        {
                            RemoveSymbolsList(prj, pnpDB, derivedTableName, deletedProp);
                        }
                    }
                }
            }
        }

        private static IClassDefinition FindClass(ReadOnlyCollection<IClassDefinition> collection, String name)
        {
            // Linear search by exact, case-sensitive name; a null collection or no match gives
            // null.
            if (collection == null)
            {
                return null;
            }
            foreach (IClassDefinition cls in collection)
            {
                if (cls.Name == name)
                    return cls;
            }

            return null;
        }

        /// <summary>
        /// Performs the presync for Tags that already present in the target project
        /// </summary>
        private void PresyncTagAttributes(String className, string tagName, SyncItemField field)
        {
            // Compares description, flag value and format string of a tag that exists in both
            // symbol style databases. Each difference adds a Modified subfield without a tag.
            Autodesk.AutoCAD.DatabaseServices.Database srcSymbolDb = _prjSyncer.SourceProject.SymbolStyleDb;
            Autodesk.AutoCAD.DatabaseServices.Database tgtSymbolDb = _prjSyncer.TargetProject.SymbolStyleDb;

            // The tag formats are read while these transactions are open; the getter commits its
            // own transaction into them.
            var srcTr = srcSymbolDb.TransactionManager.StartTransaction();
            var tgtTr = tgtSymbolDb.TransactionManager.StartTransaction();
            try
            {
                TagFormat srcTag = StyleTagUtils.GetTagFormat(srcSymbolDb, tagName);
                TagFormat tgtTag = StyleTagUtils.GetTagFormat(tgtSymbolDb, tagName);
                // A tag missing from either database raises ArgumentException, which is logged and
                // rethrown along with any other failure.
                if (srcTag == null || tgtTag == null)
                {
                    throw new System.ArgumentException("Invalid tagName", "tagName");
                }

                if (srcTag.Description != tgtTag.Description)
                {
                    field.AddSubField(PlantToolsResources.DescriptionText, tgtTag.Description, srcTag.Description, SyncStatus.Modified);
                }
                if (srcTag.FlagValue != tgtTag.FlagValue)
                {
                    field.AddSubField(PlantToolsResources.FlagValueText, tgtTag.FlagValue.ToString(), srcTag.FlagValue.ToString(), SyncStatus.Modified);
                }
                if (srcTag.FormatString != tgtTag.FormatString)
                {
                    field.AddSubField(PlantToolsResources.TagFormatText, tgtTag.FormatString, srcTag.FormatString, SyncStatus.Modified);
                }
            }
            catch (System.Exception ex)
            {
                Log.Error("[PresyncTagAttributes] - exception", ex);
                throw;
            }
            finally
            {
                // Both transactions end here whether the comparison succeeded or threw, target
                // first.
                tgtTr.Dispose();
                srcTr.Dispose();
            }
        }

        private static void PresyncStyles(String styleName, StyleType type, Autodesk.AutoCAD.DatabaseServices.Database srcDb, Autodesk.AutoCAD.DatabaseServices.Database tgtDb, SyncItemField field)
        {
            // The styles and the objects they refer to are read while these transactions are
            // open; the getters commit their own transactions into them.
            var srcTr = srcDb.TransactionManager.StartTransaction();
            var tgtTr = tgtDb.TransactionManager.StartTransaction();
            try
            {
                // Loads the style of that name and kind from both databases; a missing style
                // throws ArgumentException, which is logged and rethrown.
                Autodesk.ProcessPower.Styles.Style styleOfSource = StyleTagUtils.GetStyleDBObject(srcDb, type, styleName);
                Autodesk.ProcessPower.Styles.Style styleOfTarget = StyleTagUtils.GetStyleDBObject(tgtDb, type, styleName);
                if (styleOfSource == null || styleOfTarget == null)
                {
                    throw new System.ArgumentException("Invalid styleName", "styleName");
                }

                // Styles of different runtime types are not compared and add no rows.
                if (styleOfSource.GetType() != styleOfTarget.GetType())
                {
                    return;
                }
                if (styleOfSource is AssetStyle)
                {
                    AssetStyle assetStyleOfSource = styleOfSource as AssetStyle;
                    // The target style is passed first, so every row shows the target value as old
                    // and the source value as new.
                    Presync(styleOfTarget as AssetStyle, assetStyleOfSource, field);
                }
                else if (styleOfSource is LineStyle)
                {
                    LineStyle lineStyleOfSource = styleOfSource as LineStyle;
                    Presync(styleOfTarget as LineStyle, lineStyleOfSource, field);
                }
                else if (styleOfSource is AnnotationStyle)
                {
                    AnnotationStyle annoStyleOfSource = styleOfSource as AnnotationStyle;
                    Presync(styleOfTarget as AnnotationStyle, annoStyleOfSource, field);
                }
            }
            catch (System.Exception ex)
            {
                Log.Error("[AreStylesEqual] - exception", ex);
                throw;
            }
            finally
            {
                tgtTr.Dispose();
                srcTr.Dispose();
            }
        }

        private static void Presync(Autodesk.ProcessPower.Styles.AssetStyle assetStyle1, Autodesk.ProcessPower.Styles.AssetStyle assetStyle2, SyncItemField field)
        {
            // The cast selects the Style overload, so the common settings are compared before the
            // asset-specific ones.
            Presync(assetStyle1 as Autodesk.ProcessPower.Styles.Style, assetStyle2, field);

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

            // A change of AutoNozzle ends the comparison; the nozzle style is compared only when
            // both styles have AutoNozzle on.
            if (assetStyle1.AutoNozzle != assetStyle2.AutoNozzle)
            {
                field.AddSubField(PlantToolsResources.AutoNozzleText, assetStyle1.AutoNozzle.ToString(), assetStyle2.AutoNozzle.ToString(), SyncStatus.Modified);
                return;
            }
            if (assetStyle1.AutoNozzle == true)
            {
                // With both ids set, the referenced nozzle styles are compared by name; if either
                // cannot be loaded as an asset style, an error is logged and the method returns.
                // With an id unset on either side, the raw ids are compared.
                if (assetStyle1.AutoNozzleStyleId != ObjectId.Null && assetStyle2.AutoNozzleStyleId != ObjectId.Null)
                {
                    Autodesk.ProcessPower.Styles.AssetStyle srcAutoNozzle = StyleTagUtils.GetDBObject(assetStyle1.Database, assetStyle1.AutoNozzleStyleId) as Autodesk.ProcessPower.Styles.AssetStyle;
                    Autodesk.ProcessPower.Styles.AssetStyle tgtAutoNozzle = StyleTagUtils.GetDBObject(assetStyle2.Database, assetStyle2.AutoNozzleStyleId) as Autodesk.ProcessPower.Styles.AssetStyle;
                    if (srcAutoNozzle != null && tgtAutoNozzle != null)
                    {
                        if (srcAutoNozzle.Name != tgtAutoNozzle.Name)
                        {
                            field.AddSubField(PlantToolsResources.AutoNozzleStyleText, srcAutoNozzle.Name, tgtAutoNozzle.Name, SyncStatus.Modified);
                        }
                    }
                    else
                    {
                        Log.Error("autonozzle1 or autonozzle2 is null");
                        return;
                    }
                }
                else if (assetStyle1.AutoNozzleStyleId != assetStyle2.AutoNozzleStyleId)
                {
                    field.AddSubField(PlantToolsResources.AutoNozzleStyleText, assetStyle1.AutoNozzleStyleId.ToString(), assetStyle2.AutoNozzleStyleId.ToString(), SyncStatus.Modified);
                }
            }
        }

        private static void Presync(Autodesk.ProcessPower.Styles.Style style1, Autodesk.ProcessPower.Styles.Style style2, SyncItemField field)
        {
            // Compares the settings shared by all style kinds. Linetype and layer references are
            // resolved and compared by name, and a reference present on one side only gives a row
            // with an empty name on the other.
            if (style1.Color != style2.Color)
            {
                // The row shows each color's display name, while the comparison itself uses the
                // color values.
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
                // This row label is a literal string, not a resource.
                field.AddSubField("Plot Style", style1.PlotStyleName, style2.PlotStyleName, SyncStatus.Modified);
            }
            Autodesk.AutoCAD.DatabaseServices.LinetypeTableRecord linetype1 = null;
            if (style1.LinetypeId != ObjectId.Null)
            {
                linetype1 = StyleTagUtils.GetDBObject(style1.Database, style1.LinetypeId) as Autodesk.AutoCAD.DatabaseServices.LinetypeTableRecord;
            }
            Autodesk.AutoCAD.DatabaseServices.LinetypeTableRecord linetype2 = null;
            if (style2.LinetypeId != ObjectId.Null)
            {
                linetype2 = StyleTagUtils.GetDBObject(style2.Database, style2.LinetypeId) as Autodesk.AutoCAD.DatabaseServices.LinetypeTableRecord;
            }
            if (linetype1 != null && linetype2 != null)
            {
                // Equals binds to the private static overload for LinetypeTableRecord, which
                // compares names, not object identity.
                if (!Equals(linetype1, linetype2))
                {
                    field.AddSubField(PlantToolsResources.LineTypeText, linetype1.Name, linetype2.Name, SyncStatus.Modified);
                }
            }
            else if (linetype1 != linetype2)
            {
                string text1 = (linetype1 != null) ? linetype1.Name : string.Empty;
                string text2 = (linetype2 != null) ? linetype2.Name : string.Empty;
                field.AddSubField(PlantToolsResources.LineTypeText, text1, text2, SyncStatus.Modified);
            }
            Autodesk.AutoCAD.DatabaseServices.LayerTableRecord layer1 = null;
            if (style1.LayerId != ObjectId.Null)
            {
                layer1 = StyleTagUtils.GetDBObject(style1.Database, style1.LayerId) as Autodesk.AutoCAD.DatabaseServices.LayerTableRecord;
            }
            Autodesk.AutoCAD.DatabaseServices.LayerTableRecord layer2 = null;
            if (style2.LayerId != ObjectId.Null)
            {
                layer2 = StyleTagUtils.GetDBObject(style2.Database, style2.LayerId) as Autodesk.AutoCAD.DatabaseServices.LayerTableRecord;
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
                string text1 = (layer1 != null) ? layer1.Name : string.Empty;
                string text2 = (layer2 != null) ? layer2.Name : string.Empty;
                field.AddSubField(PlantToolsResources.LayerText, text1, text2, SyncStatus.Modified);
            }
        }

        private static void Presync(Autodesk.ProcessPower.Styles.AnnotationStyle annoStyle1, Autodesk.ProcessPower.Styles.AnnotationStyle annoStyle2, SyncItemField field)
        {
            Presync(annoStyle1 as Autodesk.ProcessPower.Styles.Style, annoStyle2, field);

            // Compares the annotation-specific settings after the common ones, target first.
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

        private static void Presync(Autodesk.ProcessPower.Styles.LineStyle lineStyle1, Autodesk.ProcessPower.Styles.LineStyle lineStyle2, SyncItemField field)
        {
            Presync(lineStyle1 as Autodesk.ProcessPower.Styles.Style, lineStyle2, field);

            // Compares the line-specific settings. The flow arrow and multiline style references
            // are resolved as asset styles and compared by name, and a reference present on one
            // side only gives an empty name on the other.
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
            Autodesk.ProcessPower.Styles.AssetStyle assetStyle1 = null;
            if (lineStyle1.FlowArrowStyleId != ObjectId.Null)
            {
                assetStyle1 = StyleTagUtils.GetDBObject(lineStyle1.Database, lineStyle1.FlowArrowStyleId) as Autodesk.ProcessPower.Styles.AssetStyle;
            }
            Autodesk.ProcessPower.Styles.AssetStyle assetStyle2 = null;
            if (lineStyle2.FlowArrowStyleId != ObjectId.Null)
            {
                assetStyle2 = StyleTagUtils.GetDBObject(lineStyle2.Database, lineStyle2.FlowArrowStyleId) as Autodesk.ProcessPower.Styles.AssetStyle;
            }
            if (assetStyle1 != null && assetStyle2 != null)
            {
                if (assetStyle1.Name != assetStyle2.Name)
                {
                    field.AddSubField(PlantToolsResources.FlowArrowStyleText, assetStyle1.Name, assetStyle2.Name, SyncStatus.Modified);
                }
            }
            else if (assetStyle1 != assetStyle2)
            {
                string text1 = (assetStyle1 != null) ? assetStyle1.Name : string.Empty;
                string text2 = (assetStyle2 != null) ? assetStyle2.Name : string.Empty;
                field.AddSubField(PlantToolsResources.FlowArrowStyleText, text1, text2, SyncStatus.Modified);
            }
            Autodesk.ProcessPower.Styles.AssetStyle assetStyleMline1 = null;
            if (lineStyle1.MlineStyleId != ObjectId.Null)
            {
                assetStyleMline1 = StyleTagUtils.GetDBObject(lineStyle1.Database, lineStyle1.MlineStyleId) as Autodesk.ProcessPower.Styles.AssetStyle;
            }
            Autodesk.ProcessPower.Styles.AssetStyle assetStyleMline2 = null;
            if (lineStyle2.MlineStyleId != ObjectId.Null)
            {
                assetStyleMline2 = StyleTagUtils.GetDBObject(lineStyle2.Database, lineStyle2.MlineStyleId) as Autodesk.ProcessPower.Styles.AssetStyle;
            }
            if (assetStyleMline1 != null && assetStyleMline2 != null)
            {
                if (assetStyleMline1.Name != assetStyleMline2.Name)
                {
                    field.AddSubField(PlantToolsResources.MlineStyleText, assetStyleMline1.Name, assetStyleMline2.Name, SyncStatus.Modified);
                }
            }
            else if (assetStyleMline1 != assetStyleMline2)
            {
                string text1 = (assetStyleMline1 != null) ? assetStyleMline1.Name : string.Empty;
                string text2 = (assetStyleMline2 != null) ? assetStyleMline2.Name : string.Empty;
                field.AddSubField(PlantToolsResources.MlineStyleText, text1, text2, SyncStatus.Modified);
            }
        }

        /// <summary>
        /// Two table records count as equal when their names match, which lets records from
        /// different databases be compared.
        /// </summary>
        private static bool Equals(Autodesk.AutoCAD.DatabaseServices.LinetypeTableRecord linetype1, Autodesk.AutoCAD.DatabaseServices.LinetypeTableRecord linetype2)
        {
            return linetype1.Name == linetype2.Name;
        }

        private static bool Equals(Autodesk.AutoCAD.DatabaseServices.LayerTableRecord layer1, Autodesk.AutoCAD.DatabaseServices.LayerTableRecord layer2)
        {
            return layer1.Name == layer2.Name;
        }

        private static bool Equals(Autodesk.ProcessPower.Styles.AssetStyle assetStyle1, Autodesk.ProcessPower.Styles.AssetStyle assetStyle2)
        {
            return assetStyle1.Name == assetStyle2.Name;
        }

        private bool IsClassesAttributesSynched
        {
            // When class attributes are overwritten, in-use tags, annotations and symbols are
            // offered for deletion too.
            get { return (_syncInfo as PidClassesSyncInfo).Classes.OverwriteExistingItems; }
        }

        private bool AreMissingSymbolsAdded
        {
            // When set, an explicit graphical style may be proposed even if the target does not
            // offer it yet.
            get { return (_syncInfo as PidClassesSyncInfo).SymbolsAndLines.AddMissingItems; }
        }

        private bool AreMissingAnnotationsAdded
        {
            get { return (_syncInfo as PidClassesSyncInfo).Annotations.AddMissingItems; }
        }

        private bool AreMissingTagsAdded
        {
            get { return (_syncInfo as PidClassesSyncInfo).Tags.AddMissingItems; }
        }

        private Autodesk.ProcessPower.ProjectManager.Acquisition.PnPAcquisitionDefinition GetAcquisitionDefinition(Autodesk.ProcessPower.ProjectManager.Project project, IClassPropertyDefinition propDef)
        {
            // Scans every acquisition definition of the project and returns the first whose target
            // property matches the class and property name; null when there is none or the list is
            // null.
            List<Autodesk.ProcessPower.ProjectManager.Acquisition.PnPAcquisitionDefinition> acqDefs = project.GetAcquisitionDefinitions();
            if (acqDefs != null)
            {
                foreach (Autodesk.ProcessPower.ProjectManager.Acquisition.PnPAcquisitionDefinition acqDef in acqDefs)
                {
                    if (acqDef.TargetProperty.ClassName == propDef.ClassDefinition.Name &&
                        acqDef.TargetProperty.PropertyName == propDef.Name)
                    {
                        return acqDef;
                    }
                }
            }
            return null;
        }

        #endregion
    }
}
