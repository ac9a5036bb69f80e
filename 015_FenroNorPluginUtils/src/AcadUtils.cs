using System;
using System.Globalization;

// AutoCad
using FenroNor.PlantToolLogger;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.Colors;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.Windows;
using log4net;

namespace FenroNor.PluginUtils
{
  public static partial class AcadUtils
  {
    #region Logging

    private static ILog Log => LogHelper.Log();

    #endregion

    #region Linewidth

    /// <summary>
    /// Get the LineWeight from a double
    /// </summary>
    /// <param name="val"></param>
    /// <returns></returns>
    public static LineWeight? DoubleToLineWeight(double val)
    {
      // Exact double comparison: only literals such as 0.25 map; 0.25000001 returns null. Values
      // are millimetres matching the LineWeight names, e.g. 0.53 gives LineWeight053.
      if (val == 0.0)
      {
        return LineWeight.LineWeight000;
      }

      if (val == 0.05)
      {
        return LineWeight.LineWeight005;
      }

      if (val == 0.09)
      {
        return LineWeight.LineWeight009;
      }

      if (val == 0.13)
      {
        return LineWeight.LineWeight013;
      }

      if (val == 0.15)
      {
        return LineWeight.LineWeight015;
      }

      if (val == 0.18)
      {
        return LineWeight.LineWeight018;
      }

      if (val == 0.2)
      {
        return LineWeight.LineWeight020;
      }

      if (val == 0.25)
      {
        return LineWeight.LineWeight025;
      }

      if (val == 0.3)
      {
        return LineWeight.LineWeight030;
      }

      if (val == 0.35)
      {
        return LineWeight.LineWeight035;
      }

      if (val == 0.4)
      {
        return LineWeight.LineWeight040;
      }

      if (val == 0.5)
      {
        return LineWeight.LineWeight050;
      }

      if (val == 0.53)
      {
        return LineWeight.LineWeight053;
      }

      if (val == 0.6)
      {
        return LineWeight.LineWeight060;
      }

      if (val == 0.7)
      {
        return LineWeight.LineWeight070;
      }

      if (val == 0.8)
      {
        return LineWeight.LineWeight080;
      }

      if (val == 0.9)
      {
        return LineWeight.LineWeight090;
      }

      if (val == 1.0)
      {
        return LineWeight.LineWeight100;
      }

      if (val == 1.06)
      {
        return LineWeight.LineWeight106;
      }

      if (val == 1.2)
      {
        return LineWeight.LineWeight120;
      }

      if (val == 1.4)
      {
        return LineWeight.LineWeight140;
      }

      if (val == 1.58)
      {
        return LineWeight.LineWeight158;
      }

      if (val == 2.0)
      {
        return LineWeight.LineWeight200;
      }

      if (val == 2.11)
      {
        return LineWeight.LineWeight211;
      }

      // No special value - Use ByLayer
      if (val == -1.0)
      {
        return LineWeight.ByLayer;
      }

      // No special value - Use ByBlock
      if (val == -2.0)
      {
        return LineWeight.ByBlock;
      }

      // No special value - Use Default
      if (val == -3.0)
      {
        return LineWeight.ByLineWeightDefault;
      }

      // Any other value returns null, leaving the choice of fallback to the caller.
      return null;
    }

    #endregion

    #region Color

    #region AutoCAD

    /// <summary>
    /// Index 0 and 256 are mapped to ByBlock and ByLayer color methods; every other index is
    /// treated as an ACI color.
    /// </summary>
    public static Color ColorIndexToColor(short colorIndex)
    {
      if (colorIndex == 0)
      {
        // ByBlock (0)
        return Color.FromColorIndex(ColorMethod.ByBlock, colorIndex);
      }

      if (colorIndex == 256)
      {
        // ByLayer (256)
        return Color.FromColorIndex(ColorMethod.ByLayer, colorIndex);
      }

      return Color.FromColorIndex(ColorMethod.ByAci, colorIndex);
    }

    /// <summary>
    /// Expects exactly three comma-separated bytes such as "255,128,0"; spaces around numbers,
    /// values above 255 or a wrong count give null.
    /// </summary>
    public static Color ColorRgbToColor(string colorRgb)
    {
      if (!string.IsNullOrEmpty(colorRgb))
      {
        // Empty entries are dropped, so "255,,128,0" still counts as three values.
        string[] rgbValues = colorRgb.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);

        if (rgbValues != null)
        {
          byte r, g, b;
          if (rgbValues.Length == 3 && byte.TryParse(rgbValues[0], out r) && byte.TryParse(rgbValues[1], out g) && byte.TryParse(rgbValues[2], out b))
          {
            return Color.FromRgb(r, g, b);
          }
        }
      }

      return null;
    }

    /// <summary>
    /// Names are matched ignoring case; otherwise the text is parsed as a number, so "300" gives
    /// 300 without a range check.
    /// </summary>
    public static short? ColorNameToIndex(string colorName)
    {
      // name to color index mapping
      if (string.Equals(colorName, "ByBlock", StringComparison.OrdinalIgnoreCase))
      {
        return 0;
      }

      if (string.Equals(colorName, "red", StringComparison.OrdinalIgnoreCase))
      {
        return 1;
      }

      if (string.Equals(colorName, "yellow", StringComparison.OrdinalIgnoreCase))
      {
        return 2;
      }

      if (string.Equals(colorName, "green", StringComparison.OrdinalIgnoreCase))
      {
        return 3;
      }

      if (string.Equals(colorName, "cyan", StringComparison.OrdinalIgnoreCase))
      {
        return 4;
      }

      if (string.Equals(colorName, "blue", StringComparison.OrdinalIgnoreCase))
      {
        return 5;
      }

      if (string.Equals(colorName, "magenta", StringComparison.OrdinalIgnoreCase))
      {
        return 6;
      }

      if (string.Equals(colorName, "white", StringComparison.OrdinalIgnoreCase))
      {
        return 7;
      }

      if (string.Equals(colorName, "ByLayer", StringComparison.OrdinalIgnoreCase))
      {
        return 256;
      }

      short value;

      if (short.TryParse(colorName, out value))
      {
        return value;
      }

      return null;
    }

    /// <summary>
    /// Check if a colorname/value is valid
    /// </summary>
    /// <param name="value"></param>
    /// <returns></returns>
    public static bool IsValidColor(string value)
    {
      // Catch "UseCurrent"
      if (value.Equals("UseCurrent", StringComparison.OrdinalIgnoreCase))
      {
        return true;
      }

      // Try to check the color given
      var cc = new System.Drawing.ColorConverter();
      var index = ColorNameToIndex(value);

      if (index != null)
      {
        try
        {
          // The index is round-tripped through ColorConverter and any conversion error counts as
          // invalid.
          cc.ConvertFromString(index.Value.ToString());
          return true;
        }
        catch (System.Exception)
        {
          return false;
        }
      }

      return false;
    }

    #endregion
    #endregion Color

    #region Database and Transaction
    /// <summary>
    /// Tests if a Point is on a curve
    /// </summary>
    /// <param name="curve">curve entity</param>
    /// <param name="point3d">point to find</param>
    /// <param name="tolerance">tolerance for the point comparison</param>
    /// <returns></returns>
    public static bool IsPointOnCurve(Curve curve, Point3d point3d, Tolerance tolerance)
    {
      // Any exception, including one from an off-curve point, makes the result false.
      try
      {
        // GetDistAtPoint and GetClosestPointTo are throwing exceptions when the given point is off the line.
        var pClose = curve.GetClosestPointTo(point3d, false);
        // Result is ignored; the call is kept because it throws when the point is not on the
        // curve.
        curve.GetDistAtPoint(point3d);

        return pClose.IsEqualTo(point3d, tolerance);
      }
      catch
      {
        return false;
      }
    }
    #endregion

    #region Other Helpers
    /// <summary>
    /// Check if a point is on the "cv1" Curve while Intersection points are from "cv1" and "cv2"
    /// </summary>
    /// <param name="cv1">Curve where the given point should be on</param>
    /// <param name="cv2">Curve where the point also intersect on</param>
    /// <param name="pt">Point to test</param>
    /// <returns>That is on the cv1 line with intersection from cv1 and cv2</returns>
    public static bool IsPointOnCurve(Curve cv1, Curve cv2, Point3d pt, Tolerance tolerance)
    {
      // True only when pt lies within tolerance.EqualPoint of an actual intersection point of the
      // two curves.
      if (GetCurveIntersectionPoints(cv1, cv2, out var interSecPts))
      {
        foreach (Point3d p in interSecPts)
        {
          if (p.DistanceTo(pt) < tolerance.EqualPoint)
          {
            return true;
          }
        }
      }
      return false;
    }
    /// <summary>
    /// Is any command in process?
    /// </summary>
    /// <returns></returns>
    public static bool IsCommandInProgress()
    {
      Document doc = Application.DocumentManager.MdiActiveDocument;
      // CommandInProgress is empty when no command runs; no active document also gives false.
      if (doc != null && !string.IsNullOrEmpty(doc.CommandInProgress))
      {
        return true;
      }

      return false;
    }

/// <summary>
/// Balloon notification
/// </summary>
/// <param name="appName"></param>
/// <param name="msg"></param>
	public static void ShowNotificationBalloon(string appName, System.Drawing.Icon trayIcon, IconType messageIconType, string title, string msg)
	{
    // A new tray item is added per call and removed again when its bubble closes.
    TrayItem ti = new TrayItem() { ToolTipText = appName, Icon = trayIcon };
    Application.StatusBar.TrayItems.Add(ti);
    TrayItemBubbleWindow bubble = new TrayItemBubbleWindow() { Title = title, Text = msg, IconType = messageIconType };
    ti.ShowBubbleWindow(bubble);
    Application.StatusBar.Update();
    // The handler is attached after the bubble is shown.
    bubble.Closed += (o, args) =>
    {
      // Bubble window close can also occur after main window & status bar is closed. So add try catch
      try
      {
        Application.StatusBar.TrayItems.Remove(ti);
        Application.StatusBar.Update();
      }
      catch
      {
        // do nothing
      }
    };
	}
  /// <summary>
  /// isNotInLayout
  /// </summary>
  /// <returns></returns>
  public static bool IsInModel()
	{
    // TILEMODE true means model space is active. Throws when no document is active.
    return Application.DocumentManager.MdiActiveDocument.Database.TileMode;
  }
  /// <summary>
  /// isNotInModel
  /// </summary>
  /// <returns></returns>
  public static bool IsInLayout()
  {
    return !IsInModel();
  }
  /// <summary>
  /// isInLayoutPaper
  /// </summary>
  /// <returns></returns>
  public static bool IsInLayoutPaper()
  {
    var activeDocument = Application.DocumentManager.MdiActiveDocument;
    var database = activeDocument.Database;
    var editor = activeDocument.Editor;
    
    //Model
    if ( database.TileMode )
    {
      return false;
    }

    // No paper space viewport means nothing paper-level can be current.
    if ( database.PaperSpaceVportId == ObjectId.Null )
    {
      return false;
    }

    //Bin in Model
    if ( editor.CurrentViewportObjectId == ObjectId.Null )
    {
      return false;
    }

    //Aktueller Viewport Papier
    if ( editor.CurrentViewportObjectId == database.PaperSpaceVportId )
    {
      return true;
    }

    else
    {
      return false; 
    }
  }

  /// <summary>
  /// isInLayoutViewport
  /// </summary>
  /// <returns></returns>
  public static bool IsInLayoutViewport()
  {
    // In a layout but inside a floating viewport.
    return IsInLayout() && !IsInLayoutPaper();
  }
  /// <summary>
  /// Gets current value of system variable "SYNCSTYLESMODE" and return it.
  /// </summary>
  /// <returns>Value of system variable "SYNCSTYLESMODE"</returns>
  public static int GetSyncStyleVariableValue()
  {
    try
    {
      Variable var = SystemObjects.Variables["SYNCSTYLESMODE"];
      if (var != null)
      {
        return Convert.ToInt32(var.Value);
      }
    }
    catch { }
    // if the system variable does not exist return all checked.
    return 0xffff;
  }

  #region AutoCADCulture

  /// <summary>
    /// Returns the culture info part of the current AutoCAD session's language.
    /// </summary>
    /// <returns>The culture info of the current AutoCAD session's language.</returns>
    public static CultureInfo AutoCADCulture
    {
      get
      {
        // Built anew from the product LCID on each access.
        return new CultureInfo(SystemObjects.DynamicLinker.ProductLcid);
      }
    }

    /// <summary>
    /// Checkt, ob AutoCAD Deutsch ist
    /// </summary>
    /// <returns></returns>
    public static bool IsGermanAutoCAD()
    {
      try
      {
        // "DEU" is the three-letter Windows name for German; any culture error gives false.
        return (AutoCADCulture.ThreeLetterWindowsLanguageName.Equals("DEU", StringComparison.OrdinalIgnoreCase));
      }
      catch (System.Exception) { }
      return false;
    }
    #endregion
    #endregion

    #region CommandEvents
	public static bool IsPipeAddCommandInProgress(CommandEventArgs e)
	{
		// Global command names are compared ignoring case, so "PLANTPIPEADD" also matches.
		if (e != null && string.Equals(e.GlobalCommandName, "PLantPipeAdd", StringComparison.InvariantCultureIgnoreCase))
		{
			return true;
		}

		return false;
	}

	#endregion

	}
}
