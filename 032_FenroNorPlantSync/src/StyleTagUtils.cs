/*
 * Reads, copies, synchronizes and erases plant style and tag-format objects kept in
 * sub-dictionaries under the "Autodesk_PNP" entry of a drawing's named-objects dictionary, moving
 * them from a source Database to a target Database. CopyStyle and CopyTag clone the object into
 * the target dictionary with WblockCloneObjects and set its name, then call SyncStyle or SyncTag,
 * which open the same-named target object and overwrite its properties from the source. The
 * property copies remap referenced objects (line type, layer, mline, flow-arrow and auto-nozzle
 * styles) by name in the target, reusing a match or cloning the source object in. The public copy
 * and sync methods hold a source transaction open around lookups that commit nested transactions
 * and return opened objects, so those objects stay usable until the outer transaction ends. Most
 * lookup helpers log failures and return null, an empty collection or ObjectId.Null, while the
 * copy, sync and remove methods pass failures on to the caller.
 */
using System;
using System.Collections.Specialized;
using FenroNor.PlantSyncCommon;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources.Resources;
using log4net;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.ProcessPower.Styles;
using Autodesk.ProcessPower.TagFormats;

namespace FenroNor.PlantSync
{
    public static partial class StyleTagUtils
    {

        #region Logging Instance

        /// <summary>
        /// Gets a logger instance
        /// </summary>
        static ILog Log {
            get {
                // Fetched from LogHelper on every access; the class keeps no logger field of its
                // own.
                return LogHelper.Log();
            }
        }
        #endregion // Logging Instance

        /// <summary>
        /// Names of the symbol styles whose ClassName equals className exactly, read from the
        /// symbol style dictionary through GetClassStyleNames; empty when the lookup fails at the
        /// start.
        /// </summary>
        public static StringCollection GetClassSymbolNames(Database db, String className)
        {
            return GetClassStyleNames(db, className, StyleType.Symbol);
        }

        /// <summary>
        /// Same as GetClassSymbolNames but reads the 2D annotation style dictionary.
        /// </summary>
        public static StringCollection GetClassAnnotationNames(Database db, String className)
        {
            return GetClassStyleNames(db, className, StyleType.Annotation);
        }

        /// <summary>
        /// Same as GetClassSymbolNames but reads the 3D annotation style dictionary.
        /// </summary>
        public static StringCollection GetClass3DAnnotationNames(Database db, String className)
        {
            return GetClassStyleNames(db, className, StyleType.P3DAnnotation);
        }

        /// <summary>
        /// Scans every entry of the tag-format dictionary and keeps the Name of each TagFormat
        /// whose ClassName equals className under ordinary case-sensitive string equality. Entries
        /// that are not TagFormat objects are skipped. Because names is created before the try, an
        /// exception partway through the loop is logged and the names gathered up to that point are
        /// still returned.
        /// </summary>
        public static StringCollection GetClassTagNames(Database db, String className)
        {
            StringCollection names = new StringCollection();

            try {
                // Read-only lookup, so the transaction is disposed without Commit; nothing in the
                // drawing was changed.
                using (Transaction tr = db.TransactionManager.StartTransaction()) {
                    DBDictionary namedObjects = (DBDictionary)tr.GetObject(db.NamedObjectsDictionaryId, OpenMode.ForRead);
                    DBDictionary acadPNPDict = (DBDictionary)tr.GetObject(namedObjects.GetAt("Autodesk_PNP"), OpenMode.ForRead);
                    DBDictionary pnpTagFormatDict = (DBDictionary)tr.GetObject(acadPNPDict.GetAt("PNP_TAGFORMAT"), OpenMode.ForRead);
                    foreach (DBDictionaryEntry ent in pnpTagFormatDict) {
                        TagFormat tagFormat = tr.GetObject(pnpTagFormatDict.GetAt(ent.Key), OpenMode.ForRead, false) as TagFormat;
                        if (tagFormat != null && className == tagFormat.ClassName) {
                            names.Add(tagFormat.Name);
                        }
                    }
                }
            }
            catch (System.Exception e) {
                Log.Error("[GetClassTagNames] - exception", e);
            }

            return names;
        }


        /// <summary>
        /// Overwrites an existing target style of the same name and type with the source style's
        /// settings; it never creates one. overwriteBlock copies the source symbol block into the
        /// target first, and overwriteAttributes copies properties through the asset, line or
        /// annotation branch chosen by the source style's runtime type. A target entry that opens
        /// as something other than a Style, or whose Name differs from the key, is left untouched
        /// and both transactions still commit.
        /// </summary>
        public static void SyncStyle(String styleName, StyleType type, Database srcDb, Database tgtDb,
            bool overwriteAttributes, Boolean overwriteBlock)
        {
            // Started before GetStyleDBObject so that the source style, returned from that
            // method's committed nested transaction, stays open for the whole method; the finally
            // disposes it whatever the outcome.
            Transaction srcTr = srcDb.TransactionManager.StartTransaction();
            try {
                Style srcStyle = GetStyleDBObject(srcDb, type, styleName);
                if (srcStyle == null) {
                    // Thrown inside the try, so the general catch below logs it and wraps it in a
                    // PlantSyncException.
                    throw new ArgumentException("Invalid style name", "styleName");
                }

                using (Transaction tr = tgtDb.TransactionManager.StartTransaction()) {
                    DBDictionary namedObjects = (DBDictionary)tr.GetObject(tgtDb.NamedObjectsDictionaryId, OpenMode.ForRead);
                    DBDictionary acadPNPDict = (DBDictionary)tr.GetObject(namedObjects.GetAt("Autodesk_PNP"), OpenMode.ForRead);
                    string dictName = GetDictionaryName(type);
                    DBDictionary pnpStyleDict = (DBDictionary)tr.GetObject(acadPNPDict.GetAt(dictName), OpenMode.ForRead);
                    // Looked up by dictionary key; the Name comparison below also skips an entry
                    // whose stored name differs from the key it sits under.
                    Style tgtStyle = tr.GetObject(pnpStyleDict.GetAt(styleName), OpenMode.ForRead, false) as Style;
                    if (tgtStyle != null && styleName == tgtStyle.Name) {
                        // The tgtStyle exists

                        // process symbol name only if the block table record id is not null 
                        //      and the overwrite option has been selected
                        if (overwriteBlock &&
                            !String.IsNullOrEmpty(srcStyle.SymbolName) &&
                            srcStyle.BlockTableRecord != ObjectId.Null) {
                            // Check the block name in the styles
                            // Copy the symbol block
                            if (!DoesBlockTableRecordExist(srcDb, srcStyle.SymbolName)) {
                                // The style names a block that the source block table lacks; as a
                                // PlantSyncException it passes through the first catch without
                                // being wrapped again.
                                throw new PlantSyncException(
                                    String.Format(PlantToolsResources.Msg_FailedToSyncSymbol_InvalidBlockName, srcStyle.SymbolName, srcStyle.Name));
                            }
                            else {
                                // CopyBlock is given only the block name and the two databases;
                                // the target style's own block reference is not changed by this
                                // method.
                                ProjectSymbolStyleUtils.CopyBlock(srcStyle.SymbolName, srcDb, tgtDb);
                            }
                        }

                        // process attributes
                        if (overwriteAttributes) {
                            // The first type test that matches the source style decides which
                            // property set is copied; a source style matching none of the three
                            // gets no attribute copy.
                            if(srcStyle is AssetStyle){
                                AssetStyle srcAssetStyle = srcStyle as AssetStyle;
                                AssetStyle tgtAssetStyle = tgtStyle as AssetStyle;
                                // The target was opened ForRead, so it is upgraded for the
                                // property copy and downgraded afterwards, leaving it read-only
                                // for the rest of the transaction; the same pattern repeats in
                                // each branch.
                                tgtAssetStyle.UpgradeOpen();
                                SyncAssetStyle(srcAssetStyle, tgtAssetStyle);
                                tgtAssetStyle.DowngradeOpen();
                                
                            }
                            else if(srcStyle is LineStyle){
                                LineStyle srcLineStyle = srcStyle as LineStyle;
                                LineStyle tgtLineStyle = tgtStyle as LineStyle;
                                tgtLineStyle.UpgradeOpen();
                                SyncLineStyle(srcLineStyle, tgtLineStyle);
                                tgtLineStyle.DowngradeOpen();
                            }
                            else if(srcStyle is AnnotationStyle){
                                AnnotationStyle srcAnnoStyle = srcStyle as AnnotationStyle;
                                AnnotationStyle tgtAnnoStyle = tgtStyle as AnnotationStyle;
                                tgtAnnoStyle.UpgradeOpen();
                                SyncAnnotationStyle(srcAnnoStyle, tgtAnnoStyle);
                                tgtAnnoStyle.DowngradeOpen();
                            }
                        }
                    }

                    // Target changes are committed before the source transaction, also when the
                    // target entry was not a matching Style and nothing was written.
                    tr.Commit();
                }
                srcTr.Commit();
            }
            catch (PlantSyncException pe) {                
                // Caught first so a PlantSyncException is logged and rethrown as-is instead of
                // being wrapped a second time by the general handler below.
                Log.Error("[SyncSymbol] - PS exception. Style name: " + styleName, pe);
                throw;
            }
            catch (System.Exception e) {                
                Log.Error("[SyncSymbol] - exception. Style name: " + styleName, e);
                // Any other failure, including the ArgumentException for a missing source style,
                // becomes a PlantSyncException that keeps the original as its inner exception.
                throw new PlantSyncException(String.Format("Failed to synchronize style {0}", styleName), e);
            }
            finally {
                // Disposing after Commit only releases the transaction; disposing it uncommitted
                // on the error paths aborts it.
                srcTr.Dispose();
            }
        }

        /// <summary>
        /// Copies ClassName, Description, FlagValue and FormatString from the source tag format
        /// onto the target tag format stored under the same key, and never creates a missing
        /// target. When the key opens as something other than a TagFormat, both transactions commit
        /// and the method ends by logging that the tag was not found. Exceptions are logged and
        /// rethrown unchanged.
        /// </summary>
        public static void SyncTag(String tagName, Database srcDb, Database tgtDb)
        {
            // Keeps the TagFormat returned by GetTagFormat open until this method finishes.
            Transaction srcTr = srcDb.TransactionManager.StartTransaction();
            try {
                    TagFormat srcTagFormat = GetTagFormat(srcDb, tagName);
                    if (srcTagFormat == null) {
                        // Thrown inside the try, so the catch below logs it and rethrows it
                        // unchanged.
                        throw new ArgumentException("Invalid tag name", "srcTagFormat");
                    }

                    using (Transaction tr = tgtDb.TransactionManager.StartTransaction()) {
                        DBDictionary namedObjects = (DBDictionary)tr.GetObject(tgtDb.NamedObjectsDictionaryId, OpenMode.ForRead);
                        DBDictionary acadPNPDict = (DBDictionary)tr.GetObject(namedObjects.GetAt("Autodesk_PNP"), OpenMode.ForRead);
                        DBDictionary pnpTagFormatDict = (DBDictionary)tr.GetObject(acadPNPDict.GetAt("PNP_TAGFORMAT"), OpenMode.ForRead);
                        TagFormat tgtTagFormat = tr.GetObject(pnpTagFormatDict.GetAt(tagName), OpenMode.ForRead, false) as TagFormat;
                        if (tgtTagFormat != null) {
                            // Opened ForRead above, so it is upgraded for SyncTagFormat and
                            // downgraded once the fields are copied.
                            tgtTagFormat.UpgradeOpen();
                            SyncTagFormat(srcTagFormat, tgtTagFormat);
                            tgtTagFormat.DowngradeOpen();
                            // Both transactions are committed here because the early return skips
                            // the commits further down; the finally still disposes srcTr.
                            tr.Commit();
                            srcTr.Commit();
                            return;
                        }

                        tr.Commit();
                    }
                    srcTr.Commit();
            }
            catch(System.Exception e) {
                Log.Error("[SyncTag] - exception", e);
                throw;
            }
            finally {
                srcTr.Dispose();
            }
            // Reached only when no exception occurred and the early return above was not taken,
            // meaning the key did not yield a TagFormat.
            Log.Error("[SyncTag] - Tag was not found: " + tagName);
        }

        /// <summary>
        /// Copy a style from a source database to a target database
        /// </summary>
        /// <param name="styleName"></param>
        /// <param name="type"></param>
        /// <param name="srcDb"></param>
        /// <param name="tgtDb"></param>
        public static void CopyStyle(String styleName, StyleType type, Database srcDb, Database tgtDb)
        {
            // Three steps run in order: remove a same-named target style that belongs to another
            // class, then copy the symbol block and clone the style into the target dictionary,
            // then call SyncStyle to copy properties and remap referenced objects. srcTr keeps the
            // source style returned by GetStyleDBObject open across all three.
            Transaction srcTr = srcDb.TransactionManager.StartTransaction();
            try {
                Style srcStyle = GetStyleDBObject(srcDb, type, styleName);
                if (srcStyle == null) {
                    throw new ArgumentException("Invalid style name: " + styleName, "styleName");
                }

                // Erasing the existing style
                using (Transaction tr = tgtDb.TransactionManager.StartTransaction()) {
                    // Opened ForRead through this method's transaction; GetDictionary logs and
                    // returns null if any dictionary on the path cannot be opened.
                    DBDictionary styleDict = GetDictionary(tgtDb, tr, type, OpenMode.ForRead);

                    if (styleDict.Contains(styleName)) {
                        // Get the style
                        ObjectId styleId = styleDict.GetAt(styleName);
                        if (styleId.IsValid && !styleId.IsErased) {
                            Style tgtStyle = tr.GetObject(styleId, OpenMode.ForRead) as Style;
                            // Only a class mismatch causes removal. Example: source style of class
                            // "A" and a target style of the same name with class "B", so the
                            // target is erased; with class "A" on both it is kept, and the clone
                            // below runs with DuplicateRecordCloning.Ignore.
                            if (tgtStyle != null && tgtStyle.ClassName != srcStyle.ClassName) {
                                Log.DebugFormat(
                                    "A style with the same name '{0}' but for a different class exists and will be removed.", styleName);
                                // Both the style and its owning dictionary are upgraded to write
                                // before the Erase call.
                                tgtStyle.UpgradeOpen();
                                styleDict.UpgradeOpen();
                                tgtStyle.Erase();
                            }
                        }
                    }

                    // Committed in its own transaction so the erase is in place before the clone
                    // step writes into the same dictionary.
                    tr.Commit();

                }

                using(Transaction tr = tgtDb.TransactionManager.StartTransaction()){
                    // Copy the symbol block
                    if (!String.IsNullOrEmpty(srcStyle.SymbolName) &&
                        srcStyle.BlockTableRecord != ObjectId.Null) {
                        // Check the block name in the styles
                        if (!DoesBlockTableRecordExist(srcDb, srcStyle.SymbolName)) {
                            // The resource message takes the style name first and the block name
                            // second.
                            throw new PlantSyncException(
                                String.Format(PlantToolsResources.Msg_FailedToCopySymbol_InvalidBlockName,
                                srcStyle.Name,
                                srcStyle.SymbolName));
                        }
                        else{
                            ProjectSymbolStyleUtils.CopyBlock(srcStyle.SymbolName, srcDb, tgtDb);
                        }
                    }

                    // Clone the style to the target database
                    ObjectId tgtStyleId = CloneDBObject(srcStyle, GetDictionaryId(tgtDb, type));
                    // CloneDBObject logs and returns ObjectId.Null on failure; this plain
                    // exception is then caught by the general handler and rethrown with the symbol
                    // or annotation message.
                    if (tgtStyleId == ObjectId.Null) {
                        throw new System.Exception("Failed to copy style to target database");
                    }
                    // Opened ForWrite through tr, so the path and name changes below commit or
                    // abort together with it.
                    Style tgtStyle = tr.GetObject(tgtStyleId, OpenMode.ForWrite) as Style;
                    if (tgtStyle != null) {
                        // update target style symbol path
                        if (!string.IsNullOrEmpty(srcStyle.SymbolName)) {
                            // Only styles that carry a symbol name get SymbolPath, set to the
                            // target drawing's file name.
                            tgtStyle.SymbolPath = tgtDb.Filename;
                        }
                        // check for anonymous name and replace it with the source style name
                        if (srcStyle.Name.StartsWith("*")) {
                            // Names beginning with "*" are rejected after cloning; throwing
                            // disposes tr uncommitted, which aborts the changes made through it.
                            // Both annotation types get the annotation message, every other type
                            // the symbol message.
                            if (type == StyleType.Annotation || type == StyleType.P3DAnnotation) {
                                throw new PlantSyncException(
                                    String.Format(PlantToolsResources.Msg_FailedToCopyAnnotation_InvalidName,
                                    srcStyle.Name));
                            }
                            else {
                                throw new PlantSyncException(
                                    String.Format(PlantToolsResources.Msg_FailedToCopySymbol_InvalidName,
                                    srcStyle.Name));
                            }
                        }
                        // The clone's name is set explicitly from the source style's name.
                        tgtStyle.Name = srcStyle.Name;
                    }
                
                    tr.Commit();
                }

                // This call will update the style content especially to the line style content
                //      where the symbol block needs to be updated
                SyncStyle(styleName, type, srcDb, tgtDb, true, false);
                // Committed only after SyncStyle has run with attributes overwritten and the block
                // not copied a second time.
                srcTr.Commit();
            }
            catch (PlantSyncException pse) {
                // Logged and rethrown as-is, so callers see the specific PlantSyncException
                // message.
                Log.Error("[CopyStyle] - ps exception", pse);
                throw;
            }
            catch (System.Exception e) {
                Log.Error("[CopyStyle] - exception", e);
                // Other failures are wrapped in a plain System.Exception whose resource message
                // depends on type: either annotation type gets the annotation text, every other
                // type the symbol text.
                if (type == StyleType.Annotation || type == StyleType.P3DAnnotation) {
                    throw new System.Exception(
                        String.Format(PlantToolsResources.Msg_FailedToCopyAnnotation, styleName), e);
                }
                else {
                    throw new System.Exception(
                        String.Format(PlantToolsResources.Msg_FailedToCopySymbol, styleName), e);
                }
            }
            finally {
                srcTr.Dispose();
            }
        }

        /// <summary>
        /// Returns the name of the block table record, or null when the id opens as some other kind
        /// of object; an exception while opening is not caught here. The read-only transaction is
        /// left uncommitted.
        /// </summary>
        public static String GetBlockTableRecordName(Database db, ObjectId btrId)
        {
            using (Transaction tr = db.TransactionManager.StartTransaction()) {
                // Validate block table record object id
                BlockTableRecord btr = tr.GetObject(btrId, OpenMode.ForRead) as BlockTableRecord;
                if (btr != null) {
                    return btr.Name;
                }
            }
            return null;
        }

        /// <summary>
        /// Clones the source tag format into the target tag dictionary, sets the clone's Name from
        /// the source, commits, then calls SyncTag to copy the remaining fields. A missing source
        /// tag or a failed clone raises ArgumentException; every exception is logged and rethrown
        /// unchanged.
        /// </summary>
        public static void CopyTag(String tagName, Database srcDb, Database tgtDb)
        {
            Transaction srcTr = srcDb.TransactionManager.StartTransaction();
            try {
                    TagFormat srcTagFormat = GetTagFormat(srcDb, tagName);
                    if (srcTagFormat == null) {
                        throw new ArgumentException("Invalid tag name: " + tagName, "tagName");
                    }

                    using (Transaction tr = tgtDb.TransactionManager.StartTransaction()) {
                        // GetTagsDictionaryId returns only an id, used as the owner that the
                        // cloned tag format is added to.
                        ObjectId tgtTagId = CloneDBObject(srcTagFormat, GetTagsDictionaryId(tgtDb));
                        if (tgtTagId == ObjectId.Null) {
                            throw new ArgumentException("Failed to copy tag to tgt database");
                        }
                        TagFormat tgtTagFormat = tr.GetObject(tgtTagId, OpenMode.ForWrite) as TagFormat;
                        if (tgtTagFormat != null) {
                            // SyncTagFormat copies no name, so the name is set here before SyncTag
                            // runs.
                            tgtTagFormat.Name = srcTagFormat.Name;
                        }
                        tr.Commit();
                    }

                    // Runs after tr has committed, so SyncTag's own target transaction finds the
                    // new tag by its key.
                    SyncTag(tagName, srcDb, tgtDb);
                    srcTr.Commit();
            }
            catch (System.Exception e) {
                Log.Error("[CopyTag] - exception", e);
                throw;
            }
            finally {
                srcTr.Dispose();
            }
        }

        /// <summary>
        /// Finds a tag format by comparing each entry's Name with tagName instead of looking up the
        /// key, and returns the first match. The transaction is committed only on a match, so the
        /// object stays open under the caller's outer transaction; null is returned when nothing
        /// matches or on any logged exception.
        /// </summary>
        public static TagFormat GetTagFormat(Database db, String tagName)
        {
            try {
                using (Transaction tr = db.TransactionManager.StartTransaction()) {
                    DBDictionary namedObjects = (DBDictionary)tr.GetObject(db.NamedObjectsDictionaryId, OpenMode.ForRead);
                    DBDictionary acadPNPDict = (DBDictionary)tr.GetObject(namedObjects.GetAt("Autodesk_PNP"), OpenMode.ForRead);
                    DBDictionary pnpTagFormatDict = (DBDictionary)tr.GetObject(acadPNPDict.GetAt("PNP_TAGFORMAT"), OpenMode.ForRead);
                    foreach (DBDictionaryEntry ent in pnpTagFormatDict) {
                        TagFormat tagFormat = tr.GetObject(pnpTagFormatDict.GetAt(ent.Key), OpenMode.ForRead, false) as TagFormat;
                        if (tagFormat != null && tagFormat.Name == tagName) {
                            tr.Commit();
                            return tagFormat;
                        }
                    }
                }
            }
            catch (System.Exception e) {
                Log.Error("[GetTagDBObject] - exception", e);
            }

            return null;
        }

        /// <summary>
        /// Looks the style up by key in the dictionary that GetDictionaryName gives for type. Any
        /// exception along the dictionary path is logged and yields null, as does an entry that is
        /// not a Style.
        /// </summary>
        public static Style GetStyleDBObject(Database db, StyleType type, String name)
        {
            try {
                using (Transaction tr = db.TransactionManager.StartTransaction()) {

                    DBDictionary namedObjects = (DBDictionary)tr.GetObject(db.NamedObjectsDictionaryId, OpenMode.ForRead);
                    DBDictionary acadPNPDict = (DBDictionary)tr.GetObject(namedObjects.GetAt("Autodesk_PNP"), OpenMode.ForRead);
                    string styleDictName = GetDictionaryName(type);

                    DBDictionary pnpSymbolDict = (DBDictionary)tr.GetObject(acadPNPDict.GetAt(styleDictName), OpenMode.ForRead); 
                    Style theStyle = tr.GetObject(pnpSymbolDict.GetAt(name), OpenMode.ForRead, false) as Style;
                    if (theStyle != null) {
                        // The transaction is committed, so a transaction of the caller keeps the
                        // returned object open.
                        tr.Commit();
                        return theStyle;
                    }
                }
            }
            catch (System.Exception e) {
                Log.Error("[GetStyleDBObject] - exception", e);
            }

            return null;
        }

        /// <summary>
        /// Get a DbObject instance from object id.
        /// Returns a dbobject if successful. Returns null otherwise.
        /// </summary>
        /// <param name="db"></param>
        /// <param name="objId"></param>
        public static DBObject GetDBObject(Database db, ObjectId objId)
        {
            // Opens with openErased false; any exception while opening is logged and returns null,
            // so callers that cast with as get null in both the failure and the wrong-type case.
            try {
                using (Transaction tr = db.TransactionManager.StartTransaction()) {
                    // The transaction is committed, so a transaction of the caller keeps the
                    // returned object open.
                    DBObject obj = tr.GetObject(objId, OpenMode.ForRead, false);
                    tr.Commit();
                    return obj;
                }
            }
            catch (System.Exception e) {
                Log.Error("[GetDBObject] - exception", e);
            }
            return null;
        }

        public static void RemoveAnnotation(Database db, String annotationName)
        {
            try {
                // A missing sub-dictionary or key is not an error; only exceptions from
                // EraseDictionaryEntry are wrapped in a PlantSyncException naming the annotation.
                EraseDictionaryEntry(db, annotationName, "PNP_ANNOTATIONSTYLES");
            }
            catch (System.Exception e) {
                throw new PlantSyncException(String.Format("Failed to delete annotation '{0}'.", annotationName), e);
            }
        }

        public static void Remove3DAnnotation(Database db, String annotationName)
        {
            try {
                // Same as RemoveAnnotation but for the 3D annotation style dictionary.
                EraseDictionaryEntry(db, annotationName, "PNP_3DANNOTATIONSTYLES");
            }
            catch (System.Exception e) {
                throw new PlantSyncException(String.Format("Failed to delete annotation '{0}'.", annotationName), e);
            }
        }

        public static void RemoveSymbol(Database db, String symbolName)
        {
            try {
                // Erases from the symbol style dictionary; failures are wrapped in a
                // PlantSyncException naming the symbol.
                EraseDictionaryEntry(db, symbolName, "PNP_STYLES");
            }
            catch (System.Exception e) {
                throw new PlantSyncException(String.Format("Failed to delete symbol '{0}'.", symbolName), e);
            }
        }

        public static void RemoveTag(Database db, String tagName)
        {
            try {
                // Erases from the tag-format dictionary; failures are wrapped in a
                // PlantSyncException naming the tag.
                EraseDictionaryEntry(db, tagName, "PNP_TAGFORMAT");
            }
            catch (System.Exception e) {
                throw new PlantSyncException(String.Format("Failed to delete tag '{0}'.", tagName), e);
            }
        }

        /// <summary>
        /// Dispatches on styleType; any value other than Symbol, Annotation or P3DAnnotation does
        /// nothing. Tags go through RemoveTag instead.
        /// </summary>
        public static void RemoveStyle(Database db, String styleName, StyleType styleType)
        {
            if (styleType == StyleType.Symbol) {
                RemoveSymbol(db, styleName);
            }
            else if (styleType == StyleType.Annotation) {
                RemoveAnnotation(db, styleName);
            }
            else if (styleType == StyleType.P3DAnnotation) {
                Remove3DAnnotation(db, styleName);
            }
        }

        /// <summary>
        /// Returns the id of the tag-format dictionary for use as a clone owner. The dictionary is
        /// opened ForWrite but the transaction is never committed and only the id is returned;
        /// ObjectId.Null on any logged failure.
        /// </summary>
        static ObjectId GetTagsDictionaryId(Database db)
        {
            try {
                using (Transaction tr = db.TransactionManager.StartTransaction()) {
                    DBDictionary namedObjects = (DBDictionary)tr.GetObject(db.NamedObjectsDictionaryId, OpenMode.ForRead);
                    DBDictionary acadPNPDict = (DBDictionary)tr.GetObject(namedObjects.GetAt("Autodesk_PNP"), OpenMode.ForRead);
                    return ((DBDictionary)tr.GetObject(acadPNPDict.GetAt("PNP_TAGFORMAT"), OpenMode.ForWrite)).ObjectId;
                }
            }
            catch (System.Exception e) {
                Log.Error("[GetTagsDictionary] - exception", e);
            }
            return ObjectId.Null;
        }

        /// <summary>
        /// Like GetTagsDictionaryId but for the style dictionary that matches type; returns only
        /// the id, or ObjectId.Null on any logged failure.
        /// </summary>
        static ObjectId GetDictionaryId(Database db, StyleType type)
        {
            try {
                using (Transaction tr = db.TransactionManager.StartTransaction()) {

                    DBDictionary namedObjects = (DBDictionary)tr.GetObject(db.NamedObjectsDictionaryId, OpenMode.ForRead);
                    DBDictionary acadPNPDict = (DBDictionary)tr.GetObject(namedObjects.GetAt("Autodesk_PNP"), OpenMode.ForRead);
                    string dictName = GetDictionaryName(type);

                    return ((DBDictionary)tr.GetObject(acadPNPDict.GetAt(dictName), OpenMode.ForWrite)).ObjectId;
                }
            }
            catch (System.Exception e) {
                Log.Error("[GetDictionaryId] - exception", e);
            }
            return ObjectId.Null;
        }

        /// <summary>
        /// Unlike the two id helpers, this opens the dictionary in the caller's transaction with
        /// the caller's openMode, so the returned object stays usable while that transaction lives;
        /// null on any logged failure.
        /// </summary>
        static DBDictionary GetDictionary(Database db, Transaction tr, StyleType type, OpenMode openMode)
        {
            try {
                DBDictionary namedObjects = (DBDictionary)tr.GetObject(db.NamedObjectsDictionaryId, OpenMode.ForRead);
                DBDictionary acadPNPDict = (DBDictionary)tr.GetObject(namedObjects.GetAt("Autodesk_PNP"), OpenMode.ForRead);
                string dictName = GetDictionaryName(type);
                return (DBDictionary)tr.GetObject(acadPNPDict.GetAt(dictName), openMode);
            }
            catch (System.Exception e) {
                Log.Error("[GetDictionary] - ex", e);
            }
            return null;
        }

        /// <summary>Whether the drawing's block table holds a block of that name.</summary>
        static bool DoesBlockTableRecordExist(Database db, string blockName)
        {
            // Name lookup with BlockTable.Has; the transaction only reads and is disposed
            // uncommitted.
            using (Transaction tr = db.TransactionManager.StartTransaction()) {
                var blockTable = (BlockTable)tr.GetObject(db.BlockTableId, OpenMode.ForRead);
                return blockTable.Has(blockName);
            }
        }

        /// <summary>
        /// Deep-clones one object into owner's database with WblockCloneObjects and returns the id
        /// of the copy taken from the IdMapping. Uses DuplicateRecordCloning.Ignore with immediate
        /// id translation; the transaction on the source database is not committed. Returns
        /// ObjectId.Null on any logged failure.
        /// </summary>
        static ObjectId CloneDBObject(DBObject obj, ObjectId owner)
        {
            try {
                using (Transaction tr = obj.Database.TransactionManager.StartTransaction()) {
                    ObjectId objId = obj.ObjectId;

                    IdMapping resMap = new IdMapping();
                    // The mapping's destination is the owner's database because the clone crosses
                    // from the source drawing into it.
                    resMap.DestinationDatabase = owner.Database;
                    ObjectIdCollection objIds = new ObjectIdCollection(new ObjectId[] { objId });
                    obj.Database.WblockCloneObjects(objIds, owner, resMap, DuplicateRecordCloning.Ignore, false);

                    // Looking up the source id yields the pair whose Value is the new object's id
                    // in the target.
                    IdPair duplicatedObjId = resMap.Lookup(objId);

                    return duplicatedObjId.Value;
                }
            }
            catch (System.Exception e) {
                Log.Error("[CloneDBObject] - exception", e);
            }

            return ObjectId.Null;
        }

        /// <summary>
        /// Same as the overload above but takes the source as an id plus its database, uses
        /// DuplicateRecordCloning.Replace with deferred translation, and commits its source
        /// transaction before reading the mapping.
        /// </summary>
        static ObjectId CloneDBObject(ObjectId srcObj, Database srcDb, ObjectId owner)
        {
            try {
                using (Transaction tr = srcDb.TransactionManager.StartTransaction()) {

                    IdMapping resMap = new IdMapping();
                    resMap.DestinationDatabase = owner.Database;
                    ObjectIdCollection objIds = new ObjectIdCollection(new ObjectId[] { srcObj });
                    srcDb.WblockCloneObjects(objIds, owner, resMap, DuplicateRecordCloning.Replace, true);

                    // Wblock/WblockClone doesn't commit changes to source database,
                    // so we should do it to avoid exceptions on transaction abortion
                    tr.Commit();

                    IdPair duplicatedObjId = resMap.Lookup(srcObj);

                    return duplicatedObjId.Value;
                }
            }
            catch (System.Exception e) {
                Log.Error("[CloneDBObject] - exception", e);
            }

            return ObjectId.Null;
        }

        /// <summary>
        /// Synchronize Style to target database but doesn't include line, assetStyle properties
        /// </summary>
        /// <param name="srcStyle"></param>
        /// <param name="tgtStyle"></param>
        public static void SyncStyle(Style srcStyle, Style tgtStyle)
        {
            // Plain property copies come first; the line type and layer are then remapped by name
            // because their ids belong to the source drawing. The caller must have the target open
            // for write.
            tgtStyle.Color = srcStyle.Color;
            tgtStyle.TagType = srcStyle.TagType;
            tgtStyle.LineWeight = srcStyle.LineWeight;
            tgtStyle.LinetypeScale = srcStyle.LinetypeScale;
            tgtStyle.UseDatabaseColor = srcStyle.UseDatabaseColor;
            tgtStyle.UseDatabaseLayer = srcStyle.UseDatabaseLayer;
            tgtStyle.UseDatabaseLinetype = srcStyle.UseDatabaseLinetype;
            tgtStyle.UseDatabaseLinetypeScale = srcStyle.UseDatabaseLinetypeScale;
            tgtStyle.UseDatabaseLineWeight = srcStyle.UseDatabaseLineWeight;
            tgtStyle.UseDatabasePlotStyle = srcStyle.UseDatabasePlotStyle;
            tgtStyle.PlotStyleName = srcStyle.PlotStyleName;
            SyncLineType(srcStyle, tgtStyle);
            SyncLayers(srcStyle, tgtStyle);
        }

        static void SyncTagFormat(TagFormat srcTagFormat, TagFormat tgtTagFormat)
        {
            // Copies four fields and leaves Name alone, so CopyTag sets the name separately and
            // SyncTag keeps the target's own name.
            tgtTagFormat.ClassName = srcTagFormat.ClassName;
            tgtTagFormat.Description = srcTagFormat.Description;
            tgtTagFormat.FlagValue = srcTagFormat.FlagValue;
            tgtTagFormat.FormatString = srcTagFormat.FormatString;
        }

        static void SyncAnnotationStyle(AnnotationStyle srcAnnoStyle, AnnotationStyle tgtAnnoStyle)
        {
            // Base Style properties first, then the annotation-specific settings.
            SyncStyle(srcAnnoStyle as Style, tgtAnnoStyle as Style);
            tgtAnnoStyle.AnnotationAutoInsertOptions = srcAnnoStyle.AnnotationAutoInsertOptions;
            tgtAnnoStyle.Linked = srcAnnoStyle.Linked;
            tgtAnnoStyle.PositionalOffset = srcAnnoStyle.PositionalOffset;
            tgtAnnoStyle.ScaleFactor = srcAnnoStyle.ScaleFactor;
            tgtAnnoStyle.ScaleMode = srcAnnoStyle.ScaleMode;
            tgtAnnoStyle.ScaleOnInsert = srcAnnoStyle.ScaleOnInsert;
            tgtAnnoStyle.UseTargetProps = srcAnnoStyle.UseTargetProps;
        }

        static void SyncLineStyle(LineStyle srcLineStyle, LineStyle tgtLineStyle)
        {
            // Copies base properties and the flag, gap and flow settings, then remaps the
            // flow-arrow and mline style references into the target.
            SyncStyle(srcLineStyle as Style, tgtLineStyle as Style);

            tgtLineStyle.FlagType = srcLineStyle.FlagType;
            tgtLineStyle.GapPriority = srcLineStyle.GapPriority;
            tgtLineStyle.ShowFlowDirection = srcLineStyle.ShowFlowDirection;
            tgtLineStyle.SlineType = srcLineStyle.SlineType;
            SyncFlowArrowStyle(srcLineStyle, tgtLineStyle);
            SyncMlineStyle(srcLineStyle, tgtLineStyle);
        }

        static void SyncMlineStyle(LineStyle srcLineStyle, LineStyle tgtLineStyle)
        {
            // Points the target's MlineStyleId at the symbol style in the target that has the
            // source mline style's name, cloning the source one into the target symbol dictionary
            // when none exists. A null source id clears the target id; a source id that does not
            // open as an AssetStyle is logged and the target id is left as it was.
            if (srcLineStyle.MlineStyleId != ObjectId.Null) {
                AssetStyle srcMlineStyle = GetDBObject(srcLineStyle.Database, srcLineStyle.MlineStyleId) as AssetStyle;
                if (srcMlineStyle != null) {
                    // Matched by Name, since ids from the source drawing are not valid in the
                    // target.
                    DBObject tgtMlineStyle = StyleTagUtils.GetStyleDBObject(tgtLineStyle.Database, StyleType.Symbol, srcMlineStyle.Name);
                    if (tgtMlineStyle != null) {
                        tgtLineStyle.MlineStyleId = tgtMlineStyle.ObjectId;
                    }
                    else {
                        ObjectId newId = StyleTagUtils.CloneDBObject(srcMlineStyle,
                            StyleTagUtils.GetDictionaryId(tgtLineStyle.Database, StyleType.Symbol));
                        tgtLineStyle.MlineStyleId = newId;
                    }
                }
                else {
                    Log.Error("[SyncMlineStyle] - srcMlineStyle null");
                }
            }
            else {
                tgtLineStyle.MlineStyleId = ObjectId.Null;
            }
        }

        static void SyncFlowArrowStyle(LineStyle srcLineStyle, LineStyle tgtLineStyle)
        {
            // Same name-based remapping as SyncMlineStyle, applied to FlowArrowStyleId.
            if (srcLineStyle.FlowArrowStyleId != ObjectId.Null) {
                AssetStyle srcFlowArrowStyle = GetDBObject(srcLineStyle.Database, srcLineStyle.FlowArrowStyleId) as AssetStyle;
                if (srcFlowArrowStyle != null) {
                    DBObject tgtFlowArrowStyle = StyleTagUtils.GetStyleDBObject(tgtLineStyle.Database, StyleType.Symbol, srcFlowArrowStyle.Name);
                    if (tgtFlowArrowStyle != null) {
                        tgtLineStyle.FlowArrowStyleId = tgtFlowArrowStyle.ObjectId;
                    }
                    else {
                        ObjectId newId = StyleTagUtils.CloneDBObject(srcFlowArrowStyle,
                            StyleTagUtils.GetDictionaryId(tgtLineStyle.Database, StyleType.Symbol));
                        tgtLineStyle.FlowArrowStyleId = newId;
                    }
                }
                else {
                    Log.Error("[SyncFlowArrowStyle] - srcFlowArrow null");
                }
            }
            else {
                tgtLineStyle.FlowArrowStyleId = ObjectId.Null;
            }
        }

        static void SyncLineType(Style srcStyle, Style tgtStyle)
        {
            // Maps the source line type to the one with the same name in the target's
            // LinetypeTable. Example: source line type named X; if the target table has X, its id
            // is reused, otherwise X is cloned into the table and the new id stored. A null source
            // id clears the target; a source id that does not open as a line type is logged and
            // the target is left unchanged.
            if (srcStyle.LinetypeId != ObjectId.Null) {
                LinetypeTableRecord srcLineType = GetDBObject(srcStyle.Database, srcStyle.LinetypeId) as LinetypeTableRecord;
                if (srcLineType != null) {
                    using (Transaction tr = tgtStyle.Database.TransactionManager.StartTransaction()) {

                        LinetypeTable linetypeTable = (LinetypeTable)tr.GetObject(
                            tgtStyle.Database.LinetypeTableId, OpenMode.ForRead, false);
                        if (linetypeTable.Has(srcLineType.Name)) {
                            ObjectId existingLinetype = linetypeTable[srcLineType.Name];
                            tgtStyle.LinetypeId = existingLinetype;
                        }
                        else {
                            ObjectId newId = StyleTagUtils.CloneDBObject(srcLineType, linetypeTable.Id);
                            tgtStyle.LinetypeId = newId;
                        }
                        // Commits the separate target transaction once the linetype id has been
                        // assigned.
                        tr.Commit();
                    }
                }
                else {
                    Log.Error("[SyncLineType] - srcLineType null");
                }
            }
            else {
                tgtStyle.LinetypeId = ObjectId.Null;
            }
        }

        static void SyncLayers(Style srcStyle, Style tgtStyle)
        {
            // Same name-based remapping as SyncLineType, done against the target's LayerTable for
            // LayerId.
            if (srcStyle.LayerId != ObjectId.Null) {
                LayerTableRecord srcLayer = GetDBObject(srcStyle.Database, srcStyle.LayerId) as LayerTableRecord;
                if (srcLayer != null) {
                    using (Transaction tr = tgtStyle.Database.TransactionManager.StartTransaction()) {

                        LayerTable layersTable = (LayerTable)tr.GetObject(tgtStyle.Database.LayerTableId, OpenMode.ForRead, false);
                        if (layersTable.Has(srcLayer.Name)) {
                            ObjectId existingLayer = layersTable[srcLayer.Name];
                            tgtStyle.LayerId = existingLayer;
                        }
                        else {
                            ObjectId newId = StyleTagUtils.CloneDBObject(srcLayer, layersTable.Id);
                            tgtStyle.LayerId = newId;
                        }
                        tr.Commit();
                    }
                }
                else {
                    Log.Error("[SyncLayers] - srcLayer null");
                }
            }
            else {
                tgtStyle.LayerId = ObjectId.Null;
            }
        }

        static void SyncAssetStyle(AssetStyle srcAssetStyle, AssetStyle tgtAssetStyle)
        {
            // Base and asset properties are copied unconditionally before the auto-nozzle flag and
            // style are reconciled below.
            SyncStyle(srcAssetStyle as Style, tgtAssetStyle as Style);
            tgtAssetStyle.ScaleFactor = srcAssetStyle.ScaleFactor;
            tgtAssetStyle.ScaleOnInsert = srcAssetStyle.ScaleOnInsert;
            tgtAssetStyle.ScaleMode = srcAssetStyle.ScaleMode;
            tgtAssetStyle.RotateOnInsert = srcAssetStyle.RotateOnInsert;
            tgtAssetStyle.MirrorOnInsert = srcAssetStyle.MirrorOnInsert;
            tgtAssetStyle.JoinType = srcAssetStyle.JoinType;
            // Four cases: source on and target off turns the target on and remaps the nozzle
            // style; source off and target on turns it off and clears AutoNozzleStyleId; both on
            // only remaps the nozzle style; both off changes nothing.
            bool syncAutoNozzle = false;
            if (srcAssetStyle.AutoNozzle != tgtAssetStyle.AutoNozzle) {
                tgtAssetStyle.AutoNozzle = srcAssetStyle.AutoNozzle;
                if (!srcAssetStyle.AutoNozzle) {
                    tgtAssetStyle.AutoNozzleStyleId = ObjectId.Null;
                }
                else {
                    // set autonozzle style
                    syncAutoNozzle = true;
                }
            }
            else if (srcAssetStyle.AutoNozzle) {
                syncAutoNozzle = true;
            }

            if (syncAutoNozzle) {
                // The nozzle style is found by name among the target symbol styles or cloned
                // there, like the mline and flow-arrow references; if the source id does not open
                // as an AssetStyle, it is logged and the target id is kept.
                AssetStyle srcAutonozzle = GetDBObject(srcAssetStyle.Database, srcAssetStyle.AutoNozzleStyleId) as AssetStyle;
                if (srcAutonozzle != null) {
                    DBObject tgtAutonozzle = GetStyleDBObject(tgtAssetStyle.Database, StyleType.Symbol, srcAutonozzle.Name);
                    if (tgtAutonozzle != null) {
                        tgtAssetStyle.AutoNozzleStyleId = tgtAutonozzle.ObjectId;
                    }
                    else {
                        ObjectId newId = CloneDBObject(srcAutonozzle,
                            GetDictionaryId(tgtAssetStyle.Database, StyleType.Symbol));
                        tgtAssetStyle.AutoNozzleStyleId = newId;
                    }
                }
                else {
                    Log.Error("[SyncAssetStyle] - srcAutonozzle null");
                }
            }
        }

        /// <summary>
        /// Shared body of the three GetClass...Names methods: scans the dictionary for type and
        /// keeps the Name of each Style whose ClassName equals className exactly. Non-Style entries
        /// are skipped, and on an exception the names collected before it are still returned.
        /// </summary>
        static StringCollection GetClassStyleNames(Database db, String className, StyleType type)
        {
            StringCollection names = new StringCollection();

            try {
                using (Transaction tr = db.TransactionManager.StartTransaction()) {

                    DBDictionary namedObjects = (DBDictionary)tr.GetObject(db.NamedObjectsDictionaryId, OpenMode.ForRead);
                    DBDictionary acadPNPDict = (DBDictionary)tr.GetObject(namedObjects.GetAt("Autodesk_PNP"), OpenMode.ForRead);
                    string dictName = GetDictionaryName(type);

                    DBDictionary pnpSymbolDict = (DBDictionary)tr.GetObject(acadPNPDict.GetAt(dictName), OpenMode.ForRead);
                    foreach (DBDictionaryEntry ent in pnpSymbolDict) {
                        DBObject tgtStyle = tr.GetObject(pnpSymbolDict.GetAt(ent.Key), OpenMode.ForRead, false); 
                        Style style = tgtStyle as Style;
                         
                        if (style != null && className == style.ClassName) {
                            names.Add(style.Name);
                        }
                    }
                }
            }
            catch (System.Exception e) {
                Log.Error("[GetClassStyleNames] - exception", e);
            }

            return names;
        }

        static string GetDictionaryName(StyleType type)
        {
            // Maps the three style types to their sub-dictionary keys under Autodesk_PNP; any
            // other StyleType gives string.Empty. The Remove methods pass the same keys as
            // literals, so a change here has to be made there too.
            switch (type) {
                case StyleType.Symbol:
                    return "PNP_STYLES";
                case StyleType.Annotation:
                    return "PNP_ANNOTATIONSTYLES";
                case StyleType.P3DAnnotation:
                    return "PNP_3DANNOTATIONSTYLES";
            }
            return string.Empty;
        }

        /// <summary>
        /// Erases the object stored under objectName in the named sub-dictionary. A missing
        /// sub-dictionary returns early without committing, and a missing key commits with no
        /// change; exceptions are logged and rethrown for the Remove methods to wrap.
        /// </summary>
        static void EraseDictionaryEntry(Database db, String objectName, String dictionaryName)
        {
            try {
                using (Transaction tr = db.TransactionManager.StartTransaction()) {

                    DBDictionary namedObjects = (DBDictionary)tr.GetObject(db.NamedObjectsDictionaryId, OpenMode.ForRead);
                    DBDictionary acadPNPDict = (DBDictionary)tr.GetObject(namedObjects.GetAt("Autodesk_PNP"), OpenMode.ForRead);

                    // Validate dictionary
                    if (!acadPNPDict.Contains(dictionaryName)) {
                        // pnp style dictionary doesn't exist
                        return;
                    }

                    // Opened for write before its entry's object is erased, matching the upgrade
                    // CopyStyle does on the dictionary before its Erase.
                    DBDictionary pnpStyleDict = (DBDictionary)tr.GetObject(acadPNPDict.GetAt(dictionaryName), OpenMode.ForWrite);
                    if (pnpStyleDict.Contains(objectName)) {
                        ObjectId annoId = pnpStyleDict.GetAt(objectName);
                        if (annoId != ObjectId.Null) {
                            DBObject obj = tr.GetObject(annoId, OpenMode.ForWrite);
                            // Erase(true) marks the object erased; the change takes effect with
                            // the Commit below.
                            obj.Erase(true);
                        }
                    }

                    tr.Commit();
                }
            }
            catch (System.Exception e) {
                Log.Error("[EraseDictionaryEntry] - ex", e);
                throw;
            }
        }

    }
}
