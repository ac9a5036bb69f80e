/*
 * Holds per-project palette settings: four link-status colors, a flow-sort flag, and per-class
 * entries for the PID and P3D class trees. Each entry carries an excluded value, a filter and an
 * expression. Each tree has two lists: the XML-facing PIDClasses/P3DClasses that XmlSerializer
 * reads and writes, and the *Work lists that all lookups and edits use. ClassInfosFromXml copies
 * the first into the second after loading, and ClassInfosToXml copies back, dropping empty
 * entries, just before writing. Load picks the current project's file, upgrades an older version
 * through PaletteSettingsV2 or falls back to defaults, then takes a snapshot in SaveCopy that Save
 * compares against to skip unchanged writes.
 */
using FenroNor.ElriTor;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolsCommon;
using Autodesk.ProcessPower.PlantInstance;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Xml.Serialization;

namespace FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig
{
  /// <summary>
  /// The XML root element is PaletteSettings; members without XmlIgnore form the file, while the
  /// *Work lists and SaveCopy exist only in memory.
  /// </summary>
  [XmlRoot("PaletteSettings")]
  public class PaletteSettings : ConfigsBase
  {
    /// <summary>
    /// Backing field for Instance, filled lazily with a default object or replaced by Load.
    /// </summary>
    private static PaletteSettings _instance;
    public const string PlantSpecDrivenPaletteSettingsConfigurationFile =
      "PaletteSettings.xml";
    /// <summary>
    /// Version stamped on each load and save; Load treats a file whose stored version is below 3 as
    /// the older layout and reads it through PaletteSettingsV2.
    /// </summary>
    public const int ActualSettingsVersion = 3;
    private static log4net.ILog Log => LogHelper.Log();

    /// <summary>
    /// Defaults to true here and is set to true again by ClearSettings.
    /// </summary>
    [XmlElement("UseFlowSortOrder")]
    public bool UseFlowSortOrder { get; set; } = true;

    /// <summary>
    /// Passes the id, the file path for the project current at construction time (null when none is
    /// open) and the version to the base class. The class lists are still null at this point, so
    /// ClearSettings only resets the colors and the flag.
    /// </summary>
    public PaletteSettings()
      : base(PaletteSettings._settingsId, PaletteSettings.FileName, ActualSettingsVersion)
    {
      ClearSettings();
    }

    /// <summary>
    /// Builds an object from the older settings type: defaults first, then the V2 values, which
    /// also fill the *Work lists.
    /// </summary>
    public PaletteSettings(PaletteSettingsV2 source)
      : this()
    {
      this.AssignFrom(source);
    }

    /// <summary>
    /// Returns the shared object, creating an empty default one on first access when Load has not
    /// set it. Load may assign null when no project path exists, and a later read then creates a
    /// fresh default.
    /// </summary>
    public static PaletteSettings Instance
    {
      get
      {
        if (PaletteSettings._instance == null)
          PaletteSettings._instance = new PaletteSettings();
        return PaletteSettings._instance;
      }
      internal set => PaletteSettings._instance = value;
    }

    /// <summary>
    /// In-memory PID entries used by every lookup and setter; XmlSerializer ignores them, and they
    /// are rebuilt from PIDClasses on load.
    /// </summary>
    [XmlIgnore]
    public List<PaletteSettings.ClassInfo> PIDClassesWork { get; set; }

    /// <summary>
    /// Serialized form of the PID entries, written as PIDClasses/ClassInfo elements;
    /// ClassInfosToXml refills it before each save with copies of the entries that carry data.
    /// </summary>
    [XmlArray("PIDClasses")]
    [XmlArrayItem(typeof (PaletteSettings.ClassInfo), ElementName = "ClassInfo")]
    public List<PaletteSettings.ClassInfo> PIDClasses { get; set; }

    /// <summary>
    /// XmlSerializer calls this by naming convention; a null or empty list leaves the PIDClasses
    /// element out of the file.
    /// </summary>
    public bool ShouldSerializePIDClasses()
    {
      return this.PIDClasses != null && this.PIDClasses.Count > 0;
    }

    /// <summary>
    /// Same role as PIDClassesWork, for the P3D class tree.
    /// </summary>
    [XmlIgnore]
    public List<PaletteSettings.ClassInfo> P3DClassesWork { get; set; }

    /// <summary>
    /// Same role as PIDClasses, for the P3D class tree.
    /// </summary>
    [XmlArray("P3DClasses")]
    [XmlArrayItem(typeof (PaletteSettings.ClassInfo), ElementName = "ClassInfo")]
    public List<PaletteSettings.ClassInfo> P3DClasses { get; set; }

    public bool ShouldSerializeP3DClasses()
    {
      return this.P3DClasses != null && this.P3DClasses.Count > 0;
    }

    /// <summary>
    /// Colors are stored as ARGB integers as produced by Color.ToArgb.
    /// </summary>
    [XmlElement("LinkStatusPIDColor")]
    public int LinkStatusPIDColor { get; set; }

    [XmlElement("LinkStatusP3DColor")]
    public int LinkStatusP3DColor { get; set; }

    [XmlElement("LinkStatusPIDP3DColor")]
    public int LinkStatusPIDP3DColor { get; set; }

    [XmlElement("LinkStatusInconsistentColor")]
    public int LinkStatusInconsistentColor { get; set; }

    /// <summary>
    /// Builds a default object with SettingsFullFileName set to the given path; Load uses it when
    /// no file exists or the read returns nothing.
    /// </summary>
    public static PaletteSettings CreateDefaultConfiguration(string fullFileName = null)
    {
      return new PaletteSettings()
      {
        SettingsFullFileName = fullFileName
      };
    }

    /// <summary>
    /// Returns the nearest non-null filter, checking the class's own entry first and then each base
    /// class in turn. Example: for C derived from B derived from A, with a filter only on A, the
    /// lookups for C and B give null and the loop returns A's filter. With no filter anywhere, the
    /// walk ends at the root and null is returned.
    /// </summary>
    public string GetClassFilter(IClassDefinition clsDef, bool isP3D)
    {
      string classOwnFilter = this.GetClassOwnFilter(clsDef.Name, isP3D);
      IClassDefinition classDefinition = clsDef;
      // The loop stops on the first non-null filter or when BaseClass becomes null.
      while (classOwnFilter == null)
      {
        IClassDefinition baseClass = classDefinition.BaseClass;
        if (baseClass != null)
        {
          classOwnFilter = this.GetClassOwnFilter(baseClass.Name, isP3D);
          if (classOwnFilter != null)
            return classOwnFilter;
          classDefinition = baseClass;
        }
        else
          break;
      }
      return classOwnFilter;
    }

    /// <summary>
    /// Same base-class walk as GetClassFilter, but for Expression. An empty string on a class
    /// counts as set and stops the walk, because only null continues it.
    /// </summary>
    public string GetClassExpression(IClassDefinition clsDef, bool isP3D)
    {
      string classOwnExpression = this.GetClassOwnExpression(clsDef.Name, isP3D);
      IClassDefinition classDefinition = clsDef;
      while (classOwnExpression == null)
      {
        IClassDefinition baseClass = classDefinition.BaseClass;
        if (baseClass != null)
        {
          classOwnExpression = this.GetClassOwnExpression(baseClass.Name, isP3D);
          if (classOwnExpression != null)
            return classOwnExpression;
          classDefinition = baseClass;
        }
        else
          break;
      }
      return classOwnExpression;
    }

    /// <summary>
    /// Creates the class entry if needed and stores an explicit excluded value. It then clears the
    /// explicit value on every derived class, so those classes inherit this setting through
    /// IsClassExcluded. Derived entries keep their filter and expression.
    /// </summary>
    public void SetClassExcluded(IClassDefinition clsDef, bool isP3D, bool excluded)
    {
      PaletteSettings.ClassInfo classInfo = this.GetClassInfo(clsDef.Name, isP3D);
      if (classInfo == null)
        classInfo = this.AddNewClassInfo(clsDef.Name, isP3D);
      classInfo.IsExcluded = new bool?(excluded);
      this.PropagateExcludedFlagToDerivedClasses(clsDef, isP3D);
    }

    /// <summary>
    /// Stores the filter on the existing entry or on a new one; passing null clears the class's own
    /// filter, so GetClassFilter falls back to base classes.
    /// </summary>
    public void SetClassFilter(string className, string filter, bool isP3D)
    {
      PaletteSettings.ClassInfo classInfo = this.GetClassInfo(className, isP3D);
      if (classInfo == null)
      {
        PaletteSettings.ClassInfo classInfo1 = this.AddNewClassInfo(className, isP3D);
        classInfo1.Filter = filter;
      }
      else
        classInfo.Filter = filter;
    }

    /// <summary>
    /// Same as SetClassFilter, for the expression.
    /// </summary>
    public void SetClassExpression(string className, string expression, bool isP3D)
    {
      PaletteSettings.ClassInfo classInfo = this.GetClassInfo(className, isP3D);
      if (classInfo == null)
      {
        PaletteSettings.ClassInfo classInfo1 = this.AddNewClassInfo(className, isP3D);
        classInfo1.Expression = expression;
      }
      else
        classInfo.Expression = expression;
    }

    /// <summary>
    /// Removes the first entry whose name matches, ignoring case, from the working list only; the
    /// serialized list changes on the next Save. Does nothing when the list is null or no name
    /// matches.
    /// </summary>
    public void DeleteClassSettings(string className, bool isP3D)
    {
      List<PaletteSettings.ClassInfo> classInfoList = isP3D ? this.P3DClassesWork : this.PIDClassesWork;
      if (classInfoList == null)
        return;
      for (int index = 0; index < classInfoList.Count; ++index)
      {
        if (string.Equals(classInfoList[index].ClassName, className, StringComparison.OrdinalIgnoreCase))
        {
          classInfoList.RemoveAt(index);
          break;
        }
      }
    }

    /// <summary>
    /// Walks from the class up through its base classes and returns the first explicit excluded
    /// value, or false when no class in the chain has one. Example: C derives from B, which derives
    /// from A; C has no entry, B has an entry with no value, and A is excluded. The walk passes C
    /// and B and returns true from A.
    /// </summary>
    public bool IsClassExcluded(IClassDefinition clsDef, bool isP3D)
    {
      bool? nullable = new bool?();
      PaletteSettings.ClassInfo classInfo = this.GetClassInfo(clsDef.Name, isP3D);
      if (classInfo != null)
      {
        nullable = classInfo.IsExcluded;
        if (nullable.HasValue)
          return nullable.Value;
      }
      IClassDefinition classDefinition1 = clsDef;
      // nullable is still empty whenever the loop is entered or repeated, since a found value
      // returns at once; the loop ends after the root class, whose BaseClass is null.
      while (!nullable.HasValue && classDefinition1 != null)
      {
        IClassDefinition baseClass = classDefinition1.BaseClass;
        if (baseClass != null)
        {
          classInfo = this.GetClassInfo(baseClass.Name, isP3D);
          bool? nullable1;
          if (!(classInfo != null))
          {
            nullable1 = new bool?();
          }
          else
          {
            PaletteSettings.ClassInfo classInfo1 = classInfo;
            nullable1 = classInfo1 != null ? classInfo1.IsExcluded : new bool?();
          }
          nullable = nullable1;
          if (nullable.HasValue)
            return nullable.Value;
        }
        classDefinition1 = baseClass;
      }
      return false;
    }

    /// <summary>
    /// Resets the colors to the static defaults and the flag to true, and empties all four lists
    /// while keeping the list objects.
    /// </summary>
    public void ClearSettings()
    {
      this.LinkStatusPIDColor = PaletteSettings.DefaultLinkStatusPIDColor;
      this.LinkStatusP3DColor = PaletteSettings.DefaultLinkStatusP3DColor;
      this.LinkStatusPIDP3DColor = PaletteSettings.DefaultLinkStatusPIDP3DColor;
      this.LinkStatusInconsistentColor = PaletteSettings.DefaultLinkStatusInconsistentColor;
      this.UseFlowSortOrder = true;
      this.PIDClasses?.Clear();
      this.PIDClassesWork?.Clear();
      this.P3DClasses?.Clear();
      this.P3DClassesWork?.Clear();
    }

    /// <summary>
    /// Appends an entry holding only a name to the chosen working list, creating the list on first
    /// use. It does not check for an existing entry, so the setters look one up first.
    /// </summary>
    private PaletteSettings.ClassInfo AddNewClassInfo(string className, bool isP3D)
    {
      PaletteSettings.ClassInfo classInfo1 = new PaletteSettings.ClassInfo()
      {
        ClassName = className
      };
      if (isP3D)
      {
        if (this.P3DClassesWork == null)
          this.P3DClassesWork = new List<PaletteSettings.ClassInfo>();
        this.P3DClassesWork.Add(classInfo1);
      }
      else
      {
        if (this.PIDClassesWork == null)
          this.PIDClassesWork = new List<PaletteSettings.ClassInfo>();
        this.PIDClassesWork.Add(classInfo1);
      }
      return classInfo1;
    }

    /// <summary>
    /// Linear search with an ordinal case-insensitive name match, so 'Valve' and 'VALVE' share one
    /// entry; returns null when the list is null or has no match.
    /// </summary>
    private PaletteSettings.ClassInfo GetClassInfo(string className, bool isP3D)
    {
      List<PaletteSettings.ClassInfo> classInfoList = isP3D ? this.P3DClassesWork : this.PIDClassesWork;
      if (classInfoList == null)
        return null;
      foreach (PaletteSettings.ClassInfo classInfo in classInfoList)
      {
        if (string.Equals(classInfo.ClassName, className, StringComparison.OrdinalIgnoreCase))
          return classInfo;
      }
      return null;
    }

    /// <summary>
    /// Returns only this class's own filter, without looking at base classes.
    /// </summary>
    private string GetClassOwnFilter(string className, bool isP3D)
    {
      PaletteSettings.ClassInfo classInfo = this.GetClassInfo(className, isP3D);
      return classInfo == null ? null : classInfo.Filter;
    }

    /// <summary>
    /// Returns only this class's own expression, without looking at base classes.
    /// </summary>
    private string GetClassOwnExpression(string className, bool isP3D)
    {
      PaletteSettings.ClassInfo classInfo = this.GetClassInfo(className, isP3D);
      return classInfo == null ? null : classInfo.Expression;
    }

    /// <summary>
    /// Depth-first over the class tree below clsDef, so every descendant, not only direct children,
    /// loses its explicit excluded value. Descendants without an entry get none created.
    /// </summary>
    private void PropagateExcludedFlagToDerivedClasses(IClassDefinition clsDef, bool isP3D)
    {
      foreach (IClassDefinition classDef in clsDef.GetDerivedClasses())
      {
        PaletteSettings.ClassInfo classInfo = this.GetClassInfo(classDef.Name, isP3D);
        if (classInfo != null)
          classInfo.IsExcluded = new bool?();
        this.PropagateExcludedFlagToDerivedClasses(classDef, isP3D);
      }
    }

    /// <summary>
    /// Removes entries with no excluded value, expression or filter from both working lists.
    /// Decrementing index after RemoveAt makes the next pass read the same position, which now
    /// holds the following element; without it, of two adjacent empty entries only the first would
    /// be removed.
    /// </summary>
    private void RemoveEmptySettings()
    {
      if (this.PIDClassesWork != null)
      {
        for (int index = 0; index < this.PIDClassesWork.Count; ++index)
        {
          PaletteSettings.ClassInfo classInfo = this.PIDClassesWork[index];
          if (!classInfo.IsExcluded.HasValue && classInfo.Expression == null && classInfo.Filter == null)
          {
            this.PIDClassesWork.RemoveAt(index);
            --index;
          }
        }
      }
      if (this.P3DClassesWork == null)
        return;
      for (int index = 0; index < this.P3DClassesWork.Count; ++index)
      {
        PaletteSettings.ClassInfo classInfo = this.P3DClassesWork[index];
        if (!classInfo.IsExcluded.HasValue && classInfo.Expression == null && classInfo.Filter == null)
        {
          this.P3DClassesWork.RemoveAt(index);
          --index;
        }
      }
    }

    /// <summary>
    /// Rebuilds both working lists from the serialized lists. It must run after deserialization,
    /// because XmlSerializer does not fill the XmlIgnore working lists.
    /// </summary>
    private void ClassInfosFromXml()
    {
      this.PIDClassesFromXml();
      this.P3DClassesFromXml();
    }

    /// <summary>
    /// Always replaces the working list, so an absent PIDClasses element gives an empty list rather
    /// than null. Entries are cloned, so edits do not touch the serialized list.
    /// </summary>
    private void PIDClassesFromXml()
    {
      this.PIDClassesWork = new List<PaletteSettings.ClassInfo>();
      if (this.PIDClasses == null)
        return;
      foreach (PaletteSettings.ClassInfo pidClass in this.PIDClasses)
        this.PIDClassesWork.Add(pidClass.Clone());
    }

    /// <summary>
    /// Same as PIDClassesFromXml, for the P3D lists.
    /// </summary>
    private void P3DClassesFromXml()
    {
      this.P3DClassesWork = new List<PaletteSettings.ClassInfo>();
      if (this.P3DClasses == null)
        return;
      foreach (PaletteSettings.ClassInfo p3dCla in this.P3DClasses)
        this.P3DClassesWork.Add(p3dCla.Clone());
    }

    /// <summary>
    /// Rebuilds both serialized lists from the working lists just before writing.
    /// </summary>
    private void ClassInfosToXml()
    {
      this.PIDClassesToXml();
      this.P3DClassesToXml();
    }

    /// <summary>
    /// Keeps only entries whose IsSerializationNeeded is true, so an entry with no excluded value
    /// and a null or empty expression and filter is not written. The list is replaced even when
    /// nothing is copied, and ShouldSerializePIDClasses then leaves it out of the file.
    /// </summary>
    private void PIDClassesToXml()
    {
      this.PIDClasses = new List<PaletteSettings.ClassInfo>();
      if (this.PIDClassesWork == null || this.PIDClassesWork.Count <= 0)
        return;
      foreach (PaletteSettings.ClassInfo pidClasses in this.PIDClassesWork)
      {
        if (pidClasses.IsSerializationNeeded)
          this.PIDClasses.Add(pidClasses.Clone());
      }
    }

    /// <summary>
    /// Same as PIDClassesToXml, for the P3D lists.
    /// </summary>
    private void P3DClassesToXml()
    {
      this.P3DClasses = new List<PaletteSettings.ClassInfo>();
      if (this.P3DClassesWork == null || this.P3DClassesWork.Count <= 0)
        return;
      foreach (PaletteSettings.ClassInfo p3DclassesWork in this.P3DClassesWork)
      {
        if (p3DclassesWork.IsSerializationNeeded)
          this.P3DClasses.Add(p3DclassesWork.Clone());
      }
    }

    /// <summary>
    /// Stores a deep clone used as the baseline for Save's change check.
    /// </summary>
    public void MakeSaveCopy()
    {
      this.SaveCopy = this.Clone(true);
    }

    /// <summary>
    /// Creates a default object and copies this one's working lists, colors and flag into it; the
    /// serialized lists and SaveCopy are not copied.
    /// </summary>
    public PaletteSettings Clone(bool makeSaveCopy = false)
    {
      PaletteSettings dest = new PaletteSettings();
      dest.AssignFrom(this, makeSaveCopy);
      return dest;
    }

    /// <summary>
    /// Deep-copies each working list entry by entry, keeping null entries as null. A working list
    /// that is null in src leaves this object's list unchanged, so after the call it may still hold
    /// its previous entries.
    /// </summary>
    public void AssignFrom(PaletteSettings src, bool makeSaveCopy = false)
    {
      new PaletteSettings();
      if (src.PIDClassesWork != null)
      {
        this.PIDClassesWork = new List<PaletteSettings.ClassInfo>();
        foreach (PaletteSettings.ClassInfo pidClassInfo in src.PIDClassesWork)
          this.PIDClassesWork.Add(pidClassInfo?.Clone());
      }
      if (src.P3DClassesWork != null)
      {
        this.P3DClassesWork = new List<PaletteSettings.ClassInfo>();
        foreach (PaletteSettings.ClassInfo p3dClassInfo in src.P3DClassesWork)
          this.P3DClassesWork.Add(p3dClassInfo?.Clone());
      }
      this.LinkStatusPIDColor = src.LinkStatusPIDColor;
      this.LinkStatusP3DColor = src.LinkStatusP3DColor;
      this.LinkStatusPIDP3DColor = src.LinkStatusPIDP3DColor;
      this.LinkStatusInconsistentColor = src.LinkStatusInconsistentColor;
      this.UseFlowSortOrder = src.UseFlowSortOrder;
    }

    /// <summary>
    /// Fills the serialized lists from the V2 entries, copies the colors and flag, then builds the
    /// working lists from the new serialized lists. A null V2 list leaves the matching list as it
    /// was.
    /// </summary>
    public void AssignFrom(PaletteSettingsV2 src, bool makeSaveCopy = false)
    {
      new PaletteSettings();
      if (src.PIDClassesV2 != null)
      {
        this.PIDClasses = new List<PaletteSettings.ClassInfo>();
        foreach (PaletteSettingsV2.ClassInfoV2 classInfoV2 in src.PIDClassesV2)
          this.PIDClasses.Add(new PaletteSettings.ClassInfo(classInfoV2));
      }
      if (src.P3DClassesV2 != null)
      {
        this.P3DClasses = new List<PaletteSettings.ClassInfo>();
        foreach (PaletteSettingsV2.ClassInfoV2 classInfoV2 in src.P3DClassesV2)
          this.P3DClasses.Add(new PaletteSettings.ClassInfo(classInfoV2));
      }
      this.LinkStatusPIDColor = src.LinkStatusPIDColor;
      this.LinkStatusP3DColor = src.LinkStatusP3DColor;
      this.LinkStatusPIDP3DColor = src.LinkStatusPIDP3DColor;
      this.LinkStatusInconsistentColor = src.LinkStatusInconsistentColor;
      this.UseFlowSortOrder = src.UseFlowSortOrder;
      this.ClassInfosFromXml();
    }

    /// <summary>
    /// Compares the working state: colors, flag and both working lists. Two lists match when both
    /// are null, or when they have the same count and each entry here finds an entry in second with
    /// the exact, case-sensitive same name that ClassInfo compares as equal. Order does not matter:
    /// [A, B] against [B, A] with equal entries gives true.
    /// </summary>
    public bool Compare(PaletteSettings second)
    {
      if ((object) second == null)
        return false;
      if (this.LinkStatusPIDColor != second.LinkStatusPIDColor || this.LinkStatusP3DColor != second.LinkStatusP3DColor || this.LinkStatusPIDP3DColor != second.LinkStatusPIDP3DColor || this.LinkStatusInconsistentColor != second.LinkStatusInconsistentColor || this.UseFlowSortOrder != second.UseFlowSortOrder)
        return false;
      if (this.PIDClassesWork != null && second.PIDClassesWork != null)
      {
        if (this.PIDClassesWork.Count != second.PIDClassesWork.Count)
          return false;
        foreach (PaletteSettings.ClassInfo pidClassInfo in this.PIDClassesWork)
        {
          PaletteSettings.ClassInfo pidClassInfo2 = pidClassInfo;
          PaletteSettings.ClassInfo second1 = System.Linq.Enumerable.FirstOrDefault<PaletteSettings.ClassInfo>(second.PIDClassesWork, (System.Func<PaletteSettings.ClassInfo, bool>) (o => o.ClassName.Equals(pidClassInfo2.ClassName)));
          if (second1 == null || pidClassInfo != second1)
            return false;
        }
      }
      else if (this.PIDClassesWork == null && second.PIDClassesWork != null || this.PIDClassesWork != null && second.PIDClassesWork == null)
        return false;
      if (this.P3DClassesWork != null && second.P3DClassesWork != null)
      {
        if (this.P3DClassesWork.Count != second.P3DClassesWork.Count)
          return false;
        foreach (PaletteSettings.ClassInfo p3dClassInfo in this.P3DClassesWork)
        {
          PaletteSettings.ClassInfo p3dClassInfo2 = p3dClassInfo;
          PaletteSettings.ClassInfo second2 = System.Linq.Enumerable.FirstOrDefault<PaletteSettings.ClassInfo>(second.P3DClassesWork, (System.Func<PaletteSettings.ClassInfo, bool>) (o => o.ClassName.Equals(p3dClassInfo2.ClassName)));
          if (second2 == null || p3dClassInfo != second2)
            return false;
        }
      }
      else if (this.P3DClassesWork == null && second.P3DClassesWork != null || this.P3DClassesWork != null && second.P3DClassesWork == null)
        return false;
      return true;
    }

    /// <summary>
    /// Static helper behind == and !=. Two nulls are equal and one null is not; otherwise both
    /// arguments are cast to PaletteSettings and compared.
    /// </summary>
    public static bool Equals(object first, object second)
    {
      if (first == null && second == null)
        return true;
      if (first == null)
        return false;
      if (second == null)
        return false;
      return ((PaletteSettings) first).Compare((PaletteSettings) second);
    }

    /// <summary>
    /// True only for a non-null PaletteSettings that Compare accepts.
    /// </summary>
    public override bool Equals(object second)
    {
      return second != null && second is PaletteSettings && this.Compare((PaletteSettings) second);
    }

    /// <summary>
    /// Going through the static Equals lets a null operand be compared without calling Compare on
    /// it. Save relies on this when SaveCopy is null, since this != null is then true.
    /// </summary>
    public static bool operator ==(PaletteSettings first, PaletteSettings second)
    {
      return PaletteSettings.Equals((object) first, (object) second);
    }

    public static bool operator !=(PaletteSettings first, PaletteSettings second)
    {
      return !PaletteSettings.Equals((object) first, (object) second);
    }

    /// <summary>
    /// Starts from 7 and, for each field, multiplies the running value by 3 and XORs in that
    /// field's hash. It then folds in each working list's count and every entry's hash in list
    /// order. Arithmetic wraps on overflow in the default unchecked context.
    /// </summary>
    public override int GetHashCode()
    {
      int num1 = 7;
      int num2 = num1 * 3 ^ this.LinkStatusPIDColor.GetHashCode();
      int num3 = num2 * 3 ^ this.LinkStatusP3DColor.GetHashCode();
      int num4 = num3 * 3 ^ this.LinkStatusPIDP3DColor.GetHashCode();
      int num5 = num4 * 3 ^ this.LinkStatusInconsistentColor.GetHashCode();
      int num6 = num5 * 3 ^ this.UseFlowSortOrder.GetHashCode();
      if (this.PIDClassesWork != null)
      {
        num6 = num6 * 3 ^ this.PIDClassesWork.Count.GetHashCode();
        foreach (PaletteSettings.ClassInfo classInfo in this.PIDClassesWork)
          num6 = num6 * 3 ^ classInfo.GetHashCode();
      }
      if (this.P3DClassesWork != null)
      {
        num6 = num6 * 3 ^ this.P3DClassesWork.Count.GetHashCode();
        foreach (PaletteSettings.ClassInfo classInfo in this.P3DClassesWork)
          num6 = num6 * 3 ^ classInfo.GetHashCode();
      }
      return num6;
    }

    /// <summary>
    /// Snapshot taken after Load and after each successful Save; Save compares against it to skip
    /// unchanged writes.
    /// </summary>
    [XmlIgnore]
    public PaletteSettings SaveCopy { get; set; }

    /// <summary>
    /// Path of PaletteSettings.xml in the ACPlantTools\PlantSpecDriven folder under the current
    /// project folder. It is null when no project is open or the folder path is empty, and it is
    /// worked out again on every access.
    /// </summary>
    [XmlIgnore]
    public static string FileName
    {
      get
      {
        string projectFolderPath = PlantApplication.CurrentProject?.ProjectFolderPath;
        return string.IsNullOrEmpty(projectFolderPath) ? null : Path.Combine(projectFolderPath, "ACPlantTools\\PlantSpecDriven", "PaletteSettings.xml");
      }
    }

    /// <summary>
    /// Reports no extra files and leaves the list untouched.
    /// </summary>
    public override bool GetAdditionalSettingFiles(ref List<string> additionalSettingFiles, bool forDownload = false) => false;

    /// <summary>
    /// Reads the current project's file and makes the result the shared Instance. A file with a
    /// stored version below 3 is converted through PaletteSettingsV2, and a missing file or a null
    /// read result gives defaults. Both cases set flag, so the upgraded or default settings are
    /// written back at once. With no project path, config stays null, Instance becomes null and
    /// null is returned.
    /// </summary>
    public PaletteSettings Load()
    {
      PaletteSettings config = null;
      bool flag = false;
      string projectFilePath = PaletteSettings.FileName;
      try
      {
        if (!string.IsNullOrEmpty(projectFilePath))
        {
          if (ConfigsBase.FileExists(projectFilePath))
          {
            int num = ActualSettingsVersion;
            if (ConfigsBase.FileExists(projectFilePath))
              num = ConfigsBase.GetVersion(projectFilePath, ActualSettingsVersion, 1);
            if (num < 3)
            {
              config = new PaletteSettings(PaletteSettingsV2.Instance.Load());
              flag = true;
            }
            else
              config = this.FromXmlFile<PaletteSettings>(projectFilePath, false);
          }
          if (config == null)
          {
            config = PaletteSettings.CreateDefaultConfiguration(projectFilePath);
            flag = true;
          }
        }
        PaletteSettings.Instance = config;
      }
      catch (Exception ex)
      {
        // The exception is logged and not rethrown. config keeps whatever was assigned before the
        // failure, possibly null, and the steps below run only when it is non-null.
        PaletteSettings.Log.Error($"Loading <{projectFilePath}>", ex);
      }
      if (config != null)
      {
        // Stamps the current version, then builds the working lists from what was deserialized.
        // The working lists must exist before MakeSaveCopy, because Compare and the snapshot use
        // them.
        config.SettingsVersion = ActualSettingsVersion;
        config.ClassInfosFromXml();
        // Writes back upgraded or default settings only when ConfigsBase.ProjectZipIsReadable
        // returns true; force bypasses the change check.
        if (flag && ConfigsBase.ProjectZipIsReadable())
          config.Save(true);
        // The snapshot is taken last so it matches the file after any write-back.
        config.MakeSaveCopy();
      }
      PaletteSettings.Instance = config;
      return config;
    }

    /// <summary>
    /// Skips the write unless forced or the object differs from SaveCopy. Otherwise it rebuilds the
    /// serialized lists from the working lists and writes the file to the current project's path.
    /// On failure the exception is logged and rethrown, and SaveCopy stays as before, so a later
    /// unforced Save still sees the change.
    /// </summary>
    public void Save(bool force = false)
    {
      if (!(force || this != this.SaveCopy))
        return;
      try
      {
        this.ClassInfosToXml();
        string projectFilePath = PaletteSettings.FileName;
        this.SettingsVersion = ActualSettingsVersion;
        this.ToXmlFile<PaletteSettings>(this, projectFilePath);
      }
      catch (Exception ex)
      {
        PaletteSettings.Log.Error("[Save] - ex", ex);
        throw;
      }
      this.MakeSaveCopy();
    }

    /// <summary>
    /// Unforced save of the given object, so an unchanged object is not written.
    /// </summary>
    public static void SaveProjectCategoriesConfiguration(PaletteSettings config)
    {
      config.Save();
    }

    /// <summary>
    /// Identifier passed to the base class constructor for these settings.
    /// </summary>
    public static readonly Guid _settingsId = new Guid("5a94bdd9-f7be-405e-bbe0-f3459ef85bb4");
    /// <summary>
    /// Default link colors as ARGB integers; the PID/P3D one is an opaque color from red 49, green
    /// 205 and blue 21. They are static and writable, and ClearSettings copies whatever they hold
    /// at that moment.
    /// </summary>
    public static int DefaultLinkStatusPIDColor = Color.Red.ToArgb();
    public static int DefaultLinkStatusP3DColor = Color.Yellow.ToArgb();
    public static int DefaultLinkStatusPIDP3DColor = Color.FromArgb(49, 205, 21).ToArgb();
    public static int DefaultLinkStatusInconsistentColor = Color.Cyan.ToArgb();

    /// <summary>
    /// Settings for one class name: an optional excluded value, a filter and an expression.
    /// Equality and hashing cover the name and these three values.
    /// </summary>
    [XmlRoot("ClassInfo")]
    public class ClassInfo
    {
      public ClassInfo()
      {
      }

      public ClassInfo(PaletteSettingsV2.ClassInfoV2 source)
      {
        this.AssignFrom(source);
      }

      [XmlAttribute("className")]
      public string ClassName { get; set; }

      /// <summary>
      /// Has three states: null means not set here, so IsClassExcluded looks at base classes; true
      /// or false overrides them.
      /// </summary>
      [XmlIgnore]
      public bool? IsExcluded { get; set; }

      /// <summary>
      /// XML view of IsExcluded: it is written as the isExcluded attribute only when a value is
      /// set, and reading the attribute sets an explicit value. Example: null writes no attribute
      /// and stays null after reload; false writes false and reloads as false.
      /// </summary>
      [XmlAttribute("isExcluded")]
      public bool IsExcludedForXml
      {
        get => this.IsExcluded.HasValue && this.IsExcluded.Value;
        set => this.IsExcluded = new bool?(value);
      }

      public bool ShouldSerializeIsExcludedForXml() => this.IsExcluded.HasValue;

      [XmlElement("Expression")]
      public string Expression { get; set; }

      public bool ShouldSerializeExpression() => !string.IsNullOrEmpty(this.Expression);

      [XmlElement("Filter")]
      public string Filter { get; set; }

      public bool ShouldSerializeFilter() => !string.IsNullOrEmpty(this.Filter);

      /// <summary>
      /// True when any of the three values would be written, and ClassInfosToXml drops entries for
      /// which it is false. An empty Expression or Filter counts as not set here.
      /// </summary>
      [XmlIgnore]
      public bool IsSerializationNeeded
      {
        get
        {
          return this.ShouldSerializeIsExcludedForXml() || this.ShouldSerializeExpression() || this.ShouldSerializeFilter();
        }
      }

      /// <summary>
      /// Per-entry snapshot, filled by MakeSaveCopy.
      /// </summary>
      [XmlIgnore]
      public PaletteSettings.ClassInfo SaveCopy { get; set; }

      public void MakeSaveCopy()
      {
        this.SaveCopy = this.Clone(true);
      }

      /// <summary>
      /// New entry with copies of the name, excluded value, expression and filter; SaveCopy is not
      /// copied.
      /// </summary>
      public PaletteSettings.ClassInfo Clone(bool makeSaveCopy = false)
      {
        PaletteSettings.ClassInfo dest = new PaletteSettings.ClassInfo();
        dest.AssignFrom(this, makeSaveCopy);
        return dest;
      }

      public void AssignFrom(PaletteSettings.ClassInfo src, bool makeSaveCopy = false)
      {
        this.ClassName = src.ClassName.StringCopy();
        this.IsExcluded = src.IsExcluded;
        this.Expression = src.Expression.StringCopy();
        this.Filter = src.Filter.StringCopy();
      }

      /// <summary>
      /// Same copy from the older entry type, used when converting V2 settings.
      /// </summary>
      public void AssignFrom(PaletteSettingsV2.ClassInfoV2 src, bool makeSaveCopy = false)
      {
        this.ClassName = src.ClassName.StringCopy();
        this.IsExcluded = src.IsExcluded;
        this.Expression = src.Expression.StringCopy();
        this.Filter = src.Filter.StringCopy();
      }

      /// <summary>
      /// Example: 'Valve' marked excluded gives ClassInfo &lt;'Valve' True&gt;; with no excluded
      /// value the nullable prints an empty string, giving ClassInfo &lt;'Valve' &gt;.
      /// </summary>
      public override string ToString()
      {
        return "ClassInfo <'" + this.ClassName + "' " + this.IsExcluded.ToString() + ">";
      }

      /// <summary>
      /// Equal when name, expression and filter match by ordinal string equality and the excluded
      /// values match, including whether they are null, so null and false differ.
      /// </summary>
      public bool Compare(PaletteSettings.ClassInfo second)
      {
        if ((object) second == null)
          return false;
        if (this.ClassName == second.ClassName)
        {
          bool? isExcluded1 = this.IsExcluded;
          bool? isExcluded2 = second.IsExcluded;
          // Checks both GetValueOrDefault and HasValue; comparing null with false fails because
          // HasValue differs even though both defaults are false.
          if ((isExcluded1.GetValueOrDefault() == isExcluded2.GetValueOrDefault() ? (isExcluded1.HasValue == isExcluded2.HasValue ? 1 : 0) : 0) != 0 && this.Expression == second.Expression)
            return this.Filter == second.Filter;
        }
        return false;
      }

      /// <summary>
      /// Two nulls are equal; otherwise both must be non-null, and they are cast to ClassInfo and
      /// compared.
      /// </summary>
      public static bool Equals(object first, object second)
      {
        if (first == null && second == null)
          return true;
        if (first == null)
          return false;
        return second != null && ((PaletteSettings.ClassInfo) first).Compare((PaletteSettings.ClassInfo) second);
      }

      public override bool Equals(object second)
      {
        return second != null && second is PaletteSettings.ClassInfo && this.Compare((PaletteSettings.ClassInfo) second);
      }

      /// <summary>
      /// Uses the static Equals, so comparing with null does not call Compare on a null instance;
      /// PaletteSettings.Compare uses != on entries.
      /// </summary>
      public static bool operator ==(
        PaletteSettings.ClassInfo first,
        PaletteSettings.ClassInfo second)
      {
        return PaletteSettings.ClassInfo.Equals((object) first, (object) second);
      }

      public static bool operator !=(
        PaletteSettings.ClassInfo first,
        PaletteSettings.ClassInfo second)
      {
        return !PaletteSettings.ClassInfo.Equals((object) first, (object) second);
      }

      /// <summary>
      /// Same seed-7, times-3, XOR scheme as the outer class, using 0 for null strings; a nullable
      /// with no value hashes to 0.
      /// </summary>
      public override int GetHashCode()
      {
        return (((7 * 3 ^ (this.ClassName != null ? this.ClassName.GetHashCode() : 0)) * 3 ^ this.IsExcluded.GetHashCode()) * 3 ^ (this.Expression != null ? this.Expression.GetHashCode() : 0)) * 3 ^ (this.Filter != null ? this.Filter.GetHashCode() : 0);
      }
    }
  }
}
