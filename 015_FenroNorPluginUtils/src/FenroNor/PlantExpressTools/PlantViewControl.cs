/*
 * Shows a plant project drawing in a preview control and zooms it to one object's extents. A
 * drawing id is resolved to a workspace path, the file is read into a side database held in _db
 * together with _dwgId, and the view is built from that database, or from an open document's
 * database when the same file is open. ZoomToObject first shows the object's drawing if another
 * one is loaded, then finds the entity by handle. ReleaseDrawing disposes the database and sets
 * _dwgId to -1, so the next request reloads.
 */
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.ProcessPower.DataLinks;
using Autodesk.ProcessPower.PlantInstance;
using Autodesk.ProcessPower.ProjectManager;
using Autodesk.ProcessPower.Common;
using Autodesk.ProcessPower.PnIDGUIUtil;
using DevExpress.XtraEditors;
using System;
using System.Linq;
using FenroNor.PlantToolLogger;
using log4net;
using IoPath = System.IO.Path;
using Application = Autodesk.AutoCAD.ApplicationServices.Core.Application;

namespace FenroNor.PlantExpressTools
{
  public sealed class PlantViewControl : PanelControl
  {
    private static ILog Log => LogHelper.Log();

    private readonly OPCGsPreviewCtrl _previewControl;
    /// <summary>
    /// Id of the drawing currently held in _db; -1 after a release.
    /// </summary>
    private int _dwgId;
    /// <summary>
    /// Database read from file and owned by this control; disposed only in ReleaseDrawing.
    /// </summary>
    private Database _db;

    public PlantViewControl()
    {
      _previewControl = new OPCGsPreviewCtrl { Dock = System.Windows.Forms.DockStyle.Fill };
      Controls.Add(_previewControl);
      BackColor = System.Drawing.Color.Black;
    }

    /// <summary>
    /// Also releases the database, so the next ShowDrawing has to read the file again.
    /// </summary>
    public void ClearView()
    {
      if (_previewControl.m_View != null)
        _previewControl?.ClearView();

      _previewControl?.ClearAll();
      ReleaseDrawing();
    }

    public bool CanShowDrawing()
    {
      return Application.DocumentManager.MdiActiveDocument != null;
    }

    public void TryZoomToObject(PpObjectId objectId)
    {
      if (CanShowDrawing())
      {
        Visible = true;
        ZoomToObject(objectId);
      }
      else
      {
        Visible = false;
      }
    }

    public void TryShowDrawing(int dwgId)
    {
      if (CanShowDrawing())
      {
        Visible = true;
        ShowDrawing(dwgId);
      }
      else
      {
        Visible = false;
      }
    }

    private void ShowDrawing(int dwgId)
    {
      var filePath = ResolveFilePath(dwgId);

      if (!IsFilePathValid(filePath))
        return;

      // The file is read again only when a different drawing is asked for; LoadDb yields null when
      // loading failed and ReleaseDrawing cleared _db.
      if (_dwgId != dwgId)
      {
        _db = LoadDb(filePath);

        if (_db == null)
          return;
      }

      _dwgId = dwgId;

      var doc = Application.DocumentManager.MdiActiveDocument;

      try
      {
        // PushDbmod and the PopDbmod in finally keep the active document's modified flag as it was
        // before the view was built.
        doc?.PushDbmod();

        // A document open under the same path is preferred, so the preview shows its in-memory
        // database rather than the copy read from file.
        var projectDrawingDatabase = GetProjectDrawingDocument(filePath);

        if (projectDrawingDatabase == null)
          _previewControl.GenerateView(_db, BlockTableRecord.ModelSpace);
        else
          _previewControl.GenerateView(projectDrawingDatabase, BlockTableRecord.ModelSpace);

        _previewControl.Update();
        _previewControl.Focus();
      }
      catch (Exception e)
      {
        Log.Error(e.Message);
        // Releasing on failure forces a fresh load on the next call.
        ReleaseDrawing();
      }
      finally
      {
        doc?.PopDbmod();
      }
    }

    public void ZoomToObject(PpObjectId objectId)
    {
      // Example: with drawing 3 shown and the object in drawing 7, drawing 7 is loaded before the
      // lookup.
      if (_dwgId != objectId.DwgId)
      {
        ShowDrawing(objectId.DwgId);
      }

      if (_db == null)
        return;

      // The object's handle is looked up in _db; TryGetObjectId fails when the handle is not in
      // this drawing.
      var handle = new Handle(objectId.dbHandle);

      using (var trans = _db.TransactionManager.StartOpenCloseTransaction())
      {
        var dbObjectId = ObjectId.Null;

        if (!_db.TryGetObjectId(handle, out dbObjectId))
          return;

        if (dbObjectId.IsNull || !dbObjectId.IsValid)
          return;

        if (!dbObjectId.IsValid)
          return;

        var entity = trans.GetObject(dbObjectId, OpenMode.ForRead, false) as Entity;

        if (entity == null)
          return;

        // Attribute definitions are not zoomed to.
        if (entity is AttributeDefinition)
          return;

        // The entity is disposed and the transaction committed even when GeometricExtents throws.
        try
        {
          var gExtens = entity.GeometricExtents;
          ZoomToExtents(gExtens);
        }
        finally
        {
          entity.Dispose();
          trans.Commit();
        }
      }
    }

    private void ZoomToExtents(Extents3d extents3d)
    {
      if (_db == null)
        return;

      // -1 marks a released drawing.
      if (_dwgId == -1)
        return;

      _previewControl.ZoomToExtent(extents3d);
      
      _previewControl.Update();
    }
    
    private void ReleaseDrawing()
    {
      if (_db == null)
        return;

      _db.Dispose();
      _db = null;
      _dwgId = -1;
    }

    private Database LoadDb(string filePath)
    {
      #region User vars

      if (string.IsNullOrEmpty(filePath))
        return null;

      // ClearView disposes and nulls _db, so a new Database with no default objects and no
      // document is always created below.
      if (_db != null)
      {
        ClearView();
      }

      if (_db == null)
      {
        _db = new Database(false, true);
      }

      var doc = Application.DocumentManager.MdiActiveDocument;

      #endregion

      DocumentLock acDocLock = null;

      var dbmodPushed = false;

      try
      {
        #region Open DWG and do first setup when the DB was open

        var extension = IoPath.GetExtension(filePath);

        // DXF files are imported; other files are checked with FileExistsChecker first, and a
        // missing file throws into the catch, which releases the database.
        if (!string.IsNullOrEmpty(extension) && string.Equals(extension, ".dxf", StringComparison.OrdinalIgnoreCase))
        {
            _db.DxfIn(filePath, null);
        }
        else
        {
            if (!FileExistsChecker.FileExists(filePath, 3000))
                throw new System.IO.FileNotFoundException();
            _db.ReadDwgFile(filePath, FileOpenMode.OpenForReadAndAllShare, true, null	);
        }
        
        // The document lock and Dbmod push are held only for Init; dbmodPushed makes sure PopDbmod
        // runs only after a matching push.
        if (doc != null)
        {
          doc.PushDbmod();
          dbmodPushed = true;
					acDocLock = doc.LockDocument();
        }
        #endregion
			  _previewControl.Init(doc, _db, true);
			}
      catch (Exception)
      {
        ReleaseDrawing();
      }
      finally
      {
        acDocLock?.Dispose();
        // if we have pushed we cann popp save.
        if (dbmodPushed)
          doc.PopDbmod();
      }

      return _db;
    }

    private static Database GetProjectDrawingDocument(string filePath)
    {
      var documentManager = Application.DocumentManager;

      if (documentManager == null || string.IsNullOrEmpty(filePath))
        return null;

      // Matches open documents by name, ignoring case; null when none matches.
      return documentManager.OfType<Document>()
        .Where(o => String.Equals(o.Name, filePath, StringComparison.OrdinalIgnoreCase))
        .Select(o => o.Database)
        .FirstOrDefault();
    }

    private static string ResolveFilePath(int dwgId)
    {
      // Only the "PnId" project part is searched; ids that do not name a drawing there give null.
      var project = PlantApplication.CurrentProject.ProjectParts["PnId"];
      var projectItem = project?.FindProjectItem(dwgId) as PnPProjectDrawing;
      
      if (projectItem == null)
        return null;

      // "Select <PnIDObject>" works only with absolute path.
      return project.GetResolvedWorkspaceFilePath(projectItem);
    }

    private static bool IsFilePathValid(string filePath)
    {
      // Null, empty or whitespace-only paths are rejected.
      return !string.IsNullOrWhiteSpace(filePath);
    }
  }
}
