/*
 * Wraps one project part manager for a data manager view model. It tracks a list of data views,
 * which view is active, and the set of selected drawing GUIDs, and it raises events when these
 * change. Subclasses supply the views through CreateDataViews, which runs on the first read of
 * DataViews. Drawing selection goes from SelectDrawing into the drawing-scope views, which then
 * refresh. Database refreshes flow through RefreshData into every view. Most methods log an
 * exception and then rethrow it, so callers still see the failure.
 */
using FenroNor.AcPlant.Project;
using FenroNor.ElriTor;
using Autodesk.ProcessPower.ProjectManager;
using log4net;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using EventHandler = System.EventHandler;

namespace FenroNor.PlantDataManagerPlugin
{
  /// <summary>
  /// Implementations must return views from CreateDataViews. The first returned view becomes the
  /// active one.
  /// </summary>
  internal abstract class BaseProjectPartModel : IDisposable
  {
    protected readonly ProjectPartManager _projectPart;
    /// <summary>
    /// Stays null until DataViews is first read, and goes back to null after Dispose or
    /// CleanUpDataViews, so a later read builds a fresh set.
    /// </summary>
    private List<ViewHandler> _dataViews;
    private ViewHandler _activeDataView;
    /// <summary>
    /// Holds drawing GUIDs. Views with IsDrawingScope set receive this same collection object, not
    /// a copy.
    /// </summary>
    private StringCollection _selectedDrawings = new StringCollection();

    private static ILog Log
    {
      get { return PlantToolLogger.LogHelper.Log(); }
    }

    protected BaseProjectPartModel(ProjectPartManager projectPart)
    {
      _projectPart = projectPart;
    }

    public event EventHandler ActiveNodeViewChanged;
    public event EventHandler ActiveDataViewChanged;
    public event EventHandler SelectedDrawingsChanged;

    protected abstract List<ViewHandler> CreateDataViews();

    #region Properties
    public List<ViewHandler> DataViews
    {
      get
      {
        if (_dataViews == null)
        {
          InitDataViews();
        }

        return _dataViews;
      }
    }

    public ViewHandler ActiveDataView
    {
      get
      {
        return _activeDataView;
      }
      set
      {
        // The check compares references, so assigning the view that is already active raises no
        // event.
        if (!ReferenceEquals(_activeDataView, value))
        {
          _activeDataView = value;
          RaiseActiveDataViewChanged();
        }
      }
    }

    public List<PnPProjectItem> ProjectItems
    {
      get
      {
        return _projectPart.ProjectItems;
      }
    }

    public StringCollection SelectedDrawings
    {
      get
      {
        return _selectedDrawings;
      }

      // Replaces the collection without raising SelectedDrawingsChanged and without pushing it to
      // the drawing-scope views. That only happens on the next SelectDrawing call.
      set
      {
        _selectedDrawings = value;
      }
    }

    public IDatabase_ Database
    {
      get
      {
        return _projectPart.Database;
      }
    }

    public ProjectPartType PartType
    {
      get
      {
        return _projectPart.PartType;
      }
    }
    #endregion

    #region Methods
    public CategorizedProperties GetDrawingProperties(string dwgGuid)
    {
      return _projectPart.GetDrawingProperties(dwgGuid);
    }

    public bool ApplyDrawingProperties(int drawingRowId, StringCollection columnNames, StringCollection values)
    {
      return _projectPart.ApplyDrawingProperties(drawingRowId, columnNames, values);
    }

    public void MarkProjectWritten()
    {
      _projectPart.MarkProjectWritten();
    }

    public virtual void Dispose()
    {
      // Each view is disposed and the list is dropped. If DataViews is read after this, new views
      // are created.
      try
      {
        if (_dataViews != null)
        {
          foreach (var dh in _dataViews)
          {
            dh.Dispose();
          }

          _dataViews = null;
        }
      }
      catch (Exception ex)
      {
        Log.Error(ex.Message, ex);
        throw;
      }
    }

    public string GetProjectItemDisplayName(PnPProjectItem item)
    {
      if (item != null)
      {
        return _projectPart.GetProjectItemDisplayName(item);
      }

      return null;
    }

    /// <summary>
    /// Handles a single drawing or a whole folder tree. Items that are neither a drawing nor a
    /// folder change nothing. For example, take a folder holding three drawings, two of them
    /// already selected, with select set to true: one GUID is added and changed becomes true. If
    /// every GUID is already in the wanted state, no refresh or event happens.
    /// </summary>
    public void SelectDrawing(PnPProjectItem item, bool select)
    {
      try
      {
        if (item == null)
        {
          throw new ArgumentNullException("dwgItem");
        }

        PnPProjectDrawing drawing = item as PnPProjectDrawing;
        PnPProjectFolder folder = item as PnPProjectFolder;

        bool changed = false;
        if (drawing != null)
        {
          string dwgGuid = ProjectUtils.GetDrawingGuid(drawing);
          if (!_selectedDrawings.Contains(dwgGuid) && select)
          {
            changed = true;
            _selectedDrawings.Add(dwgGuid);
          }
          else if (_selectedDrawings.Contains(dwgGuid) && !select)
          {
            changed = true;
            _selectedDrawings.Remove(dwgGuid);
          }
        }
        else if (folder != null)
        {
          foreach (string dwgGuid in GetAllDrawingsFromFolder(folder))
          {
            if (!_selectedDrawings.Contains(dwgGuid) && select)
            {
              changed = true;
              _selectedDrawings.Add(dwgGuid);
            }
            else if (_selectedDrawings.Contains(dwgGuid) && !select)
            {
              changed = true;
              _selectedDrawings.Remove(dwgGuid);
            }
          }
        }

        // The drawing-scope views are refreshed before any event fires, so handlers see views that
        // already reflect the new selection.
        if (changed)
        {
          RefreshDrawingScopeDataView();
          RaiseSelectedDrawingsChanged();
          RaiseActiveDataViewChanged();
        }
      }
      catch (Exception ex)
      {
        Log.Error(ex.Message, ex);
        throw;
      }
    }

    /// <summary>
    /// Unlike the item overload, this one raises SelectedDrawingsChanged before it refreshes the
    /// drawing-scope views.
    /// </summary>
    public void SelectDrawing(string dwgGuid, bool select)
    {
      try
      {
        bool contains = _selectedDrawings.Contains(dwgGuid);

        bool changed = false;
        if (!contains && select)
        {
          _selectedDrawings.Add(dwgGuid);
          changed = true;
        }
        else if (contains && !select)
        {
          _selectedDrawings.Remove(dwgGuid);
          changed = true;
        }

        if (changed)
        {
          SelectedDrawingsChanged?.Invoke(this, EventArgs.Empty);
          RefreshDrawingScopeDataView();
          RaiseActiveDataViewChanged();
        }
      }
      catch (Exception ex)
      {
        Log.Error(ex.Message, ex);
        throw;
      }
    }

    /// <summary>
    /// With raiseChangeEvent set to false, only the views that already exist are refreshed, and no
    /// event is raised.
    /// </summary>
    public virtual void RefreshDataViews(bool raiseChangeEvent)
    {
      try
      {
        if (_dataViews != null)
        {
          foreach (ViewHandler dh in _dataViews)
          {
            dh.Refresh();
          }
        }

        if (raiseChangeEvent && ActiveDataView != null)
        {
          ActiveDataView.Refresh();
          RaiseActiveDataViewChanged();
        }
      }
      catch (Exception ex)
      {
        Log.Error(ex.Message, ex);
        throw;
      }
    }

    /// <summary>
    /// Cached database data is reloaded first, so the views refreshed afterwards read the new
    /// values. With no database, nothing happens.
    /// </summary>
    public virtual void RefreshData()
    {
      try
      {
        IDatabase_ database = Database;
        if (database != null)
        {
          database.RefreshCachedData();
          RefreshDataViews(true);
        }
      }
      catch (Exception ex)
      {
        Log.Error(ex.Message, ex);
        throw;
      }
    }

    /// <summary>
    /// Walks the tree depth first, collecting drawings at every nesting level. For example, a
    /// folder holding drawing A and a subfolder with drawings B and C returns A, B, C in child
    /// order.
    /// </summary>
    private static StringCollection GetAllDrawingsFromFolder(PnPProjectFolder folder)
    {
      StringCollection dwgGuids = new StringCollection();
      try
      {
        foreach (PnPProjectItem item in folder.Children)
        {
          PnPProjectDrawing drawing = item as PnPProjectDrawing;
          if (drawing != null)
          {
            string dwgGuid = ProjectUtils.GetDrawingGuid(drawing);
            dwgGuids.Add(dwgGuid);
          }
          else
          {
            PnPProjectFolder subFolder = item as PnPProjectFolder;
            if (subFolder != null)
            {
              StringCollection subGuids = GetAllDrawingsFromFolder(subFolder);
              if (subGuids != null)
              {
                foreach (string subGuid in subGuids)
                {
                  dwgGuids.Add(subGuid);
                }
              }
            }
          }
        }

        return dwgGuids;
      }
      catch (Exception ex)
      {
        Log.Error(ex.Message, ex);
        throw;
      }
    }

    internal void CleanUpDataViews()
    {
      try
      {
        if (_dataViews != null)
        {
          foreach (ViewHandler dh in _dataViews)
          {
            dh.Dispose();
          }

          _dataViews.Clear();
        }

        // Set to null even when the list was already null, so InitDataViews always starts from an
        // empty state.
        _dataViews = null;
      }
      catch (Exception ex)
      {
        Log.Error(ex.Message, ex);
        throw;
      }
    }

    private void InitDataViews()
    {
      try
      {
        // Old views are disposed before new ones are created, so the earlier handlers and their
        // subscriptions are released.
        CleanUpDataViews();

        _dataViews = CreateDataViews();
        if (_dataViews != null)
        {
          foreach (ViewHandler dh in _dataViews)
          {
            dh.ActiveNodeViewChanged += OnViewHandler_ActiveNodeViewChanged;
          }

          // The active view is set straight into the field, so no ActiveDataViewChanged is raised
          // during initialization. An empty list makes the index throw, and that exception is
          // logged and rethrown.
          _activeDataView = _dataViews[0];
        }
      }
      catch (Exception ex)
      {
        Log.Error(ex.Message, ex);
        throw;
      }
    }

    #endregion

    #region Event handling
    private void OnViewHandler_ActiveNodeViewChanged(object sender, EventArgs e)
    {
      try
      {
        // Node changes in views that are not active are ignored. Only the active view's changes
        // reach listeners of this model.
        if (sender == ActiveDataView)
        {
          ActiveNodeViewChanged?.Invoke(this, EventArgs.Empty);
        }
      }
      catch (Exception ex)
      {
        Log.Error(ex.Message, ex);
        throw;
      }
    }

    private void RaiseActiveDataViewChanged()
    {
      try
      {
        ActiveDataViewChanged?.Invoke(this, EventArgs.Empty);
      }
      catch (Exception ex)
      {
        Log.Error(ex.Message, ex);
        throw;
      }
    }

    private void RaiseSelectedDrawingsChanged()
    {
      try
      {
        SelectedDrawingsChanged?.Invoke(this, EventArgs.Empty);
      }
      catch (Exception ex)
      {
        Log.Error(ex.Message, ex);
        throw;
      }
    }

    private void RefreshDrawingScopeDataView()
    {
      try
      {
        // Reading DataViews creates the views if they do not exist yet, so a selection change can
        // trigger the first CreateDataViews call.
        foreach (ViewHandler dh in DataViews)
        {
          if (dh.IsDrawingScope)
          {
            dh.SelectedDrawingGuids = SelectedDrawings;
            dh.Refresh();
          }
        }
      }
      catch (Exception ex)
      {
        Log.Error(ex.Message, ex);
        throw;
      }
    }

    #endregion
  }
}
