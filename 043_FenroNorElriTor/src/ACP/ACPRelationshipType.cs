using System;
using System.Xml.Serialization;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolsCommon;

namespace FenroNor.ElriTor.ACP
{
  /// <summary>
  /// XML-serialized owner/owned class relationship. Settings-style fields support tracking changes
  /// against a saved copy.
  /// </summary>
  [XmlRootAttribute("ACPRelationshipType")]
  public class ACPRelationshipType 
  {
    public static readonly int _settingsVersion = 1;
    public static readonly Guid SettingsId = new Guid("ce3728d9-5ecb-4d70-8733-bf5f26be4758");

    private ACPRelationshipType _saveCopy = null;

    private static log4net.ILog Log
    {
      get
      {
        return LogHelper.Log();
      }
    }

    /// <summary>
    /// -1 means the record has no row yet, and ToString leaves it out in that case.
    /// </summary>
    [XmlIgnore]
    public int RowId { get; private set; } = -1;

    #region Constructors/Initializer

    /// <summary>
    /// Initializes a new instance of the ACPRelationshipType class.
    /// </summary>
    public ACPRelationshipType ()
    {
    }

    /// <summary>
    /// Initializes a new instance of the ACPRelationshipType class.
    /// </summary>
    public ACPRelationshipType(string ownerClass, string ownedClass, bool readOnly)
    {
      Owner = ownerClass;
      Owned = ownedClass;
      ReadOnly = readOnly;
    }

    /// <summary>
    /// Initializes a new instance of the ACPRelationshipType class.
    /// </summary>
    public ACPRelationshipType(string ownerClass, string ownedClass, bool readOnly, int rowId) : this(ownerClass, ownedClass, readOnly)
    {
      RowId = rowId;
    }
    #endregion

    [XmlAttributeAttribute("Owner")]
    public string Owner { get; set; } = null;

    [XmlAttributeAttribute("Owned")]
    public string Owned { get; set; } = null;

    [XmlAttributeAttribute("ReadOnly")]
    public bool ReadOnly { get; set; } = false;

    public override string ToString()
    {
      if (RowId > -1)
      {
        return base.ToString() + $", {Owner}, {Owned}, {ReadOnly}, {RowId}";
      }
      return base.ToString() + $", {Owner}, {Owned}, {ReadOnly}";
    }

    /// <summary>
    /// Uses the overloaded != operator, which means value comparison. HasChanges is true when no
    /// save copy exists, because a null copy never equals this.
    /// </summary>
    public bool HasChanges()
    {
      bool retVal = this != SaveCopy;
      if (!retVal)
        retVal = this.AreTablesMissing();
      return retVal;
    }

    public bool AreTablesMissing()
    {
      return false;
    }

    /// <summary>
    /// Provides validation of the object.
    /// </summary>
    public bool HasErrors()
    {
      return false;
    }

    /// <summary>
    /// Gets or sets the saved copy of the object.
    /// </summary>
    [XmlIgnore]
    public ACPRelationshipType SaveCopy
    {
      get
      {
        return _saveCopy;
      }
      set
      {
        _saveCopy = value;
      }
    }

    public void MakeSaveCopy()
    {
      // Deep enough copy to compare against later: strings are copied and RowId is kept.
      this.SaveCopy = Clone(true);
    }

    /// <summary>
    /// Determines whether the object is valid.
    /// </summary>
    /// <returns>
    /// <c>true</c> if the object is valid; otherwise, <c>false</c>.
    /// </returns>
    public bool IsValid()
    {
      return true;
    }

    public ACPRelationshipType Clone(bool makeSaveCopy = false)
    {
      var clone = new ACPRelationshipType();
      clone.AssignFrom(this, makeSaveCopy);
      return clone;
    }

    /// <summary>
    /// Any exception is logged and swallowed, leaving the target partly assigned. A null Owner or
    /// Owned depends on StringCopy's behavior with null.
    /// </summary>
    public void AssignFrom(ACPRelationshipType src, bool makeSaveCopy = false)
    {
      try
      {
        this.Owner = src.Owner.StringCopy();
        this.Owned = src.Owned.StringCopy();
        this.ReadOnly = src.ReadOnly;
        RowId = src.RowId;
      }
      catch (Exception ex)
      {
        Log.Error(ex.Message, ex);
      }
    }

    /// <summary>
    /// RowId is part of equality, so the same relationship loaded from two different rows compares
    /// unequal.
    /// </summary>
    public bool Compare(ACPRelationshipType second)
    {
      if ((object)second == null)
      {
        return false;
      }
      if (this.Owner != second.Owner)
      {
        return false;
      }
      if (this.Owned != second.Owned)
      {
        return false;
      }
      if (this.ReadOnly != second.ReadOnly)
      {
        return false;
      }
      if (this.RowId != second.RowId)
      {
        return false;
      }
      return true;
    }

    /// <summary>
    /// Determines whether the second object is equal to this instance.
    /// </summary>
    /// <returns><c>true</c> if the second object is equal to this instance; otherwise, <c>false</c>.</returns>
    /// <param name="second">The second object to compare..</param>
    public static bool Equals(Object first, Object second)
    {
      if (first == null && second == null)
      {
        return true;
      }
      else if (first == null)
      {
        return false;
      }
      else if (second == null)
      {
        return false;
      }
      else
      {
        return ((ACPRelationshipType)first).Compare((ACPRelationshipType)second);
      }
    }

    /// <summary>
    /// Determines whether the specified object is equal to the current object.
    /// </summary>
    /// <remarks>If pure object equality is required, use <see cref="System.Object.ReferenceEquals(object, object)" />.</remarks>
    /// <returns><c>true</c> if the specified object is equal to the current object; otherwise, <c>false</c>.</returns>
    /// <param name="second">The second object to compare..</param>
    public override bool Equals(Object second)
    {
      if (second == null)
      {
        return false;
      }
      // The cast to object forces a reference null check and avoids recursing into the overloaded
      // ==.
      ACPRelationshipType secondRelationshipType = second as ACPRelationshipType;
      if ((object)secondRelationshipType == null)
      {
        return false;
      }
      return Compare(secondRelationshipType);
    }

    public static bool operator ==(ACPRelationshipType first, ACPRelationshipType second)
    {
      return Equals(first, second);
    }

    public static bool operator !=(ACPRelationshipType first, ACPRelationshipType second)
    {
      return !Equals(first, second);
    }

    /// <summary>
    /// Serves as a hash function for a particular type.
    /// </summary>
    /// <returns>A hash code for this instance that is suitable for use in hashing algorithms and data structures such as a hash table.</returns>
    public override int GetHashCode()
    {
      // Mixes the same fields Compare uses, so equal objects hash equally. ?? binds looser than ^,
      // so a null Owner resets the running value to 0 instead of mixing in 0.
      int hash = unchecked(7 * 3);
      unchecked
      {
        hash = (hash ^ Owner?.GetHashCode() ?? 0) * 3;
        hash = (hash ^ Owned?.GetHashCode() ?? 0) * 3;
        hash = (hash ^ ReadOnly.GetHashCode()) * 3;
        hash = hash ^ RowId.GetHashCode();
      }
      return hash;
    }
  }
}
