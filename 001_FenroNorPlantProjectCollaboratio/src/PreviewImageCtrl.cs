/*
 * Shows a preview image for a selected project file in a zoomable picture editor. When the
 * resolved file exists on disk, its thumbnail is read at once from the drawing database. Otherwise
 * a thumbnail cached by path is shown if it is current; if not, a SyncPreview background worker
 * fetches it from the signed-in document service into the cache. The cache and the last selected
 * path are static, so every instance shares them.
 */
using System;
using System.Collections.Concurrent;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.ProcessPower.ProjectManager;

namespace FenroNor.PlantProjectCollaboration
{
  public partial class PreviewImageCtrl : UserControl
  {
    #region Members

    /// <summary>
    /// Keyed by resolved file path. Each value pairs the check-in time the thumbnail was fetched
    /// for with the bitmap, and a null value marks a fetch in progress.
    /// </summary>
    private static ConcurrentDictionary<string, Tuple<DateTime, Bitmap>> m_thumbnailCache =
      new ConcurrentDictionary<string, Tuple<DateTime, Bitmap>>();

    /// <summary>
    /// Set on each non-null selection and read when a worker completes, so a finished worker shows
    /// the latest selection's cache entry, not necessarily the file it fetched.
    /// </summary>
    private static string selecteNodeFile = string.Empty;

    #endregion Members

    #region Constructors

    public PreviewImageCtrl()
    {
      InitializeComponent();
    }

    #endregion Constructors

    #region Methods

    public void SetPreviewImage(PnPProjectFile pfile, Project prj)
    {
      if (pfile == null || prj == null)
      {
        _detailsPreview.Image = null;
      }
      else
      {
        selecteNodeFile = pfile.ResolvedFilePath;
        if (!String.IsNullOrEmpty(selecteNodeFile) && System.IO.File.Exists(selecteNodeFile))
        {
          // This is most likely a DWG file that we can read the thumbnail from.
          Bitmap bmp = null;
          bool opened = false;
          Database sourceDb = PnPProjectUtils.GetDatabase(selecteNodeFile, out opened);
          if (null != sourceDb)
            bmp = sourceDb.ThumbnailBitmap;

          // The database is disposed only when opened comes back false.
          if (!opened && sourceDb != null)
            sourceDb.Dispose();

          _detailsPreview.Image = bmp;
        }
        else
        {
          bool doSyncSetThumbnail = true;
          if (m_thumbnailCache.ContainsKey(selecteNodeFile) && m_thumbnailCache[selecteNodeFile] != null)
          {
            var docServer = prj.OwnerPlantProject.DocumentService;
            if (docServer != null && docServer.SignedIn)
            {
              // The cached bitmap is used only when the server's check-in time is not later than
              // the stored one. A newer check-in falls through and starts a fetch.
              if (DateTime.Compare(docServer.GetDocFile(pfile).CheckedInTime, m_thumbnailCache[selecteNodeFile].Item1) <= 0)
              {
                _detailsPreview.Image = m_thumbnailCache[selecteNodeFile].Item2;
                doSyncSetThumbnail = false;
              }
            }
          }

          // A cache hit returns here and skips RecalculatePictureBoxSize.
          if (!doSyncSetThumbnail)
            return;

          var syncPreview = new SyncPreview(_detailsPreview, prj, pfile);
          if (syncPreview == null)
          {
            this.Visible = false;
          }
          else
          {
            syncPreview.Start();
          }
        }
      }

      // For a started fetch this sizes the box around the image still shown. The fetched image
      // arrives later without a resize.
      RecalculatePictureBoxSize();
    }

    /// <summary>
    /// Returns false when no image is set. Otherwise it keeps 17 pixels below the box. For example,
    /// with height 202 and an image 100 high, the box becomes 185 and Top = (202 - 17 - 185) / 2 =
    /// 0.
    /// </summary>
    public bool RecalculatePictureBoxSize()
    {
      if (_detailsPreview.Image == null)
        return false;

      if (_detailsPreview.Image.Height < Height - 17)
      {
        _detailsPreview.Height = Height - 17;
      }

      _detailsPreview.Properties.SizeMode = DevExpress.XtraEditors.Controls.PictureSizeMode.Zoom;
      _detailsPreview.Left = (Width - _detailsPreview.Width) / 2;
      _detailsPreview.Top = (Height - 17 - _detailsPreview.Height) / 2;

      return true;
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Component Designer generated code

    /// <summary> 
    /// Required method for Designer support - do not modify 
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this._detailsPreview = new DevExpress.XtraEditors.PictureEdit();
      ((System.ComponentModel.ISupportInitialize)(this._detailsPreview.Properties)).BeginInit();
      this.SuspendLayout();
      // 
      // _detailsPreview
      // 
      this._detailsPreview.Dock = System.Windows.Forms.DockStyle.Fill;
      this._detailsPreview.Location = new System.Drawing.Point(0, 0);
      this._detailsPreview.Margin = new System.Windows.Forms.Padding(0, 0, 0, 10);
      this._detailsPreview.Name = "_detailsPreview";
      this._detailsPreview.Properties.AllowScrollOnMouseWheel = DevExpress.Utils.DefaultBoolean.True;
      this._detailsPreview.Properties.AllowScrollViaMouseDrag = true;
      this._detailsPreview.Properties.AllowZoomOnMouseWheel = DevExpress.Utils.DefaultBoolean.True;
      this._detailsPreview.Properties.ShowMenu = false;
      this._detailsPreview.Properties.ShowZoomSubMenu = DevExpress.Utils.DefaultBoolean.True;
      this._detailsPreview.Properties.ZoomingOperationMode = DevExpress.XtraEditors.Repository.ZoomingOperationMode.MouseWheel;
      this._detailsPreview.Properties.ZoomPercent = 200D;
      this._detailsPreview.Size = new System.Drawing.Size(300, 200);
      this._detailsPreview.TabIndex = 0;
      this._detailsPreview.Properties.NullText = " ";
      this._detailsPreview.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
      this._detailsPreview.Properties.Appearance.BackColor = Color.Transparent;
      // 
      // PreviewImageCtrl
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this._detailsPreview);
      this.Name = "PreviewImageCtrl";
      this.Size = new System.Drawing.Size(302, 202);
      ((System.ComponentModel.ISupportInitialize)(this._detailsPreview.Properties)).EndInit();
      this.ResumeLayout(false);

    }

    #endregion

    #endregion Methods

    #region Classes

    /// <summary>
    /// DoWork only fills the shared cache, and RunWorkerCompleted sets the picture from it. Start
    /// is called once after construction.
    /// </summary>
    public class SyncPreview
    {
      #region Members

      private DevExpress.XtraEditors.PictureEdit _pictureEdit;
      private Project _project;
      private PnPProjectFile _pnpProjectFile;
      private readonly BackgroundWorker previewSyncWorker = new BackgroundWorker();

      #endregion Members

      #region Constructors

      public SyncPreview(object ctrl, Project prj, PnPProjectFile pfile)
      {
        var pe = ctrl as DevExpress.XtraEditors.PictureEdit;
        if (pe == null)
          return;

        _pictureEdit = pe;
        _project = prj;
        _pnpProjectFile = pfile;
        previewSyncWorker.DoWork += SyncPreviewWorker_DoWork;
        previewSyncWorker.RunWorkerCompleted += SyncPreviewWorker_RunWorkerCompleted;
      }

      #endregion Constructors

      #region Methods

      private void SyncPreviewWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
      {
        if (!String.IsNullOrEmpty(selecteNodeFile) &&
            m_thumbnailCache.ContainsKey(selecteNodeFile) && m_thumbnailCache[selecteNodeFile] != null)
        {
          _pictureEdit.Image = m_thumbnailCache[selecteNodeFile].Item2;
        }
        else
        {
          _pictureEdit.Image = null;
        }
      }

      private void SyncPreviewWorker_DoWork(object sender, DoWorkEventArgs e)
      {
        if (_pnpProjectFile == null)
          return;

        var fileKey = _pnpProjectFile.ResolvedFilePath;
        // First we add a null entry so that the file is not readded for this state!
        // This is only needed in case a lot of fast selection changes occur
        if (!m_thumbnailCache.ContainsKey(fileKey))
        {
          lock (m_thumbnailCache)
          {
            // If TryAdd fails, another worker added the key first and this one quits. An existing
            // key, even a placeholder, lets the fetch go ahead and refresh it.
            if (!m_thumbnailCache.TryAdd(fileKey, null))
              return;
          }
        }

        Tuple<DateTime, Bitmap> thumbBmp = null;
        try
        {
          if (_project == null)
            return;

          var docServer = _project.OwnerPlantProject.DocumentService;

          if (docServer == null || !docServer.SignedIn)
          {
            return;
          }

          // The returned image is copied into a new Bitmap before the using block disposes it, and
          // the copy replaces the placeholder.
          using (var packthumbnail = docServer.GetThumbnail(_pnpProjectFile as PnPProjectDrawing))
          {
            thumbBmp = new Tuple<DateTime, Bitmap>(docServer.GetDocFile(_pnpProjectFile).CheckedInTime,
            new Bitmap(packthumbnail));

            m_thumbnailCache[fileKey] = thumbBmp;
          }
        }
        catch (Exception)
        {
          thumbBmp = null;
        }
        finally
        {
          // Any early return or exception leaves thumbBmp null. The key is then removed, whether
          // it holds a placeholder or an older cached entry, so a later selection fetches afresh.
          if (thumbBmp == null)
          {
           lock (m_thumbnailCache)
           {
             if (m_thumbnailCache.ContainsKey(fileKey))
             {
               m_thumbnailCache.TryRemove(fileKey, out thumbBmp);
            }
          }   
        }
    }
      }

      public void Start()
      {
        previewSyncWorker.RunWorkerAsync();
      }

      #endregion Methods
    }

    #endregion Classes
  }
}
