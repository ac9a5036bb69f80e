/*
 * Holds a set of boolean display and behavior switches together with a SaveCopy baseline that is
 * used to detect unsaved edits. MakeSaveCopy clones the current values into SaveCopy. HasChanges
 * then compares the object with that baseline through the overloaded != operator, which goes
 * through the static Equals and Compare to check all seven flags. Clone and AssignFrom copy the
 * flags one by one, and they log any exception and rethrow it. ApplyChanges returns the HasChanges
 * result.
 */
using FenroNor.PlantToolLogger;
using Autodesk.ProcessPower.ProjectManager;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace FenroNor.PlantProjectConfig.Configs.OffPageConnectorConfig;

public sealed class OPCManagerSettings
{
    private static log4net.ILog Log => LogHelper.Log();

    #region プロパティ

    public bool Enabled { get; set; } = false;

    public bool ShowOPCPaletteOnStartup { get; set; } = false;

    public bool ShowDrawingsInTree { get; set; } = true;

    public bool ShowFilteredOutObjects { get; set; } = true;

    public bool ShowMappedInconsistentProperties { get; set; } = true;

    public bool EnableColoring { get; set; } = true;

    public bool EnableDrawingPreview { get; set; } = true;



    /// <summary>
    /// A change is reported whenever the flags differ from SaveCopy, and also when SaveCopy is
    /// null, because != against null is true for a non-null instance. AreTablesMissing is consulted
    /// only when the flags match.
    /// </summary>
    public bool HasChanges()
    {
        var changes = this != SaveCopy;

        if (changes == false)
            return AreTablesMissing();

        return changes;
    }

    public bool AreTablesMissing()
    {
        bool isTableSufficient = false;

        return isTableSufficient;
    }

    public bool HasErrors()
    {
        bool hasErrors = false;

        return hasErrors;
    }

    public void MakeSaveCopy()
    {
        SaveCopy = Clone(true);
    }

    /// <summary>
    /// ホストされている設定内容が正しいかを確認します。
    /// </summary>
    /// <returns>正しければ true</returns>
    public bool IsValid()
    {
        return true;
    }

    /// <summary>
    /// Builds a new instance and copies the seven flags through AssignFrom. When makeSaveCopy is
    /// set, the copy also gets its own SaveCopy holding the same values, so the returned object
    /// starts with HasChanges false. Exceptions are logged and rethrown unchanged.
    /// </summary>
    public OPCManagerSettings Clone(bool makeSaveCopy = false)
    {
        var instance = new OPCManagerSettings();

        try
        {
            instance.AssignFrom(this, makeSaveCopy);

            if (makeSaveCopy)
            {
                instance.SaveCopy = new OPCManagerSettings();
                instance.SaveCopy.AssignFrom(this);
            }

            return instance;
        }
        catch (Exception ex)
        {
            Log.Error(ex.Message, ex);
            throw;
        }
    }

    public void AssignFrom(OPCManagerSettings src, bool makeSaveCopy = false)
    {
        try
        {
            Enabled = src.Enabled;
            ShowOPCPaletteOnStartup = src.ShowOPCPaletteOnStartup;
            ShowDrawingsInTree = src.ShowDrawingsInTree;
            ShowFilteredOutObjects = src.ShowFilteredOutObjects;
            ShowMappedInconsistentProperties = src.ShowMappedInconsistentProperties;
            EnableColoring = src.EnableColoring;
            EnableDrawingPreview = src.EnableDrawingPreview;
        }
        catch (Exception ex)
        {
            Log.Error(ex.Message, ex);
            throw;
        }
    }


    /// <summary>
    /// 設定内容をプロジェクトに反映します。
    /// </summary>
    /// <param name="prj">対象の Plant プロジェクトのインスタンス</param>
    /// <param name="isLastPrj">最後のインボーク対象か否か</param>
    /// <returns>何らかの実行を行った場合に true</returns>
    public bool ApplyChanges(Project prj, bool isLastPrj,
        ref bool prjDbChanges, Dictionary<string, object> valueSave)
    {
        bool appliedChanges = HasChanges();
        bool localChange = false;

        prjDbChanges = prjDbChanges || localChange;

        return appliedChanges;
    }

    /// <summary>
    /// The object cast forces a plain reference null check instead of the overloaded ==. The result
    /// is true only when all seven flags match.
    /// </summary>
    public bool Compare(OPCManagerSettings second)
    {
        if ((object)second == null)
            return false;

        return Enabled == second.Enabled &&
               ShowOPCPaletteOnStartup == second.ShowOPCPaletteOnStartup &&
               ShowDrawingsInTree == second.ShowDrawingsInTree &&
               ShowFilteredOutObjects == second.ShowFilteredOutObjects &&
               ShowMappedInconsistentProperties == second.ShowMappedInconsistentProperties &&
               EnableColoring == second.EnableColoring &&
               EnableDrawingPreview == second.EnableDrawingPreview;
    }

    /// <summary>
    /// Hides object.Equals(object, object), so the == and != operators resolve here. Two nulls are
    /// equal and one null is not. Non-null arguments are cast to OPCManagerSettings, which throws
    /// InvalidCastException for any other type.
    /// </summary>
    public static bool Equals(object first, object second)
    {
        if (first == null && second == null)
        {
            return true;
        }
        if (first == null || second == null)
        {
            return false;
        }

        return ((OPCManagerSettings)first).Compare((OPCManagerSettings)second);
    }

    public override bool Equals(object second)
    {
        if (second == null)
            return false;

        return second is OPCManagerSettings && Compare((OPCManagerSettings)second);
    }

    public static bool operator ==(OPCManagerSettings first, OPCManagerSettings second)
    {
        return Equals(first, second);
    }

    public static bool operator !=(OPCManagerSettings first, OPCManagerSettings second)
    {
        return (!Equals(first, second));
    }

    /// <summary>
    /// Each step computes (hash * 3) ^ flag, where a bool hashes to 1 for true and 0 for false.
    /// With the default flags (two false, then five true), the value runs from 7 through 21, 63,
    /// 188, 565, 1694 and 5083 to 15248.
    /// </summary>
    public override int GetHashCode()
    {
        unchecked
        {
            int hash = 7;

            hash = hash * 3 ^ Enabled.GetHashCode();
            hash = hash * 3 ^ ShowOPCPaletteOnStartup.GetHashCode();
            hash = hash * 3 ^ ShowDrawingsInTree.GetHashCode();
            hash = hash * 3 ^ ShowFilteredOutObjects.GetHashCode();
            hash = hash * 3 ^ ShowMappedInconsistentProperties.GetHashCode();
            hash = hash * 3 ^ EnableColoring.GetHashCode();
            hash = hash * 3 ^ EnableDrawingPreview.GetHashCode();

            return hash;
        }
    }

    #endregion

    #region 保存用コピー

    /// <summary>
    /// Baseline for HasChanges. XmlIgnore keeps it out of XML serialization, and it takes no part
    /// in Compare or GetHashCode.
    /// </summary>
    [XmlIgnore] public OPCManagerSettings SaveCopy { get; set; }

    #endregion
}
