#pragma warning disable CS1591

using System;
using System.Collections.Generic;

using FenroNor.PlantToolLogger;
using FenroNor.PlantToolsCommon;
using Autodesk.AutoCAD.Geometry;

namespace FenroNor.PlantProjectConfig.Configs.LegendConfig
{
  /// <summary>
  /// >Mapping ADT_CLASS to drawing legend area with Legend Styles
  /// </summary>
  public class ContinueFrom
  {
    /// <summary>
    /// Snapshot taken by MakeSaveCopy. HasChanges compares against it.
    /// </summary>
    private FenroNor.PlantProjectConfig.Configs.LegendConfig.ContinueFrom _saveCopy = null;
    private static log4net.ILog Log
    {
      get { return LogHelper.Log(); }
    }
    #region Properties

    /// <summary>
    /// List starts as false, meaning the area for a new ADT_CLASS legend.
    /// </summary>
    public ContinueFrom()
    {
      List = false;
    }

		/// <summary>
		/// Create an instance as a copy of the provided V2 instance.
		/// </summary>
		public ContinueFrom(FenroNor.PlantProjectConfig.Configs.LegendConfig.V2.LegendConfiguration src)
		{
			this.AssignFrom(src, false);
		}

		/// <summary>
		/// Save legend area where same ADT_CLASS legend exists, false - save area where new ADT_CLASS legend will be placed
		/// </summary>
		[System.Xml.Serialization.XmlAttribute]
    public bool List { get; set; }
    /// <summary>
    /// Value of ADT_CLASS, legend of which will be reused
    /// </summary>
    [System.Xml.Serialization.XmlAttribute]
    public string Name { get; set; }
    /// <summary>
    /// X-direction distance between base and new ADT_CLASS legends
    /// </summary>
    [System.Xml.Serialization.XmlAttribute]
    public double OffsetX { get; set; }
    /// <summary>
    /// Y-direction distance between base and new ADT_CLASS legends
    /// </summary>
    [System.Xml.Serialization.XmlAttribute]
    public double OffsetY { get; set; }
    /// <summary>
    /// Copy of the data taken by MakeSaveCopy.
    /// </summary>
    [System.Xml.Serialization.XmlIgnore]
    public FenroNor.PlantProjectConfig.Configs.LegendConfig.ContinueFrom SaveCopy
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
    public FenroNor.PlantProjectConfig.Configs.LegendConfig.ContinueFrom Clone(bool makeSaveCopy = false)
    {
      FenroNor.PlantProjectConfig.Configs.LegendConfig.ContinueFrom clone = new ContinueFrom();
      clone.AssignFrom(this, makeSaveCopy);
      return clone;
    }

    /// <summary>
    /// makeSaveCopy has no effect here because the class holds only simple values.
    /// </summary>
    public void AssignFrom(FenroNor.PlantProjectConfig.Configs.LegendConfig.ContinueFrom src, bool makeSaveCopy = false)
    {
      this.List = src.List;
      this.Name = src.Name.StringCopy();
      this.OffsetX = src.OffsetX;
      this.OffsetY = src.OffsetY;
    }
		/// <summary>
		/// Maps the V2 continueformList fields one to one onto this class.
		/// </summary>
		public void AssignFrom(FenroNor.PlantProjectConfig.Configs.LegendConfig.V2.LegendConfiguration src, bool makeSaveCopy = false)
		{
			this.List = src.continueformList;
			this.Name = src.continueformListName.StringCopy();
			this.OffsetX = src.continueformListOffsetX;
			this.OffsetY = src.continueformListOffsetY;
		}
		/// <summary>
		/// A null argument compares unequal. Offsets use exact double equality.
		/// </summary>
		public bool Compare(FenroNor.PlantProjectConfig.Configs.LegendConfig.ContinueFrom second)
    {
      if ((object)second == null)
      {
        return false;
      }
      if (this.List != second.List ||
       this.Name != second.Name ||
       this.OffsetX != second.OffsetX ||
       this.OffsetY != second.OffsetY)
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

      return ((FenroNor.PlantProjectConfig.Configs.LegendConfig.ContinueFrom)first).Compare((FenroNor.PlantProjectConfig.Configs.LegendConfig.ContinueFrom)second);
    }

    /// <summary>
    /// Instance Equals override method.
    /// </summary>
    public override bool Equals(object second)
    {
      if (second == null)
        return false;

      // We already know that second is not null, so first can't call equals on second.
      if (!(second is FenroNor.PlantProjectConfig.Configs.LegendConfig.ContinueFrom))
        return false;

      return this.Compare((FenroNor.PlantProjectConfig.Configs.LegendConfig.ContinueFrom)second);
    }

    /// <summary>
    /// Value equality through the static Equals. Use object.ReferenceEquals for identity checks.
    /// </summary>
    public static bool operator ==(FenroNor.PlantProjectConfig.Configs.LegendConfig.ContinueFrom first, FenroNor.PlantProjectConfig.Configs.LegendConfig.ContinueFrom second)
    {
      return FenroNor.PlantProjectConfig.Configs.LegendConfig.ContinueFrom.Equals(first, second);
    }
    public static bool operator !=(FenroNor.PlantProjectConfig.Configs.LegendConfig.ContinueFrom first, FenroNor.PlantProjectConfig.Configs.LegendConfig.ContinueFrom second)
    {
      return !FenroNor.PlantProjectConfig.Configs.LegendConfig.ContinueFrom.Equals(first, second);
    }

    /// <summary>
    /// Overridden GetHashCodeMethod
    /// </summary>
    public override int GetHashCode()
    {
      int hash = 7;
      hash = hash * 3 ^ this.List.GetHashCode();
      hash = hash * 3 ^ (this.Name != null ? this.Name.GetHashCode() : 0);
      hash = hash * 3 ^ this.OffsetX.GetHashCode();
      hash = hash * 3 ^ this.OffsetY.GetHashCode();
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
