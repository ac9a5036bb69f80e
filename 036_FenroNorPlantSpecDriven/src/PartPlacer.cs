/*
 * Places one Plant 3D spec part of a given class, part family and size record into the drawing,
 * then reports through Completed whether anything was inserted. Insert hooks the document's
 * command events and the PlacerEvents table event, then passes InsertInternal to
 * InvokeHelper.PostMessage. InsertInternal looks up the spec part, trying Size2 if Size finds
 * nothing, and either runs the tool's Execute or falls back to an Idle-time InsertInModel call.
 * The command handlers push the working spec and size into the shared UI settings when an
 * ExecuteTool command starts, and put back the values captured in the constructor when it ends, is
 * cancelled or fails. Success means PlacerEvents recorded at least one inserted base object.
 */
using System;
using System.Collections.Specialized;

using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.EditorInput;

using Autodesk.ProcessPower.DataLinks;
using Autodesk.ProcessPower.PartsRepository;
using Autodesk.ProcessPower.PnP3dObjects;
using Autodesk.AutoCAD.Colors;

using FenroNor.ElriTor;
using FenroNor.PlantToolsCommon;

using log4net;
using System.Windows.Interop;
using System.Drawing;

using FenroNor.PlantToolLogger;


namespace FenroNor.PlantSpecDriven
{
    /// <summary>
    /// One placement request. The document and editor subscriptions stay attached until CleanUp
    /// runs, either from a command end, cancel or failure, or from Dispose.
    /// </summary>
    internal class PartPlacer : IPartPlacer, IDisposable
    {
        /// <summary>
        /// The initializer is always overwritten by the constructor; the value is only passed
        /// through to PlacingCompletedEventArgs.
        /// </summary>
        private readonly bool _assignCatalogData = true;
        private readonly Document _p3dDoc;
        private readonly PlantObjectId _pnIdObjId;
        private readonly String _size;
        private readonly String _size2;
        /// <summary>
        /// The size actually used for placement. InsertInternal resets it to Size on each run and
        /// switches it to Size2 only when the match came from the second-size lookup;
        /// OnDoc_CommandWillStart writes it into the UI settings.
        /// </summary>
        private string _workSize;
        /// <summary>
        /// Taken from the matched SpecPart; it keeps its previous value when no part is matched.
        /// </summary>
        private NominalDiameter _workNominalDiameter;
        private readonly String _specName;
        /// <summary>
        /// Read from the shared UI settings in the constructor, before any placement changes them,
        /// so RestorePreviousSpecAndSize can put the user's spec and size back afterwards.
        /// </summary>
        private readonly String _previousSize;
        private readonly String _previousSpecName;
        private readonly String _partFamilyId;
        private readonly String _sizeRecordId;

        /// <summary>
        /// Lets ConnectDocEvents be called from both Insert and InsertInternal without attaching
        /// each handler twice, which would run InsertFinished twice per command.
        /// </summary>
        private bool _documentEventsConnected = false;
        /// <summary>
        /// Set by Dispose; once true, RaiseInsertFailed and RaiseInsertSucceeded return without
        /// invoking Completed.
        /// </summary>
        private bool _isDisposed = false;

        /// <summary>
        /// AutoCAD のコマンド名。
        /// </summary>
        private const string CommandName = "ExecuteTool";

        /// <summary>
        /// AutoCAD のコマンド名(内部)。
        /// </summary>
        private const string CommandName_Internal = "ExecuteTool_Internal";

        /// <summary>
        /// When true, the point-prompt handler answers the first point prompt with "_Next ".
        /// </summary>
        private bool _isFlipped = false;

        /// <summary>
        /// ロガー。
        /// </summary>
        private static ILog Log => LogHelper.Log();

        /// <summary>
        /// 部品名
        /// </summary>
        private readonly String _objectClassName;

        /// <summary>
        /// 部品作成実装クラス。
        /// </summary>
        private readonly PlacerEvents _placerEvents;

        /// <summary>
        /// 実行中のコマンド名。
        /// </summary>
        private String _currentCommandName;

        /// <summary>
        /// Plant 3D の UI 設定。
        /// </summary>
        private static UISettings _p3dUISettings = null;

        /// <summary>
        /// エディタのイベントを接続しているか。
        /// </summary>
        private bool _editorEventsConnected = false;


        /// <summary>
        /// Only stores the request and captures the current UI spec and size; no events are
        /// connected until Insert is called.
        /// </summary>
        public PartPlacer(
            Document p3dDoc,
            DataLinksManager dlm,
            PlantObjectId pnIdObjId,
            String objectClassName,
            String size,
            String size2,
            String specName,
            string partFamilyId,
            string sizeRecordId,
            bool assignCatalogData = true,
            bool isFlipped = false)
        {
            _p3dDoc = p3dDoc;
            _pnIdObjId = pnIdObjId;
            _size = size;
            _size2 = size2;
            _workSize = size;
            _specName = specName;
            _partFamilyId = partFamilyId;
            _sizeRecordId = sizeRecordId;
            _assignCatalogData = assignCatalogData;
            _isFlipped = isFlipped;
            _objectClassName = objectClassName;
            _placerEvents = new PlacerEvents(dlm, objectClassName);

            var pnpDb = dlm.GetPnPDatabase();

            // P3dUISettings is a static instance shared by every PartPlacer, so this reads
            // whatever spec and size are current at construction time.
            _previousSpecName = P3dUISettings.CurrentSpec;
            _previousSize = P3dUISettings.CurrentSize;
        }

        /// <summary>
        /// Raised with PlacingStatus.Fail and -1, or with PlacingStatus.Success and the
        /// PlacerEvents instance; it is not raised after Dispose.
        /// </summary>
        public event EventHandler<PlacingCompletedEventArgs> Completed;

        public PlantObjectId PnIdObjId => _pnIdObjId;

        public Document Document => _p3dDoc;

        public bool AssignCatalogData => _assignCatalogData;

        public string Size => _size;

        public string Size2 => _size2;

        public string WorkSize
        {
            get => _workSize;
            set => _workSize = value;
        }

        public NominalDiameter WorkNominalDiameter
        {
            get => _workNominalDiameter;
            set => _workNominalDiameter = value;
        }

        /// <summary>
        /// Hooks are attached here rather than in InsertInternal alone, and InsertInternal is
        /// handed to PostMessage instead of being called directly. Errors while connecting are
        /// logged and rethrown to the caller; errors inside InsertInternal are reported through
        /// Completed instead.
        /// </summary>
        public void Insert()
        {
            try
            {
                ConnectDocEvents();

                _placerEvents.ConnectTableEvent();

                InvokeHelper.Instance.PostMessage(new InvokeHelper.VoidNoArgMethodDelegate(InsertInternal));
            }
            catch (System.Exception ex)
            {
                Log.Error(ex.Message, ex);

                throw;
            }
        }

        /// <summary>
        /// Dispose の処理。
        /// </summary>
        public void Dispose()
        {
            // The flag is set before CleanUp so that any completion path reaching RaiseInsert*
            // after this point raises nothing.
            _isDisposed = true;

            CleanUp();
        }

        /// <summary>
        /// サイズと仕様を設定する。
        /// </summary>
        /// <param name="size">サイズ。</param>
        private void SetCurrentSizeAndSpec(string size)
        {
            try
            {
                String s = null;
                // A new UISettings is used here, not the shared static P3dUISettings instance.
                var uiSettings = new UISettings();

                // A null or blank argument falls back to Size; if Size is also null, EndsWith
                // throws and the catch below logs it, leaving the settings unchanged.
                if (String.IsNullOrWhiteSpace(size))
                {
                    size = Size;
                }

                // Engish 単位かつ Size に"'"が含まれていたら削除する
                if (size.EndsWith("'"))
                {
                    // Drops one trailing apostrophe, e.g. "6'" becomes "6".
                    s = size.Substring(0, size.Length - 1);
                }
                else
                {
                    s = size;
                }

                // In a non-metric project an inch mark is appended, so "6'" ends up as "6\"" and
                // "4" as "4\"".
                if (!Manager.Instance.ProjectMetricStandard)
                {
                    s = s + "\"";
                }

                uiSettings.CurrentSize = s;
                uiSettings.CurrentSpec = _specName;
            }
            catch (System.Exception ex)
            {
                // Errors are logged and swallowed, so InsertInternal continues with placement even
                // if the UI settings could not be written.
                Log.Error(ex.Message, ex);
            }
        }

        /// <summary>
        /// 追加失敗時にイベントを発生させる。
        /// </summary>
        private void RaiseInsertFailed()
        {
            try
            {
                if (_isDisposed) return;

                // The -1 and the trailing true are passed as fixed values on the failure path.
                Completed?.Invoke(this, new PlacingCompletedEventArgs(PlacingStatus.Fail, -1, AssignCatalogData, true));
            }
            catch(System.Exception ex)
            {
                Log.Error(ex.Message, ex);
            }
        }

        /// <summary>
        /// The PlacerEvents instance itself is handed to subscribers so they can read what was
        /// inserted. Exceptions thrown by subscribers are caught and logged here, so they do not
        /// reach the command handlers.
        /// </summary>
        private void RaiseInsertSucceeded(PlacerEvents placerEvents)
        {
            try
            {
                if (_isDisposed) return;

                Completed?.Invoke(this, new PlacingCompletedEventArgs(PlacingStatus.Success, placerEvents, AssignCatalogData, true));
            }
            catch (System.Exception ex)
            {
                Log.Error(ex.Message, ex);
            }
        }

        /// <summary>
        /// CleanUp の処理。
        /// </summary>
        private void CleanUp()
        {
            // Can be called more than once: the document and editor disconnects check their own
            // flags first. An exception in one step skips the remaining steps and is only logged.
            try
            {
                DisconnectDocEvents();

                DisconnectEditorEvent();

                _placerEvents.DisconnectTableEvent();
            }
            catch (System.Exception ex)
            {
                Log.Error(ex.Message, ex);
            }
        }

        private void InsertInternal()
        {
            // Reset on every run so a Size2 switch from an earlier run does not carry over.
            WorkSize = Size;
            var size2 = Size2;

            try
            {
                // Insert already connected these; the flag in ConnectDocEvents makes this a no-op
                // then, but it re-attaches the handlers if CleanUp ran in between.
                ConnectDocEvents();

                _placerEvents.ConnectTableEvent();

                SpecPart currentSpecPart;
                bool useSize2;
                // useSize2 is true only when the first-size lookup failed and the second-size
                // lookup succeeded.
                var isOK = IsToolExecutePossible(out currentSpecPart, out useSize2);
                if(isOK && !ReferenceEquals(currentSpecPart, null) && !String.IsNullOrWhiteSpace(Size2) && useSize2)
                {
                    WorkSize = Size2;
                    var size= Size;
                }
                // currentSpecPart is null both when nothing matched and when the spec has no parts
                // of this class at all. In the latter case isOK is still true, so the Execute path
                // runs anyway.
                if(!ReferenceEquals(currentSpecPart, null))
                {
                    WorkNominalDiameter = currentSpecPart.NominalDiameter;
                }

                // s is the apostrophe-stripped size passed to the tool data, while
                // SetCurrentSizeAndSpec receives the unstripped WorkSize and does its own
                // stripping.
                String s = null;

                // Engish 単位かつ Size に"'"が含まれていたら削除する
                if (WorkSize.EndsWith("'"))
                {
                    s = WorkSize.Substring(0, WorkSize.Length - 1);
                }
                else
                {
                    s = WorkSize;
                }

                SetCurrentSizeAndSpec(WorkSize);

                // On a match, the tool data runs Execute at point (0,0) of the document window.
                // Otherwise placement is deferred to the Idle handler, which calls InsertInModel
                // directly.
                if (isOK)
                {
                    // Attached before Execute so a point prompt raised by the tool can be answered
                    // with "_Next" when the part is flipped.
                    ConnectEditorEvent();

                    var obj = ObjectPlacer.CreateToolData(_objectClassName, s,
                        _specName, _partFamilyId, _sizeRecordId);

                    obj.Execute(0, _p3dDoc.Window, new Point(0, 0), 0);
                }
                else
                {
                    Autodesk.AutoCAD.ApplicationServices.Core.Application.Idle += OnIdleInsertInModel;
                }
            }
            catch (System.Exception ex)
            {
                // Hooks are removed before Completed reports the failure, so subscribers see a
                // placer that no longer listens to the document.
                CleanUp();
                RaiseInsertFailed();
                Log.Error(ex.Message, ex);
            }
        }

        /// <summary>
        /// 実行できる条件かを判定する。
        /// </summary>
        /// <returns>実行できる場合は true、できない場合は false。</returns>
        private bool IsToolExecutePossible(
            out SpecPart currentSpecPart,
            out bool useSize2,
            bool useParameters = true)
        {
            // The lookup starts as success, so a spec with no parts of this class returns true
            // with no part. Otherwise the first size is queried, then the second.
            currentSpecPart = null;
            useSize2 = false;

            var result = true;

            var nominalDiameter1 = NominalDiameter.FromDisplayString(
                null,
                Size);

            var nominalDiameter2 = nominalDiameter1;

            if(!string.IsNullOrEmpty(Size2))
            {
                nominalDiameter2 = NominalDiameter.FromDisplayString(
                    null,
                    Size2);
            }

            // For example, an empty Size2 leaves nominalDiameter2 equal to nominalDiameter1. The
            // comparison is then false and no second-size query is made.
            var isSize2 = nominalDiameter2.Value > nominalDiameter1.Value;

            // Names and values must stay in the same order: PartFamilyId, NominalDiameter,
            // NominalUnit. propertyValues2 shares propertyNames and swaps in the second diameter
            // and unit.
            var propertyNames = new StringCollection();
            var propertyValues = new StringCollection();
            var propertyValues2 = new StringCollection();

            propertyNames.Add("PartFamilyId");
            propertyValues.Add(_partFamilyId);
            propertyValues2.Add(_partFamilyId);

            if(useParameters)
            {
                propertyNames.Add("NominalDiameter");
                propertyValues.Add(nominalDiameter1.Value.ToString());

                propertyNames.Add("NominalUnit");
                propertyValues.Add(nominalDiameter1.Units);

                
                if(isSize2)
                {
                    propertyValues2.Add(nominalDiameter2.Value.ToString());
                    propertyValues2.Add(nominalDiameter2.Units);
                }
            }

            var specMgr = SpecManager.GetSpecManager();

            if(specMgr.HasType(_specName, _objectClassName))
            {
                result = IsToolExecutePossible_Sub(
                    specMgr,
                    propertyNames,
                    propertyValues,
                    nominalDiameter1,
                    useParameters,
                    out currentSpecPart,
                    out useSize2);

                // The second size is tried only when it is larger than the first and the first
                // lookup failed. useSize2 is set from this call's result because the sub-lookup
                // always leaves its own useSize2 false.
                if(isSize2 && !result)
                {
                    useSize2 = result = IsToolExecutePossible_Sub(
                        specMgr,
                        propertyNames,
                        propertyValues2,
                        nominalDiameter2,
                        useParameters,
                        out currentSpecPart,
                        out useSize2);
                }
            }

            return result;
        }

        /// <summary>
        /// With parameters, the lookup filters by family, diameter and unit, and takes the first
        /// part whose PartGuid equals _sizeRecordId, ignoring case. If none matches, it recurses
        /// once with only the family filter and useParameters false; that inner pass also requires
        /// the part's NominalDiameter to equal the requested one. The recursion is at most one
        /// level deep.
        /// </summary>
        private bool IsToolExecutePossible_Sub(
            SpecManager specMgr,
            StringCollection propertyNames,
            StringCollection propertyValues,
            NominalDiameter nominalDiameter,
            bool useParameters,
            out SpecPart currentSpecPart,
            out bool useSize2)
        {
            currentSpecPart = null;
            useSize2 = false;
            var result = false;

            // A null result from SelectParts leaves the result false.
            var spr = specMgr.SelectParts(
                _specName,
                _objectClassName,
                propertyNames,
                propertyValues);

            if(!ReferenceEquals(spr, null))
            {
                if(!useParameters)
                {
                    while(spr.Next())
                    {
                      var currentPart = spr.Current;
                      var partNominalDiameter = currentPart.NominalDiameter;
                      var isPartGuid = _sizeRecordId.Equals(
                          currentPart.PartGuid, 
                          StringComparison.InvariantCultureIgnoreCase);
                        // Both conditions must hold in the family-only pass: same nominal diameter
                        // and same size record GUID.
                        if (nominalDiameter.Equals(partNominalDiameter) && isPartGuid)
                        {
                            result = true;
                            currentSpecPart = currentPart;
                            break;
                        }
                    }
                }
                else
                {
                    result = false;
                    currentSpecPart = null;
                    while (spr.Next())
                    {
                        var currentPart = spr.Current;
                        var isPartGuid = _sizeRecordId.Equals(
                            currentPart.PartGuid, 
                            StringComparison.InvariantCultureIgnoreCase);
                        if (isPartGuid)
                        {
                            result = true;
                            currentSpecPart = currentPart;
                            break;
                        }
                    }

                    // Index 0 of both collections is always the PartFamilyId entry, so the retry
                    // keeps only the family filter.
                    if(!result || ReferenceEquals(currentSpecPart, null))
                    {
                        var familyNames = new StringCollection();
                        familyNames.Add(propertyNames[0]);
                        var familyValues = new StringCollection();
                        familyValues.Add(propertyValues[0]);
                        result = IsToolExecutePossible_Sub(
                                specMgr,
                                familyNames,
                                familyValues,
                                nominalDiameter,
                                false,
                                out currentSpecPart,
                                out useSize2);
                    }
                }

            }
            return result;
        }

        /// <summary>
        /// オブジェクトを追加する。
        /// </summary>
        /// <param name="sender">送信元。</param>
        /// <param name="e">イベント。</param>
        private void OnIdleInsertInModel(object sender, EventArgs e)
        {
            // Unsubscribed first so the handler runs only once per deferral.
            Autodesk.AutoCAD.ApplicationServices.Core.Application.Idle -= OnIdleInsertInModel;

            // No AutoCAD command starts on this path, so the internal name is set and the start
            // handler is called by hand. Because the event's name is empty, the handler falls back
            // to _currentCommandName and writes the working spec and size.
            _currentCommandName = CommandName_Internal;
            OnDoc_CommandWillStart(this, new CommandEventArgs(string.Empty));

            try
            {
            // The document is locked because this runs from the application Idle event, outside
            // any command.
            using (_p3dDoc.LockDocument())
            {

                // Engish 単位かつ Size に"'"が含まれていたら削除する
                String s = null;

                // Uses Size, not WorkSize, because this path is taken only when no spec part
                // matched.
                if (Size.EndsWith("'"))
                {
                    s = Size.Substring(0, Size.Length - 1);
                }
                else
                {
                    s = Size;
                }

                Autodesk.ProcessPower.PnP3dSpecUI.PnP3dSpecCheckUpdateUtilMgd.InsertInModel(_specName, _objectClassName, _partFamilyId, s, _sizeRecordId);

                // Queues two Ctrl+C cancel characters to the document after the insert.
                _p3dDoc.SendStringToExecute("\x03\x03", true, false, false);
            }
            }
            catch (System.Exception ex)
            {
                Log.Error(ex.Message, ex);
            }
            // This handler does not subscribe to CommandFailed, so an exception from InsertInModel
            // is logged here and the command end below still restores state and reports Completed.
            OnDoc_CommandEnded(this, new CommandEventArgs(string.Empty));

            // Cleared after the simulated end, so later command events with an empty name are not
            // mistaken for this placer's command.
            _currentCommandName = null;
        }

        /// <summary>
        /// ドキュメントのイベントを接続する。
        /// </summary>
        private void ConnectDocEvents()
        {
            if(_documentEventsConnected) return;

            _p3dDoc.CommandWillStart += OnDoc_CommandWillStart;
            _p3dDoc.CommandEnded += OnDoc_CommandEnded;
            _p3dDoc.CommandFailed += OnDoc_CommandFailed;
            _p3dDoc.CommandCancelled += OnDoc_CommandCancelled;

            _documentEventsConnected = true;
        }

        /// <summary>
        /// ドキュメントのイベントを切断する。
        /// </summary>
        private void DisconnectDocEvents()
        {
            // Runs only when the handlers are attached, so repeated calls from CleanUp and
            // InsertFinished are harmless.
            if(_documentEventsConnected && !ReferenceEquals(_p3dDoc, null))
            {
                _p3dDoc.CommandWillStart -= OnDoc_CommandWillStart;
                _p3dDoc.CommandEnded -= OnDoc_CommandEnded;
                _p3dDoc.CommandFailed -= OnDoc_CommandFailed;
                _p3dDoc.CommandCancelled -= OnDoc_CommandCancelled;

                _documentEventsConnected = false;
            }
        }

        /// <summary>
        /// Created lazily on first access and kept in a static field, so every PartPlacer reads and
        /// writes the same UISettings instance.
        /// </summary>
        private static UISettings P3dUISettings
        {
            get
            {
                if (ReferenceEquals(_p3dUISettings, null))
                {
                    _p3dUISettings = new UISettings();
                }
                return _p3dUISettings;
            }
        }

        /// <summary>
        /// コマンド開始時に実行される。
        /// </summary>
        /// <param name="sender">送信元。</param>
        /// <param name="e">イベント。</param>
        private void OnDoc_CommandWillStart(object sender, CommandEventArgs e)
        {
            // Real commands supply GlobalCommandName; the simulated calls from OnIdleInsertInModel
            // pass an empty name, so the stored internal name is used instead.
            String globalCommandName = string.IsNullOrEmpty(e.GlobalCommandName) ?
                _currentCommandName : e.GlobalCommandName;

            if (IsPartPlacerCommand(globalCommandName))
            {
                if (!string.IsNullOrEmpty(_specName))
                {
                    P3dUISettings.CurrentSpec = _specName;
                }

                // WorkSize wins over Size; an empty spec or size leaves the current UI value
                // untouched.
                if (!string.IsNullOrEmpty(WorkSize))
                {
                    P3dUISettings.CurrentSize = WorkSize;
                }
                else
                {
                    if (!string.IsNullOrEmpty(Size))
                    {
                        P3dUISettings.CurrentSize = Size;
                    }
                }
            }
        }

        /// <summary>
        /// エディタの指定点を要求するイベントを接続する。
        /// </summary>
        public void ConnectEditorEvent()
        {
            // Sets the flag that lets DisconnectEditorEvent remove this handler later.
            _p3dDoc.Editor.PromptingForPoint += OnEditor_PromptingForPoint;
            _editorEventsConnected = true;

        }

        /// <summary>
        /// エディタの指定点を要求するイベントを切断する。
        /// </summary>
        public void DisconnectEditorEvent()
        {
            if (_editorEventsConnected && !ReferenceEquals(_p3dDoc, null))
            {
                _p3dDoc.Editor.PromptingForPoint -= OnEditor_PromptingForPoint;

                _editorEventsConnected = false;
            }
        }

        /// <summary>
        /// 指定点を要求する時に実行される。
        /// </summary>
        /// <param name="sender">送信元。</param>
        /// <param name="e">イベント。</param>
        public virtual void OnEditor_PromptingForPoint(Object sender, PromptPointOptionsEventArgs e)
        {
            // Does nothing unless the sender is an Editor.
            if (!(sender is Editor editor)) return;

            String text = null;
            if (_isFlipped)
            {
                text = "_Next ";
            }

            if(!string.IsNullOrWhiteSpace(text))
            {
                String commandName = (String)Autodesk.AutoCAD.ApplicationServices.Core.Application.GetSystemVariable("CMDNAMES");

                // "_Next" を送信する
                var docPost = editor.Document;

                // The handler removes itself before sending, so only the first point prompt is
                // answered. A later DisconnectEditorEvent then removes a handler that is no longer
                // attached, which does nothing.
                docPost.Editor.PromptingForPoint -= OnEditor_PromptingForPoint;
                // The text is queued to the prompting editor's document without activating it and
                // without echo.
                docPost.SendStringToExecute(text, false, false, false);
            }
        }

        /// <summary>
        /// コマンド終了に実行される。
        /// </summary>
        /// <param name="sender">送信元。</param>
        /// <param name="e">イベント。</param>
        private void OnDoc_CommandEnded(object sender, CommandEventArgs e)
        {
            // Command end and cancel both go through InsertFinished, so a cancelled command still
            // reports Success if objects were already inserted.
            String globalCommandName = string.IsNullOrEmpty(e.GlobalCommandName) ?
                _currentCommandName : e.GlobalCommandName;

            if (IsPartPlacerCommand(globalCommandName))
            {
                InsertFinished(globalCommandName);
            }
        }

        /// <summary>
        /// コマンドキャンセルに実行される。
        /// </summary>
        /// <param name="sender">送信元。</param>
        /// <param name="e">イベント。</param>
        private void OnDoc_CommandCancelled(object sender, CommandEventArgs e)
        {
            String globalCommandName = string.IsNullOrEmpty(e.GlobalCommandName) ?
                _currentCommandName : e.GlobalCommandName;

            if (IsPartPlacerCommand(globalCommandName))
            {
                InsertFinished(globalCommandName);
            }
        }

        /// <summary>
        /// コマンドエラー時に実行される。
        /// </summary>
        /// <param name="sender">送信元。</param>
        /// <param name="e">イベント。</param>
        private void OnDoc_CommandFailed(object sender, CommandEventArgs e)
        {
            // Unlike end and cancel, a failure always reports Fail, whatever PlacerEvents has
            // recorded.
            String globalCommandName = string.IsNullOrEmpty(e.GlobalCommandName) ?
                _currentCommandName : e.GlobalCommandName;

            if (!IsPartPlacerCommand(globalCommandName)) return;

            RestorePreviousSpecAndSize();

            CleanUp();

            if (_isDisposed) return;

            RaiseInsertFailed();
        }

        /// <summary>
        /// 追加終了時の処理。
        /// </summary>
        /// <param name="globalCommandName">グローバルのコマンド名。</param>
        private void InsertFinished(string globalCommandName)
        {
            // Restores the previous spec and size, unhooks everything, then decides success by the
            // inserted-object count. If the placer has been disposed, nothing is raised.
            try
            {
                if (IsPartPlacerCommand(globalCommandName))
                {
                    RestorePreviousSpecAndSize();
                }

                CleanUp();

                if (_isDisposed) return;

                DisconnectDocEvents();

                _placerEvents.DisconnectTableEvent();

                // For example, cancelling before any part is placed leaves the count at 0 and
                // raises Fail.
                if (_placerEvents.InsertedBaseObjects.Count > 0)
                {

                    RaiseInsertSucceeded(_placerEvents);
                }
                else
                {
                    RaiseInsertFailed();
                }
            }
            catch (System.Exception ex)
            {
                Log.Error(ex.Message, ex);
                // After logging, the exception is rethrown to whatever raised the command event.
                throw;
            }
        }

        /// <summary>
        /// Restores the spec and size that were current before the command.
        /// </summary>
        private void RestorePreviousSpecAndSize()
        {
            // Empty saved values are skipped, so the spec and size set for placement then stay
            // current.
            if (!string.IsNullOrEmpty(_previousSpecName))
            {
                P3dUISettings.CurrentSpec = _previousSpecName;
            }

            if (!string.IsNullOrEmpty(_previousSize))
            {
                P3dUISettings.CurrentSize = _previousSize;
            }
        }

        /// <summary>
        /// PartPlacer のコマンドかを判定する。
        /// </summary>
        /// <param name="currentCommandName">現在実行しているコマンド名。</param>
        /// <returns>「ExecuteTool」「ExecuteTool_Internal」の場合は true、それ以外は false</returns>
        private bool IsPartPlacerCommand(string currentCommandName)
        {
            // Case-insensitive exact match: "executetool" and "EXECUTETOOL_INTERNAL" match, while
            // "ExecuteTool2", null and blank names do not.
            return !string.IsNullOrWhiteSpace(currentCommandName) &&
                       (currentCommandName.Equals(
                           CommandName,
                           StringComparison.InvariantCultureIgnoreCase) ||
                        currentCommandName.Equals(
                            CommandName_Internal,
                            StringComparison.InvariantCultureIgnoreCase));
        }

    }
}
