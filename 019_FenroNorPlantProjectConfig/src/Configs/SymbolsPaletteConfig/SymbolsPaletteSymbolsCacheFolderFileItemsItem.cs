/*
 * Holds one symbol-cache entry that pairs a SymbolKey with a custom folder item and carries its
 * own Guid as the XML id attribute. It follows the same save-copy workflow as its container.
 * MakeSaveCopy stores a Clone(true) in SaveCopy, and HasChanges compares the live entry against it
 * through the overloaded operators, which run Compare on the key, the custom folder item and the
 * Guid. AssignFrom copies the Guid, so a clone matches its source on that field.
 */
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolsCommon;
using log4net;
using System;
using System.Xml.Serialization;

namespace FenroNor.PlantProjectConfig.Configs.SymbolsPaletteConfig
{
    /// <summary>
    /// 
  /// SymbolsCache File Item
  /// have folder or file information
    /// </summary>
    [Serializable]
    [XmlRoot("FolderFileItem")]
    public class SymbolsPaletteSymbolsCacheFolderFileItemsItem
    {
        #region Private Support


private static ILog Log
{
  get { return LogHelper.Log(); }
}


        #endregion Private Support

     
        #region Construction


public SymbolsPaletteSymbolsCacheFolderFileItemsItem()
{
}

/// <summary>
/// Chains to the parameterless constructor, and the Guid still comes from the field initializer.
/// </summary>
public SymbolsPaletteSymbolsCacheFolderFileItemsItem(string symbolKey, SymbolsPaletteCustomFolderItemObject customFolderItem) : this()
        {
            this.SymbolKey = symbolKey;
            this.CustomFolderItem = customFolderItem;
        }

        /// <summary>
        /// Each instance gets a fresh Guid, which AssignFrom or XML deserialization overwrites.
        /// </summary>
        private Guid _symbolsPaletteSymbolsCacheFolderFileItemsItemGuid = Guid.NewGuid();
        [XmlAttribute("id")]
        public Guid SymbolsPaletteSymbolsCacheFolderFileItemsItemGuid
        {
            get
            {
                return _symbolsPaletteSymbolsCacheFolderFileItemsItemGuid;
            }
            set
            {
                _symbolsPaletteSymbolsCacheFolderFileItemsItemGuid = value;
            }
        }

        public string SymbolKey { get; set; }

        /// <summary>
        /// Not serialized, so after loading from XML this is null until set again.
        /// </summary>
        [XmlIgnore]
        public SymbolsPaletteCustomFolderItemObject CustomFolderItem { get; set; }


        public override string ToString()
        {
            return $"{base.ToString()}, <{SymbolKey}>, <{SymbolsPaletteSymbolsCacheFolderFileItemsItemGuid}>";
        }


        #endregion Construction


        #region ISaveCopy


SymbolsPaletteSymbolsCacheFolderFileItemsItem _saveCopy;
[XmlIgnore]
public SymbolsPaletteSymbolsCacheFolderFileItemsItem SaveCopy
{
    get { return _saveCopy; }
    set { _saveCopy = value; }
}
/// <summary>
/// With no SaveCopy, the static Equals returns false for the null argument, so HasChanges reports
/// true.
/// </summary>
public bool HasChanges()
{
    var returnValue = (this != SaveCopy);

    if (returnValue == false)
    {
        returnValue = AreTablesMissing();
    }
    return returnValue;
}
public bool AreTablesMissing()
{
    bool returnValue = false;
    // for future additions
    return returnValue;
}

/// <summary>
/// A null, empty or whitespace SymbolKey counts as an error. Example: a SymbolKey of "  " gives
/// true whatever the custom folder item reports.
/// </summary>
public bool HasErrors()
{
  bool returnValue = false;

  returnValue |= string.IsNullOrWhiteSpace(SymbolKey);

  // A null CustomFolderItem adds no error of its own.
  returnValue |= CustomFolderItem?.HasErrors ?? false;

  return returnValue;
}

/// <summary>
/// Clone(true) also refreshes the custom folder item's own SaveCopy, because it calls that item's
/// MakeSaveCopy.
/// </summary>
public void MakeSaveCopy()
{
    SaveCopy = Clone(true);
}

        public bool IsValid()
        {
            return true;
        }

        #endregion ISaveCopy


        #region ICopying


public SymbolsPaletteSymbolsCacheFolderFileItemsItem Clone(bool makeSaveCopy = false)
{
    var result = new SymbolsPaletteSymbolsCacheFolderFileItemsItem();
    result.AssignFrom(this, makeSaveCopy);
    return result;
}
public void AssignFrom(SymbolsPaletteSymbolsCacheFolderFileItemsItem src, bool makeSaveCopy = false)
{
  SymbolKey = src.SymbolKey.StringCopy();

  // In save-copy mode the source item's SaveCopy is refreshed first and that object is stored
  // here; otherwise the item is cloned. A null CustomFolderItem stays null either way.
  if (makeSaveCopy)
  {
        src.CustomFolderItem?.MakeSaveCopy();
        CustomFolderItem = src.CustomFolderItem?.SaveCopy;
  }
  else
    {
        CustomFolderItem = src.CustomFolderItem?.Clone(false);
  }

  // Copying the Guid lets Compare match the copy with its source.
  SymbolsPaletteSymbolsCacheFolderFileItemsItemGuid = src.SymbolsPaletteSymbolsCacheFolderFileItemsItemGuid;
}


        #endregion Copying

        #region IComparably...
        /// <summary>
        /// The key comparison uses string !=, which is ordinal. The custom folder items are
        /// compared with their own != operator.
        /// </summary>
        public bool Compare(SymbolsPaletteSymbolsCacheFolderFileItemsItem second)
        {
            if (second == null) return false;

      if ((SymbolKey != second.SymbolKey) ||
          (CustomFolderItem != second.CustomFolderItem) ||
          (SymbolsPaletteSymbolsCacheFolderFileItemsItemGuid != second.SymbolsPaletteSymbolsCacheFolderFileItemsItemGuid))
      {
        return false;
      }

            return true;
        }
        /// <summary>
        /// Arguments are cast directly, so a non-null argument of another type throws
        /// InvalidCastException.
        /// </summary>
        public static bool Equals(object first, object second)
        {
            // If both are null, or both are same instance, return true.
            if (first == null && second == null) return true;
            if (first == null) return false;
            if (second == null) return false;

            return ((SymbolsPaletteSymbolsCacheFolderFileItemsItem)first).Compare((SymbolsPaletteSymbolsCacheFolderFileItemsItem)second);
        }

        public override bool Equals(object second)
        {
            //Cast to compare object and check for type mismatch as well
            if (second == null) return false;

            // Is not compatible so return early!...
            if (second is not SymbolsPaletteSymbolsCacheFolderFileItemsItem) return false;

            //Since we know its the same type, directly cast to compare object
            return Compare((SymbolsPaletteSymbolsCacheFolderFileItemsItem)second);
        }
        /// <summary>
        /// Both operators go through the static Equals, which gives value equality and makes null
        /// == null true.
        /// </summary>
        public static bool operator ==(SymbolsPaletteSymbolsCacheFolderFileItemsItem first, SymbolsPaletteSymbolsCacheFolderFileItemsItem second)
        {
            return Equals(first, second);
        }
        public static bool operator !=(SymbolsPaletteSymbolsCacheFolderFileItemsItem first, SymbolsPaletteSymbolsCacheFolderFileItemsItem second)
        {
            return !Equals(first, second);
        }

        /// <summary>
        /// Serves as a hash function for this table.
        /// </summary>
        /// <returns>A hash code for the current <see cref="Object" />.</returns>
        public override int GetHashCode()
        {
            // Starts at 7, then multiplies by 3 and XORs in the key, the custom folder item and
            // the Guid in turn. A null or empty key and a null item each contribute 0.
            int result = 7;

            result = (result * 3) ^ (!string.IsNullOrEmpty(SymbolKey) ? SymbolKey.GetHashCode() : 0);
            result = (result * 3) ^ (CustomFolderItem?.GetHashCode() ?? 0);
            result = (result * 3) ^ SymbolsPaletteSymbolsCacheFolderFileItemsItemGuid.GetHashCode();

      return result;
    }
        #endregion IComparably...
    }
}
