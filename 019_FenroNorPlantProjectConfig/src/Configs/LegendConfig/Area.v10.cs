#pragma warning disable CS1591

using System;
using System.Collections.Generic;
using System.Linq;

using FenroNor.PlantToolLogger;
using FenroNor.PlantToolsCommon;
using Autodesk.AutoCAD.Geometry;

namespace FenroNor.PlantProjectConfig.Configs.LegendConfig
{
  /// <summary>
  /// >Mapping ADT_CLASS to drawing legend area with Legend Styles
  /// </summary>
  public class Area
  {
    /// <summary>
    /// Snapshot taken by MakeSaveCopy. HasChanges compares against it.
    /// </summary>
    private FenroNor.PlantProjectConfig.Configs.LegendConfig.Area _saveCopy = null;
    private static log4net.ILog Log
    {
      get { return LogHelper.Log(); }
    }
    #region Properties

    public Area()
    {
    }
		/// <summary>
		/// Create an instance as a copy of the provided V2 instance.
		/// </summary>
		public Area(FenroNor.PlantProjectConfig.Configs.LegendConfig.V2.LegendConfiguration src)
		{
			this.AssignFrom(src, false);
    }

    /// <summary>
    /// Holds the parsed point. The StartPoint string is the form that is serialized, compared and
    /// hashed.
    /// </summary>
    [System.Xml.Serialization.XmlIgnore]
    private Point3d StartPoint3D { get; set; }
    /// <summary>
    /// Start Point (Bottom-Left Corner) of Legend
    /// </summary>
    [System.Xml.Serialization.XmlAttribute]
    public string StartPoint
    {
      get { return FenroNor.AcPlant.Extensions.Point3dExtensions.ToStringValue(this.StartPoint3D); }
      set { this.StartPoint3D = FenroNor.AcPlant.Extensions.Point3dExtensions.FromStringValue(value); }
    }
    /// <summary>
    /// X Radius of Legend
    /// </summary>
    [System.Xml.Serialization.XmlAttribute]
    public double MaxLength { get; set; }    // Scaled X-direction distance from StartPoint
    /// <summary>
    /// Y Radius of Legend
    /// </summary>
    [System.Xml.Serialization.XmlAttribute]
    public double MaxHeight { get; set; }    // Scaled Y-direction distance from StartPoint
    /// <summary>
    /// Copy of the data taken by MakeSaveCopy.
    /// </summary>
    [System.Xml.Serialization.XmlIgnore]
    public FenroNor.PlantProjectConfig.Configs.LegendConfig.Area SaveCopy
    {
      get { return this._saveCopy; }
      set { this._saveCopy = value; }
    }
    #endregion

    #region Validation
    /// <summary>
    /// True when the values differ from the snapshot. With no snapshot taken, it is always true.
    /// </summary>
    public bool HasChanges()
    {
      bool result = (this != this.SaveCopy);
      if (!result)
      {
        return this.AreTablesMissing();
      }
      return result;
    }

    public bool AreTablesMissing()
    {
      return false;
    }

    public bool HasErrors()
    {
      return false;
    }

    public void MakeSaveCopy()
    {
      this.SaveCopy = this.Clone(true);
    }

    public bool IsValid()
    {
      return true;
    }
    #endregion
    #region Equality
    public FenroNor.PlantProjectConfig.Configs.LegendConfig.Area Clone(bool makeSaveCopy = false)
    {
      FenroNor.PlantProjectConfig.Configs.LegendConfig.Area clone = new Area();
      clone.AssignFrom(this, makeSaveCopy);
      return clone;
    }

    /// <summary>
    /// makeSaveCopy has no effect here because Area holds no nested objects.
    /// </summary>
    public void AssignFrom(FenroNor.PlantProjectConfig.Configs.LegendConfig.Area src, bool makeSaveCopy = false)
    {
      this.StartPoint = src.StartPoint.StringCopy();
      this.MaxLength = src.MaxLength;
      this.MaxHeight = src.MaxHeight;
    }
		public void AssignFrom(FenroNor.PlantProjectConfig.Configs.LegendConfig.V2.LegendConfiguration src, bool makeSaveCopy = false)
		{
			this.StartPoint = src.LegendAreaStartPoint.StringCopy();
			this.MaxLength = src.LegendAreaMaxLength;
			this.MaxHeight = src.LegendAreaMaxHeight;
		}


		/// <summary>
		/// Compares the start point as text. Equal points written with different formatting could
		/// compare unequal unless the converter normalizes them.
		/// </summary>
		public bool Compare(FenroNor.PlantProjectConfig.Configs.LegendConfig.Area second)
    {
      if ((object)second == null)
      {
        return false;
      }
      if (this.StartPoint != second.StartPoint ||
       this.MaxLength != second.MaxLength ||
       this.MaxHeight != second.MaxHeight)
      {
        return false;
      }

      return true;
    }

    /// <summary>
    /// Static Equals override method.
    /// </summary>
    public static bool Equals(object first, object second)
    {
      // If both are null, then they are equal... right?
      if (first == null && second == null)
        return true;

      // We already know that second is not null, so they fail.
      if (first == null)
        return false;

      if (second == null)
        return false;

      return ((FenroNor.PlantProjectConfig.Configs.LegendConfig.Area)first).Compare((FenroNor.PlantProjectConfig.Configs.LegendConfig.Area)second);
    }

    /// <summary>
    /// Instance Equals override method.
    /// </summary>
    public override bool Equals(object second)
    {
      if (second == null)
        return false;

      // We already know that second is not null, so first can't call equals on second.
      if (!(second is FenroNor.PlantProjectConfig.Configs.LegendConfig.Area))
        return false;

      return this.Compare((FenroNor.PlantProjectConfig.Configs.LegendConfig.Area)second);
    }

    /// <summary>
    /// Value equality through the static Equals. Use object.ReferenceEquals for identity checks.
    /// </summary>
    public static bool operator ==(FenroNor.PlantProjectConfig.Configs.LegendConfig.Area first, FenroNor.PlantProjectConfig.Configs.LegendConfig.Area second)
    {
      return FenroNor.PlantProjectConfig.Configs.LegendConfig.Area.Equals(first, second);
    }
    public static bool operator !=(FenroNor.PlantProjectConfig.Configs.LegendConfig.Area first, FenroNor.PlantProjectConfig.Configs.LegendConfig.Area second)
    {
      return !FenroNor.PlantProjectConfig.Configs.LegendConfig.Area.Equals(first, second);
    }

    /// <summary>
    /// Overridden GetHashCodeMethod
    /// </summary>
    public override int GetHashCode()
    {
      int hash = 7;
      hash = hash * 3 ^ (this.StartPoint != null ? this.StartPoint.GetHashCode() : 0);
      hash = hash * 3 ^ this.MaxLength.GetHashCode();
      hash = hash * 3 ^ this.MaxHeight.GetHashCode();
      return hash;
    }
    #endregion
    public bool GetAdditionalSettingFiles(ref List<string> additionalSettingFiles)
    {
      return false;
    }
  }
}
#pragma warning restore CS1591
