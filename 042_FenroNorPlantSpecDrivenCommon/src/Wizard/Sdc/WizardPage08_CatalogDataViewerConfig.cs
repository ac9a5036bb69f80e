/*
 * Builds the wizard page where the user sets the column order of the catalog data viewer. Each
 * time the page is entered, it collects the external column names of the visible class spec
 * columns, the visible mapped columns and the visible port size mappings. Port mappings are
 * combined with their port name through AssemblePortColumnName. It then removes names from
 * SpecDrivenConfig.ColumnsOrder that are no longer present, appends new names, and binds a copy of
 * the result to the list box. The up and down buttons swap the selected entry with its neighbour
 * and write the new order to both lists.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using FenroNor.PlantProjectConfig.Configs;
using FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig;
using FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig.SpecDrivenLinkConfig;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantToolResources;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolLogger;
using log4net;


namespace FenroNor.PlantSpecDrivenCommon.Wizard.Sdc
{
  internal partial class WizardPage08_CatalogDataViewerConfig : LinkConfigWizardPage
  {
    private static ILog Log => LogHelper.Log();

    /// <summary>
    /// Mirrors SpecDrivenConfig.ColumnsOrder and serves as the list box's data source. Both button
    /// handlers rebuild it together with ColumnsOrder so the two stay equal.
    /// </summary>
    private readonly List<string> orderList = new List<string>();

    public WizardPage08_CatalogDataViewerConfig(LinkConfigWizard wizard) 
      : base(wizard)
    {
      // Removing the handler before adding it avoids registering it twice. The Disposed handler
      // detaches it from the static event.
      PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;
      PlantToolResources.PlantToolResources.PlantToolsLanguageChanged += OnCurrentLanguageChanged;
      Disposed += (s, e) => PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;
            
      InitializeComponent();
      Localize();

      // Each arrow image has its white background made transparent before the skin colors are
      // applied to the page.
      _upBtn.ImageOptions.Image = SkinColorHelper.MakeTransparentImage(PlantToolsResources.UpImage16x16, Color.White);
      _downBtn.ImageOptions.Image = SkinColorHelper.MakeTransparentImage(PlantToolsResources.DownImage16x16, Color.White);
      SkinColorHelper.ApplySkinColors(this);
    }

    public override bool IsCompleted
    {
        get
        {
            return true;
        }
    }

    public override string PageName
    {
      get { return PlantToolsResources.ColumnOrderPage_Heading; }
    }

    public override string PageDescription
    {
      get { return PlantToolsResources.ColumnOrer_Description; }
    }

    public override string PageTitle
    {
      get { return Wizard.WizardName + " (" + PlantToolsResources.SpecDriven + ")"; }
    }


    //---------------------------------------------------------------------------
    public override void OnEnterWizardPage()
    {
      // Runs on every entry so the order follows changes made on earlier pages. It runs even when
      // catalog data is off, so ColumnsOrder is synchronized either way.
      UpdateControls();
      RaiseCompletedStatusChangedEvent();

      if (!SpecDrivenConfig.LinkedFieldsSettings.CatalogDataEnabled)
      {
          _columnsList.Enabled = false;
          _upBtn.Enabled = false;
          _downBtn.Enabled = false;
      }
      else
      {
          _columnsList.Enabled = true;
          _upBtn.Enabled = true;
          _downBtn.Enabled = true;
      }
    }

    /// <summary>
    /// Leaving the wizard page
    /// </summary>
    public override bool OnLeaveWizardPage()
    {
      return true;
    }

    /// <summary>
    /// Localize the Winform design
    /// </summary>
    private void Localize()
    {
      _columnsOrder.Text = PlantToolsResources.Columnsorder;
    }

    //---------------------------------------------------------------------------
    /// <summary>
    /// when user changes from one language to another
    /// </summary>
    private void OnCurrentLanguageChanged(object sender, EventArgs e)
    {
      Localize();
    }

    /// <summary>
    /// Update the controls of the wizard page
    /// </summary>
    private void UpdateControls()
    {
      // Clearing the binding first means that assigning the same orderList instance at the end
      // binds it again and shows the rebuilt contents.
      _columnsList.DataSource = null;

      List<string> columns = new List<string>();
      foreach (LinkedColumnInfo info in SpecDrivenConfig.LinkedFieldsSettings.ClassSpecColumns)
      {
        if (info.Visible)
          columns.Add(info.ExternalColumn);
      }

      foreach (var info in SpecDrivenConfig.MappedColumns)
      {
          if (info.Visible)
              columns.Add(info.ExternalColumn);
      }

      foreach (var info in SpecDrivenConfig.MappedPortColumns)
      {
        foreach (var sizeInfo in info.MappedColumns)
        {
          if (!sizeInfo.Visible)
            continue;
          // Port columns use a name combined from the port name and the external column. The same
          // external column under two ports therefore gives two distinct entries.
          string col = SpecDrivenLinkConfiguration.AssemblePortColumnName(info.PortName, sizeInfo.ExternalColumn, false);
          columns.Add(col);
        }        
      }
     
      // Stale names are collected first and removed afterwards, because removing items from a List
      // while enumerating it throws.
      List<string> delCols = new List<string>();
      foreach (string s in SpecDrivenConfig.ColumnsOrder)
      {
        if (!columns.Contains(s))
        {
          delCols.Add(s);               
        }
      }

      foreach (string s in delCols)
      {
        SpecDrivenConfig.ColumnsOrder.Remove(s);
      }

      // New names go at the end, in the order they were collected, so the user's existing order is
      // kept. The Contains check adds a repeated name only once. Example: the order [A,B,C] with
      // the collected names C, A, D loses B and gains D, giving [A,C,D].
      foreach (string s in columns)
      {
        if (!SpecDrivenConfig.ColumnsOrder.Contains(s))
          SpecDrivenConfig.ColumnsOrder.Add(s);          
      }

      orderList.Clear();
      orderList.AddRange(SpecDrivenConfig.ColumnsOrder);

      _columnsList.DataSource = orderList;
      _columnsList.Refresh();
    }

    private void OnUpBtn_Click(object sender, EventArgs e)
    {
      // With no selection, index 0 is used. Up then does nothing, and Down moves the first item.
      // On an empty list, neither button changes anything.
      int selectedIndex = 0;
      if (_columnsList.SelectedIndex != -1)
      {
        selectedIndex = _columnsList.SelectedIndex;
      }

      List<string> newOrderList = new List<string>();
      // pre holds the previous item, so the selected item and the one above it trade places.
      // Example: [A,B,C] with index 2 selected gives [A,C,B], and the selection moves to index 1.
      if (selectedIndex > 0)
      {
        string pre = "";
        for (int i=0; i<orderList.Count; i++)
        {
          if (i == selectedIndex - 1)
          {
            newOrderList.Add(orderList[selectedIndex]);
          }
          else if (i == selectedIndex)
          {
            newOrderList.Add(pre);
          }
          else
          {
            newOrderList.Add(orderList[i]);
          }
          pre = orderList[i];
        }

        orderList.Clear();
        orderList.AddRange(newOrderList);

        SpecDrivenConfig.ColumnsOrder.Clear();
        SpecDrivenConfig.ColumnsOrder.AddRange(newOrderList);

        // Resets the binding, binds again and reselects the moved item, so repeated clicks keep
        // moving the same entry.
        _columnsList.DataSource = null;
        _columnsList.Update();
        _columnsList.DataBindings.Clear();
        _columnsList.Items.Clear();

        _columnsList.DataSource = orderList;
        _columnsList.SelectedIndex = selectedIndex - 1;
        _columnsList.Update();
      }
    }

    private void OnDownBtn_Click(object sender, EventArgs e)
    {
      int selectedIndex = 0;
      if (_columnsList.SelectedIndex != -1)
      {
        selectedIndex = _columnsList.SelectedIndex;
      }

      List<string> newOrderList = new List<string>();
      // Does nothing when the last item is selected. Example: [A,B,C] with index 0 selected stores
      // A in pre, yielding [B,A,C], and the selection moves to index 1.
      if (selectedIndex < orderList.Count - 1)
      {
        string pre = "";
        for (int i = 0; i < orderList.Count; i++)
        {
          if (i == selectedIndex)
          {
            pre = orderList[i];
            newOrderList.Add(orderList[selectedIndex + 1]);
          }
          else if (i == selectedIndex + 1)
          {
            newOrderList.Add(pre);
          }
          else
          {
            newOrderList.Add(orderList[i]);
          }
        }

        orderList.Clear();
        orderList.AddRange(newOrderList);

        SpecDrivenConfig.ColumnsOrder.Clear();
        SpecDrivenConfig.ColumnsOrder.AddRange(newOrderList);

        _columnsList.DataSource = null;
        _columnsList.Update();
        _columnsList.DataBindings.Clear();
        _columnsList.Items.Clear();

        _columnsList.DataSource = orderList;
        _columnsList.SelectedIndex = selectedIndex + 1;
        _columnsList.Update();
      }
    }
  }
}
