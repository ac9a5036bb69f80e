/*
 * Places a not-yet-placed pipe or signal line from the project data into the drawing, then links
 * the drawn line's new row back to the source object. The constructor checks that the line and its
 * optional group are of matching classes. It also finds the class's table and styled symbol,
 * resolves the style id and builds a palette tool. Place hooks the document's command events and
 * the table's new-row event, turns off the style's tag prompt and runs the tool. The new-row
 * handler stores the created row id in _newRowId. When the SLINE command ends, fails or is
 * cancelled, the handlers unhook everything and restore the tag type, then either finish the link
 * or report failure or cancellation.
 */
using System;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Windows.ToolPalette;
using Autodesk.ProcessPower.DataObjects;
using Autodesk.ProcessPower.PnIDGUIUtil;
using Autodesk.ProcessPower.ProjectManager;
using Autodesk.ProcessPower.Styles;
using FenroNor.PlantDataManagerCommon;
using FenroNor.PlantToolResources.Resources;
using FenroNor.ElriTor;
using FenroNor.AcPlant;
using System.Drawing;
using FenroNor.PlantToolLogger;
using log4net;

namespace FenroNor.PlantDataManagerPlugin
{
	/// <summary>
	/// Only the first row added to the watched class table after Place counts as the placed line,
	/// because the new-row handler unhooks itself after recording it.
	/// </summary>
	internal class ObjectPlacerLine : ObjectPlacerBase
	{
    /// <summary>
    /// The logger is fetched from LogHelper on every access rather than cached in a field.
    /// </summary>
    private static ILog Log
    {
      get
      {
        return LogHelper.Log();
      }
    }
		#region Constructors
		/// <summary>
		/// Every failure is logged and rethrown, so a constructed instance always has a table, a
		/// symbol name, a valid style id and a non-null tool.
		/// </summary>
		public ObjectPlacerLine(Project	project, IDatabase_ database, Document doc, string dwgGuid,
			PlantObjectId lineObjectId, PlantObjectId groupObjectId)
			: base(project, database, doc, dwgGuid)
		{
      try
      {
        _lineObjectId = lineObjectId;
        _groupObjectId = groupObjectId;

        // Do some checking on the arguments.
        if (!lineObjectId.IsGraphicalNotPlaced)
        {
          throw new ArgumentException("Object is not of type GNPO", "lineObjectId");
        }

        // The line's class decides which group class is accepted: SignalLineGroup for signal
        // lines, PipeLineGroup for pipe lines. An invalid group id is allowed and means the line
        // has no group.
        if (_database.IsObjectOfClassType(lineObjectId, "SignalLines"))
        {
          _isSignal = true;
          if ((groupObjectId.IsValid) &&
            (!_database.IsObjectOfClassType(groupObjectId, "SignalLineGroup")))
          {
            string groupClass = _database.GetObjectClassName(groupObjectId);
            throw new ArgumentException(string.Format("Object is of type '{0}'. Expected type SignalLineGroup", groupClass),
              "groupObjectId");
          }
        }
        else if (_database.IsObjectOfClassType(lineObjectId, "PipeLines"))
        {
          if ((groupObjectId.IsValid) &&
            (!_database.IsObjectOfClassType(groupObjectId, "PipeLineGroup")))
          {
            string groupClass = _database.GetObjectClassName(groupObjectId);
            throw new ArgumentException(String.Format("Object is of type '{0}'. Expected type PipeLineGroup", groupClass),
              "groupObjectId");
          }
        }
        else
        {
          throw new ArgumentException("Object is not a pipe or signal line", "lineObjectId");
        }

        // This class table is the one watched for the new row, so the placed line's row must land
        // in the same class as the source line.
        string className = database.GetObjectClassName(lineObjectId);
        PnPDatabase pnpCon = project.DataLinksManager.GetPnPDatabase();
        if (!pnpCon.Tables.Contains(className))
        {
          string msg = String.Format(PlantToolsResources.Msg_ClassDoesNotExistInProject, className);
          throw new PDMException(msg);
        }

        _table = pnpCon.Tables[className];

        // Get the name of the styled symbol defined in the class. This is used in creating
        // the custom tool and getting the style id to disable tag prompt.
        _symbolName = database.GetClassGraphicalSymbol(className);

        if ((string.IsNullOrEmpty(_symbolName)))
        {
          string msg = String.Format(PlantToolsResources.Msg_ClassDoesNotHaveGraphicalStyleDefined, className);
          throw new PDMException(msg);
        }

        // The style lookup runs under a document lock and transaction. Any error, including an
        // invalid id, is echoed to the command line and replaced by the same symbol-not-found
        // exception, so the transaction is committed only on success.
        using (_doc.LockDocument())
        {
          using (Transaction t = _doc.TransactionManager.StartTransaction())
          {
            try
            {
              _styleObjId = StyleUtil.GetStyleIdFromName(_symbolName, StyleType.StyledSymbol);
              if (!_styleObjId.IsValid)
              {
                throw new PDMException(String.Format(PlantToolsResources.Msg_SymbolNotFoundInTheProject, _symbolName));
              }
            }
            catch (Exception ex)
            {
              EditorHelper.WriteMessage(ex.Message);
              throw new PDMException(String.Format(PlantToolsResources.Msg_SymbolNotFoundInTheProject, _symbolName));
            }

            t.Commit();
          }
        }

        // Create the tool for inserting the object
        _tool = CreateToolData(_symbolName, true);
        // A null tool is treated as a fatal construction error, so Place never has to deal with a
        // missing tool on a constructed instance.
        if (_tool == null)
        {
          throw new PDMException(PlantToolsResources.Msg_FailedToCreateToolForPlacingObject);
        }
      }
      catch (Exception ex)
      {
        Log.Error(ex.Message, ex);
        throw;
      }
		}
		#endregion

		#region Methods
    /// <summary>
    /// Handlers are hooked and the tag prompt disabled before Execute, so the command events and
    /// the new row created while the tool runs are caught. If _tool is null, nothing happens and no
    /// event is raised.
    /// </summary>
    public override void Place()
		{
      try
      {
        if (_tool != null)
        {
          try
          {
            this.ConnectDocEvents();
            this.ConnectTableEvent();
            this.DisableStyleTagPrompt();
            _tool.Execute(0, _doc.Window, new Point(100, 100), 0);
          }
          catch (Exception)
          {
            // If the tool never starts, no command event will fire, so the handlers are detached,
            // the tag type is restored and the failure is reported here before rethrowing.
            this.DisconnectDocEvents();
            this.DisconnectTableEvent();
            this.ResetStyleTagPrompt();
            this.RaiseInsertFailed();
            throw;
          }
        }
      }
      catch (Exception ex)
      {
        Log.Error(ex.Message, ex);
        throw;
      }
		}
    /// <summary>
    /// Same as Place, with one more log entry if it throws.
    /// </summary>
    public override void Eval()
    {
      try
      {
        Place();
      }
      catch (Exception ex)
      {
        Log.Error(ex.Message, ex);
        throw;
      }
    }

    /// <summary>
    /// Unhooks the handlers and disposes the tool, but does not restore the style's tag type; only
    /// the command handlers and Place's failure path do that.
    /// </summary>
    public override void Dispose()
    {
      try
      {
        this.CleanUp();
      }
      catch (Exception ex)
      {
        Log.Error(ex.Message, ex);
        throw;
      }
    }

    #region Private Methods

    /// <summary>
    /// The tool is nulled after disposal, so a later call, such as from Dispose after a command
    /// handler already ran, skips it.
    /// </summary>
    private void CleanUp()
		{
      try
      {
        DisconnectDocEvents();
        DisconnectTableEvent();
        if (this._tool != null)
        {
          this._tool.Dispose();
          this._tool = null;
        }
      }
      catch (Exception ex)
      {
        Log.Error(ex.Message, ex);
        throw;
      }
		}

		private void ConnectDocEvents()
		{
      try
      {
        // All three outcomes are hooked because the command can end in any of them, and each one
        // must unhook and restore state.
        _doc.CommandEnded += new CommandEventHandler(OnDoc_CommandEnded);
        _doc.CommandFailed += new CommandEventHandler(OnDoc_CommandFailed);
        _doc.CommandCancelled += new CommandEventHandler(OnDoc_CommandCancelled);
      }
      catch (Exception ex)
      {
        Log.Error(ex.Message, ex);
        throw;
      }
		}

		private void DisconnectDocEvents()
		{
      try
      {
        // Unhooking is skipped when there is no document.
        if (_doc != null)
        {
          _doc.CommandEnded -= new CommandEventHandler(OnDoc_CommandEnded);
          _doc.CommandFailed -= new CommandEventHandler(OnDoc_CommandFailed);
          _doc.CommandCancelled -= new CommandEventHandler(OnDoc_CommandCancelled);
        }
      }
      catch (Exception ex)
      {
        Log.Error(ex.Message, ex);
        throw;
      }
		}

		private void ConnectTableEvent()
		{
      try
      {
        // The row id arrives through this event, which is the only link between the drawn line and
        // its data row.
        _table.TableNewRow += new PnPTableNewRowEventHandler(OnTable_TableNewRow);
      }
      catch (Exception ex)
      {
        Log.Error(ex.Message, ex);
        throw;
      }
		}

		private void DisconnectTableEvent()
		{
      try
      {
        _table.TableNewRow -= new PnPTableNewRowEventHandler(OnTable_TableNewRow);
      }
      catch (Exception ex)
      {
        Log.Error(ex.Message, ex);
        throw;
      }
		}

		/// <summary>
		/// Disables the styled symbol 's tag prompt.
		/// </summary>
		private void DisableStyleTagPrompt()
		{
      try
      {
        // With an invalid style id the prompt is left unchanged and _resetTag stays false, so the
        // later reset does nothing.
        if (!_styleObjId.IsValid)
        {
          var str = String.Format("[LineObjectPlacer][DisableStyleTagPrompt] styleObjId ({0}) not valid", _styleObjId);
          Log.Warn(str);
          return;
        }

        // A failure here is only logged; placement goes ahead with the tag prompt still active.
        try
        {
          using (_doc.LockDocument())
          {
            using (Transaction t = _doc.TransactionManager.StartTransaction())
            {
              LineStyle style = t.GetObject(this._styleObjId, OpenMode.ForRead) as LineStyle;
              // The type is changed only when it is not already NoPrompt. The old value is saved
              // and _resetTag set, so the reset writes back only what was changed. For example, a
              // style already at NoPrompt leaves _resetTag false.
              if ((style != null) && (style.TagType != TagType.NoPrompt))
              {
                _previousStyleTagType = style.TagType;
                style.UpgradeOpen();
                style.TagType = TagType.NoPrompt;
                t.Commit();
                this._resetTag = true;
                string str = "[ObjectPlacer] Tag prompt disabled; old tag type: " + this._previousStyleTagType.ToString();
                Log.Info(str);
              }
            }
          }
        }
        catch (Exception ex)
        {
          string str = "Failed to disable tag prompt: " + ex.Message;
          Log.Error(str);
        }
      }
      catch (Exception ex)
      {
        Log.Error(ex.Message, ex);
        throw;
      }
		}

    /// <summary>
    /// Opens the style as the base Style type for writing and puts back the saved tag type. Errors
    /// are echoed, logged and rethrown to the caller.
    /// </summary>
    private void ResetStyleTagPrompt()
    {
      try
      {
        if ((_resetTag) && (_styleObjId.IsValid))
        {
          using (_doc.LockDocument())
          {
            using (Transaction t = _doc.TransactionManager.StartTransaction())
            {
              Style style = t.GetObject(_styleObjId, OpenMode.ForWrite) as Style;
              if (style != null)
              {
                style.TagType = _previousStyleTagType;
                t.Commit();
              }
            }
          }
        }
      }
      catch (Exception ex)
      {
        string str = "Failed to reset tag prompt: " + ex.Message;
        EditorHelper.WriteMessage(str);
        Log.Error(str, ex);
        throw;
      }
    }

    /// <summary>
    /// Runs only once a new row id was recorded. It copies the source line's properties onto the
    /// new row, finds the group row linked to the new line and notifies the plant database with
    /// both old and new ids. It then raises the success event.
    /// </summary>
    private void HandleLinePlaced()
    {
      try
      {
        if (_newRowId != -1)
        {
          // The new row id is wrapped as a placed object id for the notification below.
          PlantObjectId lineId = new PlantObjectId(_newRowId, PlantObjectType.Placed);

          // Transfer the selected line properties.
          TransferProperties(_project, _database, _table, _lineObjectId,
            _newRowId, null);

          // groupId stays Null when no group was given or no related group row is found, and it is
          // passed on as Null in that case.
          PlantObjectId groupId = PlantObjectId.Null;
          if (_groupObjectId.IsValid)
          {
            // Get the group that was assigned to the new line.
            int groupRowId = -1;

            // The relationship, role and class names depend on _isSignal. Only the first related
            // row is used. For example, an empty result leaves groupRowId at -1, so no group
            // properties are copied.
            PnPRowIdArray relatedRows = null;
            if (_isSignal)
            {
              relatedRows = _project.DataLinksManager.GetRelatedRowIds("SignalLineGroupRelationship", "SignalLine",
                _newRowId, "SignalLineGroup");
            }
            else
            {
              relatedRows = _project.DataLinksManager.GetRelatedRowIds("PipeLineGroupRelationship", "PipeLine",
                _newRowId, "PipeLineGroup");
            }

            if ((relatedRows != null) && (relatedRows.Count > 0))
            {
              groupRowId = relatedRows.First.Value;
            }

            if (groupRowId != -1)
            {
              // The group row's own class name picks its table, which may differ from the line's
              // table.
              String className = _project.DataLinksManager.GetObjectClassname(groupRowId);
              PnPTable table = _project.DataLinksManager.GetPnPDatabase().Tables[className];

              groupId = new PlantObjectId(groupRowId, PlantObjectType.Placed);

              // Group properties are copied only when the given group is itself not placed; a
              // placed group's row gets no transfer here.
              if (_groupObjectId.IsNotPlaced)
              {
                // Transfer the selected line group properties.
                TransferProperties(_project, _database, table, _groupObjectId,
                  groupRowId, null);
              }
            }
          }

          // Receives the drawing guid, the line kind, and the source and new ids for both line and
          // group.
          _database.ACPDatabase.HandleGNPOLinePlaced(_dwgGuid, _isSignal,
            _lineObjectId, lineId, _groupObjectId, groupId);

          RaiseInsertSucceeded();
        }
      }
      catch (Exception ex)
      {
        Log.Error(ex.Message, ex);
        throw;
      }
    }
		#endregion

		#region Private Document Event Handlers
		/// <summary>
		/// Other commands are ignored. Cleanup and tag reset run before the outcome is decided.
		/// Segments drawn before Escape still produce a row, so a recorded row is finished as a
		/// success and only an empty result counts as cancelled.
		/// </summary>
		private void OnDoc_CommandCancelled(object sender, CommandEventArgs e)
		{
      try
      {
        // Make sure this is the command we want
        if (!e.GlobalCommandName.Equals("SLINE", StringComparison.InvariantCultureIgnoreCase))
        {
          return;
        }

        // Clean up events
        CleanUp();
        ResetStyleTagPrompt();

        // The user may have hit escape after a few lines segments, so
        // we still have things to process.
        if (_newRowId != -1)
        {
          HandleLinePlaced();
        }
        else
        {
          this.RaiseInsertCancelled();
        }
      }
      catch (Exception ex)
      {
        Log.Error(ex.Message, ex);
        throw;
      }
		}

		/// <summary>
		/// Same as the cancel path, except that having no row raises InsertFailed instead of
		/// InsertCancelled.
		/// </summary>
		private void OnDoc_CommandFailed(object sender, CommandEventArgs e)
		{
      try
      {
        // Make sure this is the command we want
        if (!e.GlobalCommandName.Equals("SLINE", StringComparison.InvariantCultureIgnoreCase))
        {
          return;
        }

        // Clean up events
        CleanUp();
        ResetStyleTagPrompt();

        if (_newRowId != -1)
        {
          HandleLinePlaced();
        }
        else
        {
          this.RaiseInsertFailed();
        }
      }
      catch (Exception ex)
      {
        Log.Error(ex.Message, ex);
        throw;
      }
		}

		/// <summary>
		/// A normal end with no recorded row means the new line could not be tied to its data row,
		/// so it is reported to the user, logged and raised as a failure.
		/// </summary>
		private void OnDoc_CommandEnded(object sender, CommandEventArgs e)
		{
      try
      {
        // Make sure this is the command we want
        if (!e.GlobalCommandName.Equals("SLINE", StringComparison.InvariantCultureIgnoreCase))
        {
          return;
        }

        // Clean up events
        CleanUp();
        ResetStyleTagPrompt();

        if (_newRowId != -1)
        {
          HandleLinePlaced();
        }
        else
        {
          // Something went wrong, we are unable to connect to the line
          // rowId.
          string msg = "Error: Failed to retrieve new object id";
          EditorHelper.WriteMessage(msg);
          Log.Error(msg);
          this.RaiseInsertFailed();
        }
      }
      catch (Exception ex)
      {
        Log.Error(ex.Message, ex);
        throw;
      }
		}
		#endregion

		#region Private Table Event Handler
		/// <summary>
		/// RowId is cast to int for _newRowId. The handler unhooks at once so that later rows in
		/// the same table do not overwrite the first one.
		/// </summary>
		private void OnTable_TableNewRow(object sender, PnPTableNewRowEventArgs e)
		{
      try
      {
        _newRowId = (int)e.Row.RowId;

        this.DisconnectTableEvent();
      }
      catch (Exception ex)
      {
        Log.Error(ex.Message, ex);
        throw;
      }
		}
		#endregion
    #endregion

    #region Instance Variables
    /// <summary>
    /// Table watched for the new line row, set once in the constructor.
    /// </summary>
    private readonly PnPTable _table;
    private Tool _tool;
    private readonly PlantObjectId _lineObjectId;
    private readonly PlantObjectId _groupObjectId;
    private readonly string _symbolName;
    /// <summary>
    /// -1 means no new row has been seen yet; HandleLinePlaced and the command handlers test
    /// against it.
    /// </summary>
    private int _newRowId = -1;
    private ObjectId _styleObjId = ObjectId.Null;
    private bool _resetTag = false;
    /// <summary>
    /// Meaningful only while _resetTag is true; it holds the tag type the style had before the
    /// prompt was disabled.
    /// </summary>
    private TagType _previousStyleTagType;
    /// <summary>
    /// Chooses the signal or pipe relationship names when looking up the group row.
    /// </summary>
    private readonly bool _isSignal;
    #endregion
  }
}
