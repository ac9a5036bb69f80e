/*
 * Writes the contents of the current project's symbol and style drawings to the debug log. The
 * public entry point collects the drawing databases of the project's P&ID and piping parts. It
 * then walks each database's named objects dictionary inside a transaction, opening every object
 * for read only. A dispatcher opens each object and routes it by runtime type name. Dictionaries
 * recurse into their entries, while asset and line styles log their own properties and then pass
 * the object down through the shared Style, DBObject and Drawable loggers. Each method catches and
 * logs its own exceptions, so one failing object or property does not stop the walk over its
 * sibling entries.
 */
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.ProcessPower.Styles;
using Autodesk.ProcessPower.ProjectManager;

namespace FenroNor.AcPlant.Database
{
    using FenroNor.AcPlant.Project;
    using FenroNor.PlantToolLogger;
    using FenroNor.PlantToolsCommon;
    using log4net;
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Stateless: every member is static, nothing is kept between calls, and the only output is log
    /// lines.
    /// </summary>
    public static class Analyze
    {
        /// <summary>
        /// Expression-bodied, so LogHelper.Log() is called again on every access rather than the
        /// logger being held in a field.
        /// </summary>
        static ILog Log => LogHelper.Log();

        /// <summary>
        /// Entry point with no input and no return value; the result exists only in the log. Each
        /// database is walked inside its own try block, so a failure in one is logged and the next
        /// database is still walked.
        /// </summary>
        public static void SymbolStyleDb()
        {
            Log.Debug(StringUtils.DebuStartEndMsg("Analyze.SymbolStyleDb", true));

            try
            {
                // Keyed by the drawing's original file name. When both project parts point at the
                // same file, that file is walked once: the second write through the indexer
                // replaces the first entry instead of throwing as Add would.
                var dbSdbs = new Dictionary<string, Autodesk.AutoCAD.DatabaseServices.Database>();

                var projs = new List<Autodesk.ProcessPower.ProjectManager.Project>();
                // The P&ID part is added before the piping part, so if both share a file name, the
                // piping part's database object is the one kept in the dictionary.
                projs.Add(ProjectUtils.GetCurrentProjectPnIdPart());
                projs.Add(ProjectUtils.GetCurrentProjectPipingPart());
                
                foreach (var proj in projs)
                {
                    var symbolStyleDb = proj.SymbolAndStyleDwg;
                    // A part without a symbol and style drawing adds nothing and is skipped.
                    if (symbolStyleDb != null)
                    {
                        var fileName = symbolStyleDb?.OriginalFileName;
                        dbSdbs[fileName] = symbolStyleDb;
                    }
                }

                foreach (var dbSdb in dbSdbs)
                {
                    var symbolStyleDb = dbSdb.Value;

                    // Start and end lines carry the file name key and the database, bracketing
                    // everything logged for that drawing.
                    Log.Debug(StringUtils.DebuStartEndMsg($"<{dbSdb.Key}> ({symbolStyleDb})", true));
                    try
                    {
                        // The transaction is never committed; disposing it ends it. Objects are
                        // only ever opened for read in this class, so nothing needs to be saved.
                        using (var prjSymbolTr = symbolStyleDb.TransactionManager.StartTransaction())
                        {
                            // The recursion starts at the root named objects dictionary with no
                            // key. The key serves only to label log lines for entries found inside
                            // dictionaries.
                            SymbolStyleDb(prjSymbolTr, symbolStyleDb.NamedObjectsDictionaryId);
                        }
                    }
                    catch (Exception e)
                    {
                        Log.Error(e.Message, e);
                    }
                    finally
                    {
                        Log.Debug(StringUtils.DebuStartEndMsg($"<{dbSdb.Key}> ({symbolStyleDb})", false));
                    }
                }
            }
            catch (Exception e)
            {
                Log.Error(e.Message, e);
            }
            finally
            {
                Log.Debug(StringUtils.DebuStartEndMsg("Analyze.SymbolStyleDb", false));
            }
        }

        /// <summary>
        /// Opens one object by id and routes it to a type-specific logger; entryKey appears only in
        /// the start and end lines.
        /// </summary>
        private static void SymbolStyleDb(Transaction prjSymbolTr, ObjectId entryValue, string  entryKey = null)
        {
            Log.Debug(StringUtils.DebuStartEndMsg($"... Key: <{entryKey}>, Value: <{entryValue}>", true));
            try
            {
                var dbObject = prjSymbolTr.GetObject(entryValue, OpenMode.ForRead);

                var dbObjectType = dbObject.GetType();

                // Matches on the runtime class's simple name, not on inheritance. A class derived
                // from LineStyle or AssetStyle under another name falls to the default branch. The
                // namespace is ignored, so any class with the same simple name takes that branch
                // and is then cast.
                switch (dbObjectType.Name)
                {
                    case nameof(Autodesk.AutoCAD.DatabaseServices.DBDictionary):
                        // DBDictionary calls back into this method for each entry, so the walk is
                        // mutually recursive and reaches nested dictionaries at any depth.
                        SymbolStyleDb_DBDictionary(prjSymbolTr, dbObject);
                        break;
                    case nameof(AssetStyle):
                        SymbolStyleDb_AssetStyley(prjSymbolTr, dbObject);
                        break;
                    case nameof(LineStyle):
                        SymbolStyleDb_LineStyle(prjSymbolTr, dbObject);
                        break;
                    default:
                        // Other types get a single line with the full type name, the object and
                        // the short name; their properties are not dumped.
                        Log.Debug(StringUtils.DebuStartEndMsg($"...... <{dbObjectType}>, <{dbObject}> ({dbObjectType.Name})"));
                        break;
                }
            }
            catch (Exception e)
            {
                // A failed GetObject or a failure in a handler ends up here. The caller's loop
                // over dictionary entries then goes on with the next entry.
                Log.Error(e.Message, e);
            }
            finally
            {
                Log.Debug(StringUtils.DebuStartEndMsg($"... Key: <{entryKey}>, Value: <{entryValue}>", false));
            }
        }

        /// <summary>
        /// Visits every entry of one dictionary in enumeration order, handing each entry's id and
        /// name back to the dispatcher.
        /// </summary>
        private static void SymbolStyleDb_DBDictionary(Transaction prjSymbolTr, DBObject dbObject)
        {
            var dbObjectType = dbObject?.GetType();

            Log.Debug(StringUtils.DebuStartEndMsg($"... <{dbObject}> ({dbObjectType})", true));

            try
            {
                // A hard cast: an object that is not a dictionary throws InvalidCastException into
                // the outer catch. Null passes through, which is why the counts in the log use ??
                // 0 and the loop checks for null.
                var dBDictionary = (Autodesk.AutoCAD.DatabaseServices.DBDictionary)dbObject;
                Log.Debug(StringUtils.DebuStartEndMsg($"<{dBDictionary}> ({dBDictionary?.Count ?? 0})", true));
                // Each recursive call catches its own errors, so this inner catch sees failures
                // from enumerating the dictionary itself; such a failure skips the remaining
                // entries.
                try
                {
                    if (dBDictionary != null)
                    {
                        foreach (var entry in dBDictionary)
                        {
                            var entryKey = entry.Key;
                            var entryValue = entry.Value;

                            // The entry's name is passed down so the child's log lines show which
                            // key it was found under.
                            SymbolStyleDb(prjSymbolTr, entryValue, entryKey);
                        }
                    }
                }
                catch (System.Exception e)
                {
                    Log.Error(e.Message, e);
                }
                finally
                {
                    Log.Debug(StringUtils.DebuStartEndMsg($"<{dBDictionary}> ({dBDictionary?.Count ?? 0})", false));
                }
            }
            catch (System.Exception e)
            {
                Log.Error(e.Message, e);
            }
            finally
            {
                Log.Debug(StringUtils.DebuStartEndMsg($"... <{dbObject}> ({dbObjectType})", false));
            }
        }

        /// <summary>
        /// isInherited is false when the dispatcher calls. Callers higher in the chain pass true to
        /// suppress the start and end markers, so all levels' properties for one object appear
        /// inside a single bracketed block.
        /// </summary>
        private static void SymbolStyleDb_LineStyle(Transaction prjSymbolTr, DBObject dbObject, bool isInherited = false)
        {
            var dbObjectType = dbObject?.GetType();

            if (!isInherited)
            {
                Log.Debug(StringUtils.DebuStartEndMsg($"... <{dbObject}> ({dbObjectType})", true));
            }
            try
            {
                // Properties are read in order. If a getter throws, the rest of the try is
                // skipped, including the base-class call at the end, so the Style, DBObject and
                // Drawable sections for this object are not logged.
                var lineStyle = (LineStyle)dbObject;
                if (lineStyle != null)
                {
                    /*
                     * LineStyle specific properties
                     */

                    Log.Debug(StringUtils.DebuStartEndMsg($"... GapPriority: <{lineStyle.GapPriority}>"));
                    Log.Debug(StringUtils.DebuStartEndMsg($"... ShowFlowDirection: <{lineStyle.ShowFlowDirection}>"));
                    Log.Debug(StringUtils.DebuStartEndMsg($"... FlowArrowStyleId: <{lineStyle.FlowArrowStyleId}>"));
                    Log.Debug(StringUtils.DebuStartEndMsg($"... FlagType: <{lineStyle.FlagType}>"));
                    Log.Debug(StringUtils.DebuStartEndMsg($"... SlineType: <{lineStyle.SlineType}>"));
                    Log.Debug(StringUtils.DebuStartEndMsg($"... MlineStyleId: <{lineStyle.MlineStyleId}>"));

                    // The same object continues to the Style level with true, so that level writes
                    // no start or end line of its own.
                    SymbolStyleDb_Style(prjSymbolTr, (Style)lineStyle, isInherited: true); // base class for LineStyle
                }
            }
            catch (System.Exception e)
            {
                Log.Error(e.Message, e);
            }
            finally
            {
                if (!isInherited)
                {
                    Log.Debug(StringUtils.DebuStartEndMsg($"... <{dbObject}> ({dbObjectType})", false));
                }
            }
        }

        /// <summary>
        /// Reached from the LineStyle and AssetStyle loggers; the dispatcher has no branch that
        /// calls it directly.
        /// </summary>
        private static void SymbolStyleDb_Style(Transaction prjSymbolTr, DBObject dbObject, bool isInherited = false)
        {
            var dbObjectType = dbObject?.GetType();

            if (!isInherited)
            {
                Log.Debug(StringUtils.DebuStartEndMsg($"... <{dbObject}> ({dbObjectType})", true));
            }
            try
            {
                // Same hard cast rule as the other levels: the wrong type throws into the catch,
                // and null skips the block.
                var style = (Style)dbObject;
                if (style != null)
                {
                    /*
                     * Style specific properties
                     */

                    Log.Debug(StringUtils.DebuStartEndMsg($"... Name: <{style.Name}>"));

                    Log.Debug(StringUtils.DebuStartEndMsg($"... Description: <{style.Description}>"));

                    Log.Debug(StringUtils.DebuStartEndMsg($"... ClassName: <{style.ClassName}>"));
                    Log.Debug(StringUtils.DebuStartEndMsg($"... Color: <{style.Color}>"));
                    Log.Debug(StringUtils.DebuStartEndMsg($"... LayerId: <{style.LayerId}>"));
                    Log.Debug(StringUtils.DebuStartEndMsg($"... LineWeight: <{style.LineWeight}>"));
                    Log.Debug(StringUtils.DebuStartEndMsg($"... LinetypeId: <{style.LinetypeId}>"));
                    Log.Debug(StringUtils.DebuStartEndMsg($"... LinetypeScale: <{style.LinetypeScale}>"));
                    Log.Debug(StringUtils.DebuStartEndMsg($"... PlotStyleName: <{style.PlotStyleName}>"));

                    Log.Debug(StringUtils.DebuStartEndMsg($"... SymbolName: <{style.SymbolName}>"));
                    Log.Debug(StringUtils.DebuStartEndMsg($"... SymbolPath: <{style.SymbolPath}>"));

                    Log.Debug(StringUtils.DebuStartEndMsg($"... BlockTableRecord: <{style.BlockTableRecord}>"));

                    Log.Debug(StringUtils.DebuStartEndMsg($"... UseDatabaseColor: <{style.UseDatabaseColor}>"));
                    Log.Debug(StringUtils.DebuStartEndMsg($"... UseDatabaseLayer: <{style.UseDatabaseLayer}>"));
                    Log.Debug(StringUtils.DebuStartEndMsg($"... UseDatabaseLinetype: <{style.UseDatabaseLinetype}>"));
                    Log.Debug(StringUtils.DebuStartEndMsg($"... UseDatabaseLinetypeScale: <{style.UseDatabaseLinetypeScale}>"));
                    Log.Debug(StringUtils.DebuStartEndMsg($"... UseDatabasePlotStyle: <{style.UseDatabasePlotStyle}>"));
                    Log.Debug(StringUtils.DebuStartEndMsg($"... UseDatabaseLineWeight: <{style.UseDatabaseLineWeight}>"));
                    Log.Debug(StringUtils.DebuStartEndMsg($"... UseDatabaseLineWeight: <{style.UseDatabaseLineWeight}>"));

                    Log.Debug(StringUtils.DebuStartEndMsg($"... TagType: <{style.TagType}>"));

                    // The object moves on to the DBObject level, which in turn calls the Drawable
                    // level. For a line or asset style this is the second of four levels.
                    SymbolStyleDb_DBObject(prjSymbolTr, dbObject, isInherited: true); // base class for Style
                }
            }
            catch (System.Exception e)
            {
                Log.Error(e.Message, e);
            }
            finally
            {
                if (!isInherited)
                {
                    Log.Debug(StringUtils.DebuStartEndMsg($"... <{dbObject}> ({dbObjectType})", false));
                }
            }
        }

        /// <summary>
        /// Logs the properties every database object exposes; it is reached from the Style level
        /// with isInherited set to true.
        /// </summary>
        private static void SymbolStyleDb_DBObject(Transaction prjSymbolTr, DBObject dbObject, bool isInherited = false)
        {
            var dbObjectType = dbObject?.GetType();

            if (!isInherited)
            {
                Log.Debug(StringUtils.DebuStartEndMsg($"... <{dbObject}> ({dbObjectType})", true));
            }
            try
            {
                // With a null object nothing is logged here or at the Drawable level, and no
                // exception is raised.
                if (dbObject != null)
                {
                    /*
                     * DBObject specific properties
                     */

                    Log.Debug(StringUtils.DebuStartEndMsg($"... IsPersistent: <{dbObject.IsPersistent}>"));
                    Log.Debug(StringUtils.DebuStartEndMsg($"... Id: <{dbObject.Id}>"));
                    Log.Debug(StringUtils.DebuStartEndMsg($"... ObjectId: <{dbObject.ObjectId}>"));
                    Log.Debug(StringUtils.DebuStartEndMsg($"... OwnerId: <{dbObject.OwnerId}>"));
                    Log.Debug(StringUtils.DebuStartEndMsg($"... Handle: <{dbObject.Handle}>"));
                    // Database may be null for an object outside a database, so the file name is
                    // read with the null-conditional operator and logs as empty.
                    Log.Debug(StringUtils.DebuStartEndMsg($"... Database: <{dbObject.Database}> ({dbObject.Database?.OriginalFileName})"));
                    Log.Debug(StringUtils.DebuStartEndMsg($"... Drawable: <{dbObject.Drawable}>"));
                    Log.Debug(StringUtils.DebuStartEndMsg($"... ExtensionDictionary: <{dbObject.ExtensionDictionary}>"));
                    Log.Debug(StringUtils.DebuStartEndMsg($"... MergeStyle: <{dbObject.MergeStyle}>"));
                    Log.Debug(StringUtils.DebuStartEndMsg($"... XData: <{dbObject.XData}>"));
                    Log.Debug(StringUtils.DebuStartEndMsg($"... IsEraseStatusToggled: <{dbObject.IsEraseStatusToggled}>"));
                    Log.Debug(StringUtils.DebuStartEndMsg($"... IsErased: <{dbObject.IsErased}>"));
                    Log.Debug(StringUtils.DebuStartEndMsg($"... IsReadEnabled: <{dbObject.IsReadEnabled}>"));
                    Log.Debug(StringUtils.DebuStartEndMsg($"... IsWriteEnabled: <{dbObject.IsWriteEnabled}>"));
                    Log.Debug(StringUtils.DebuStartEndMsg($"... IsNotifyEnabled: <{dbObject.IsNotifyEnabled}>"));
                    Log.Debug(StringUtils.DebuStartEndMsg($"... IsModified: <{dbObject.IsModified}>"));
                    Log.Debug(StringUtils.DebuStartEndMsg($"... IsModifiedXData: <{dbObject.IsModifiedXData}>"));
                    Log.Debug(StringUtils.DebuStartEndMsg($"... IsModifiedGraphics: <{dbObject.IsModifiedGraphics}>"));
                    Log.Debug(StringUtils.DebuStartEndMsg($"... IsNewObject: <{dbObject.IsNewObject}>"));
                    Log.Debug(StringUtils.DebuStartEndMsg($"... IsNotifying: <{dbObject.IsNotifying}>"));
                    Log.Debug(StringUtils.DebuStartEndMsg($"... IsUndoing: <{dbObject.IsUndoing}>"));
                    Log.Debug(StringUtils.DebuStartEndMsg($"... IsCancelling: <{dbObject.IsCancelling}>"));
                    Log.Debug(StringUtils.DebuStartEndMsg($"... IsReallyClosing: <{dbObject.IsReallyClosing}>"));
                    Log.Debug(StringUtils.DebuStartEndMsg($"... IsTransactionResident: <{dbObject.IsTransactionResident}>"));
                    Log.Debug(StringUtils.DebuStartEndMsg($"... IsAProxy: <{dbObject.IsAProxy}>"));
                    Log.Debug(StringUtils.DebuStartEndMsg($"... UndoFiler: <{dbObject.UndoFiler}>"));
                    Log.Debug(StringUtils.DebuStartEndMsg($"... IsObjectIdsInFlux: <{dbObject.IsObjectIdsInFlux}>"));
                    Log.Debug(StringUtils.DebuStartEndMsg($"... HasSaveVersionOverride: <{dbObject.HasSaveVersionOverride}>"));
                    Log.Debug(StringUtils.DebuStartEndMsg($"... ObjectBirthVersion: <{dbObject.ObjectBirthVersion}>"));
                    Log.Debug(StringUtils.DebuStartEndMsg($"... ClassID: <{dbObject.ClassID}>"));
                    Log.Debug(StringUtils.DebuStartEndMsg($"... AcadObject: <{dbObject.AcadObject}>"));
                    Log.Debug(StringUtils.DebuStartEndMsg($"... HasFields: <{dbObject.HasFields}>"));
                    Log.Debug(StringUtils.DebuStartEndMsg($"... Annotative: <{dbObject.Annotative}>"));
                    Log.Debug(StringUtils.DebuStartEndMsg($"... PaperOrientation: <{dbObject.PaperOrientation}>"));

                    // A DBObject is passed where a Drawable is expected because Drawable is its
                    // base class in the AutoCAD API. Drawable is the last level and calls no
                    // further logger.
                    SymbolStyleDb_Drawable(prjSymbolTr, dbObject, isInherited: true); // base class for DBObject
                }
            }
            catch (System.Exception e)
            {
                Log.Error(e.Message, e);
            }
            finally
            {
                if (!isInherited)
                {
                    Log.Debug(StringUtils.DebuStartEndMsg($"... <{dbObject}> ({dbObjectType})", false));
                }
            }
        }

        /// <summary>
        /// End of the chain: it logs the graphics-level properties and makes no further calls.
        /// </summary>
        private static void SymbolStyleDb_Drawable(Transaction prjSymbolTr, Autodesk.AutoCAD.GraphicsInterface.Drawable drawable, bool isInherited = false)
        {
            var drawableType = drawable?.GetType();

            if (!isInherited)
            {
                Log.Debug(StringUtils.DebuStartEndMsg($"... <{drawable}> ({drawableType})", true));
            }
            try
            {
                // A null drawable writes nothing between the markers, or nothing at all when
                // called from the chain with isInherited true.
                if (drawable != null)
                {
                    /*
                     * Drawable specific properties
                     */

                    Log.Debug(StringUtils.DebuStartEndMsg($"... IsPersistent: <{drawable.IsPersistent}>"));
                    Log.Debug(StringUtils.DebuStartEndMsg($"... Id: <{drawable.Id}>"));
                    Log.Debug(StringUtils.DebuStartEndMsg($"... DrawableType: <{drawable.DrawableType}>"));
                    Log.Debug(StringUtils.DebuStartEndMsg($"... Bounds: <{drawable.Bounds}>"));
                    Log.Debug(StringUtils.DebuStartEndMsg($"... DrawStream: <{drawable.DrawStream}>"));
                }
            }
            catch (System.Exception e)
            {
                Log.Error(e.Message, e);
            }
            finally
            {
                if (!isInherited)
                {
                    Log.Debug(StringUtils.DebuStartEndMsg($"... <{drawable}> ({drawableType})", false));
                }
            }
        }

        /// <summary>
        /// Entry from the dispatcher for asset styles, following the same pattern as the LineStyle
        /// logger: own properties first, then the Style level with markers suppressed.
        /// </summary>
        private static void SymbolStyleDb_AssetStyley(Transaction prjSymbolTr, DBObject dbObject, bool isInherited = false)
        {
            var dbObjectType = dbObject?.GetType();

            if (!isInherited)
            {
                Log.Debug(StringUtils.DebuStartEndMsg($"... <{dbObject}> ({dbObjectType})", true));
            }
            try
            {
                // A hard cast, as elsewhere: a non-AssetStyle throws into the catch below, and
                // only null reaches the false branch of the check.
                var assetStyle = (AssetStyle)dbObject;
                if (assetStyle != null)
                {
                    /*
                     * AssetStyle specific properties
                     */

                    Log.Debug(StringUtils.DebuStartEndMsg($"... JoinType: <{assetStyle.JoinType}>"));
                    Log.Debug(StringUtils.DebuStartEndMsg($"... ScaleMode: <{assetStyle.ScaleMode}>"));
                    Log.Debug(StringUtils.DebuStartEndMsg($"... RotateOnInsert: <{assetStyle.RotateOnInsert}>"));
                    Log.Debug(StringUtils.DebuStartEndMsg($"... ScaleOnInsert: <{assetStyle.ScaleOnInsert}>"));
                    Log.Debug(StringUtils.DebuStartEndMsg($"... MirrorOnInsert: <{assetStyle.MirrorOnInsert}>"));
                    Log.Debug(StringUtils.DebuStartEndMsg($"... ScaleFactor: <{assetStyle.ScaleFactor}>"));
                    Log.Debug(StringUtils.DebuStartEndMsg($"... AutoNozzle: <{assetStyle.AutoNozzle}>"));
                    Log.Debug(StringUtils.DebuStartEndMsg($"... AutoNozzleStyleId: <{assetStyle.AutoNozzleStyleId}>"));

                    // A getter that throws in the lines above skips this call, so the base-level
                    // sections for this asset style are then missing from the log.
                    SymbolStyleDb_Style(prjSymbolTr, (Style)assetStyle, isInherited: true); // base class for AssetStyle
                }
            }
            catch (System.Exception e)
            {
                // Errors are logged with the exception attached and not rethrown, so the
                // dispatcher sees a normal return and writes its end line as usual.
                Log.Error(e.Message, e);
            }
            finally
            {
                if (!isInherited)
                {
                    Log.Debug(StringUtils.DebuStartEndMsg($"... <{dbObject}> ({dbObjectType})", false));
                }
            }
        }
    }
}
