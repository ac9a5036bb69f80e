/*
 * Models a property value grouped under a category. CategorizedPropertyValue carries names,
 * display names, a description, a string value and a content type, and derives column, field and
 * pick-list names from them. CategorizedPropertyObject adds an untyped value kept in step with the
 * string, a lazily assigned Guid, state flags such as new, deleted, read-only and hidden, and
 * change tracking: MakeSaveCopy stores a clone, IsChanged compares against it, and ResetChanges
 * copies it back. The == and != operators use a field-by-field comparison.
 */
using System;

namespace FenroNor.ElriTor
{
  public class CategorizedPropertyValue
  {
    public CategorizedPropertyValue(
      string categoryName,
      string categoryDisplayName,
      string propertyName,
      string propertyDisplayName,
      string description,
      string value,
      string contentType = "PnPStringType",
      string projectType = null,
      string pickListName = null,
      string pickListType = null)
    {
      CategoryName = categoryName;
      CategoryDisplayName = categoryDisplayName;
      PropertyName = propertyName;
      PropertyDisplayName = propertyDisplayName;
      Description = description;
      Value = value;
      ContentType = contentType;
      ProjectType = projectType;
      PickListName = pickListName;
      PickListType = pickListType;
    }
    public string CategoryName { get; set; }
    public string CategoryDisplayName { get; set; }

    public string PropertyName { get; set; }
    public string PropertyDisplayName { get; set; }

    public string Description { get; set; }

    public string Value { get; set; }
    public string ColumnName
    {
      // Solve inconsitencies in Project definition (ProjectDefinition.tsf), where is not fixed name terminology anymore.
      get
      {
        return ElriTor.PropertyUtils.SolvePropertyNameInconsistency(PropertyName);
      }

    }
    public string FieldName
    {
      get
      {
        // Properties in the "General" category (any case) or with no category use the bare column
        // name; others get a prefix, so category "Pipe" and column "Size" give "Pipe_Size".
        if (String.IsNullOrEmpty(CategoryName) || CategoryName.Equals("General", StringComparison.OrdinalIgnoreCase))
          return ColumnName;
        else
          return GetCategoryFieldName(CategoryName, ColumnName);
      }
    }

    public static string GetCategoryFieldName(string categoryName, string fieldName)
    {
      return String.Format("{0}_{1}", categoryName, fieldName);
    }

    /// <summary>
    /// Unlike FieldName, only a null or empty category drops the prefix, so "General" and "Size"
    /// give "General_Size" here.
    /// </summary>
    public string CategoryFieldName
    {
      get
      {
        if (string.IsNullOrEmpty(CategoryName))
          return ColumnName;

        return GetCategoryFieldName(CategoryName, ColumnName);
      }
    }
    /// <summary>
    /// Applies the same prefixing as CategoryFieldName, but to the raw PropertyName without passing
    /// it through PropertyUtils.
    /// </summary>
    public string CategoryPropertyName
    {
      get
      {
        if (string.IsNullOrEmpty(CategoryName))
          return PropertyName;

        return GetCategoryFieldName(CategoryName, PropertyName);
      }
    }
    
    private string _pickListType;
    public string PickListName
    {
      get
      {
        // For a pick-list definition with no name set, the getter fills the field from FieldName
        // and keeps it, so later changes to the category or content type do not alter the stored
        // name. Setting null or empty lets it be filled again on the next read.
        if (IsLookUpDefinition && string.IsNullOrEmpty(_pickListName))
          _pickListName = FieldName;
        return _pickListName;
      }

      set
      {
        _pickListName = value;
      }
    }
    public string PickListType
    {
      get
      {
        // Pick-list definitions with no type set default to "Regular", stored in the same lazy way
        // as PickListName.
        if (IsLookUpDefinition && string.IsNullOrEmpty(_pickListType))
          _pickListType = "Regular";
        return _pickListType;
      }
      set { _pickListType = value; }
    }

    private string _pickListName;

    private string _contentType = "PnPStringType";
    public string ContentType
    {
      get { return _contentType; }
      set { _contentType = value; }
    }

    public Type Type
    {
      // Type.GetType resolves ContentType as a type name and returns null when no type of that
      // name can be found.
      get { return Type.GetType(ContentType); }
    }

    private string _projectType;
    public string ProjectType
    {
      get { return _projectType; }
      set { _projectType = value; }
    }

    public bool IsLookUpDefinition
    {
      get
      {
        // Matches "PnPPickListType" ignoring case; a null ContentType compares as unequal rather
        // than throwing.
        return (string.Compare(ContentType, "PnPPickListType", true) == 0);
      }
    }

    private string _tableType;
    public string TableType
    {
      get { return _tableType; }
      set { _tableType = value; }
    }

    public string ValueTooltip { get; set; }
  }

  /// <summary>
  /// Extends the string value with an object value and editing state; the Guid identifies the item,
  /// and the flags record whether it was added, deleted, modified or updated.
  /// </summary>
  public class CategorizedPropertyObject : CategorizedPropertyValue
  {
    public CategorizedPropertyObject(
      string categoryName,
      string categoryDisplayName,
      string propertyName,
      string propertyDisplayName,
      string description,
      Object value,
      bool isLinkedWithSpec,
      string contentType = "PnPStringType",
      string projectType = null,
      string pickListName = null,
      string pickListType = null)
      : base(categoryName, categoryDisplayName, propertyName, propertyDisplayName, description, null, contentType,
            projectType, pickListName, pickListType)
    {
      ValueObject = value;
      IsLinkedWithSpec = isLinkedWithSpec;
    }

    private Object _valueObject;

    public object ValueObject
    {
      get
      {
        return _valueObject;
      }

      set
      {
        // DBNull is treated as null. A null value, or one whose ToString is empty, sets the string
        // Value to null; otherwise Value gets the ToString text, so 42 becomes "42" and an empty
        // string becomes null.
        _valueObject = value == DBNull.Value ? null : value;
        if (_valueObject == null)
        {
          base.Value = null;
          return;
        }

        var valueString = _valueObject.ToString();
        if (String.IsNullOrEmpty(valueString))
        {
          base.Value = null;
          return;

        }
        base.Value = valueString;
      }
    }

    /// <summary>
    /// Hides the base Value so that assigning a string goes through ValueObject and keeps both in
    /// step. Assigning through a CategorizedPropertyValue reference reaches the base property
    /// instead and leaves ValueObject unchanged.
    /// </summary>
    public new string Value
    {
      get { return base.Value; }
      set { ValueObject = value; }
    }

    private bool _isDeleted;
    private bool _isFreshAdded;
    private bool _isNew;
    private bool _isReadOnly;
    private bool _isHidden;

    private Guid _guid = Guid.Empty;
    public Guid Guid
    {
      get
      {
        // Reading Guid assigns a fresh one when none is set, so the first read fixes the identity,
        // and assigning Guid.Empty only defers a new one to the next read.
        if (_guid == Guid.Empty)
          _guid = Guid.NewGuid();
        return _guid;
      }
      set
      {
        _guid = value;
      }
    }

    private CategorizedPropertyObject _saveCopy;
    private string _categorizedPropertyObjectErrorText;
    public CategorizedPropertyObject SaveCopy
    {
      get { return _saveCopy; }
      set { _saveCopy = value; }
    }
    private bool _isUpdated = false;
    private bool _isModified;
    private bool _isLinkedWithSpec;
    /// <summary>
    /// Nullable, starting as false rather than null.
    /// </summary>
    private bool? _isMultiLinkedWithSpec = false;
    /// <summary>
    /// Items stay removable and their spec definition stays valid until these flags are set
    /// otherwise.
    /// </summary>
    private bool _isRemovable = true;
    private bool _specDefinitionIsValid = true;

    /// <summary>
    /// Keeps the Guid and the value. Of the state flags only removable, read-only and hidden carry
    /// over, so IsNew, IsDeleted and the rest start at their defaults.
    /// </summary>
    public CategorizedPropertyObject Clone()
    {
      return new CategorizedPropertyObject(CategoryName, CategoryDisplayName, PropertyName, PropertyDisplayName,
        Description, ValueObject, IsLinkedWithSpec, ContentType, ProjectType, PickListName, PickListType)
      {
        Guid = Guid,
        IsRemovable = IsRemovable,
        IsReadOnly = IsReadOnly,
        IsHidden = IsHidden
      };
    }

    /// <summary>
    /// Works like Clone but assigns a new Guid and sets IsNew, so the result is a distinct item
    /// that IsChanged reports as changed.
    /// </summary>
    public CategorizedPropertyObject Copy()
    {
      return new CategorizedPropertyObject(CategoryName, CategoryDisplayName, PropertyName, PropertyDisplayName,
        Description, ValueObject, IsLinkedWithSpec, ContentType, ProjectType, PickListName, PickListType)
      {
        Guid = Guid.NewGuid(),
        IsRemovable = IsRemovable,
        IsReadOnly = IsReadOnly,
        IsHidden = IsHidden,
        IsNew = true
      };
    }

    public bool IsLinkedWithSpec
    {
      get { return _isLinkedWithSpec; }
      set
      {
        _isLinkedWithSpec = value;
      }
    }

    public bool? IsMultiLinkedWithSpec
    {
      get { return _isMultiLinkedWithSpec; }
      set
      {
        _isMultiLinkedWithSpec = value;
      }
    }

    public bool SpecDefinitionIsValid
    {
      get
      {
        return _specDefinitionIsValid;
      }
      set
      {
        _specDefinitionIsValid = value;
      }
    }

    public string CategorizedPropertyObjectErrorText
    {
      get
      {
        return _categorizedPropertyObjectErrorText;
      }
      set
      {
        _categorizedPropertyObjectErrorText = value;
      }
    }
    /// <summary>
    /// True whenever CategorizedPropertyObjectErrorText is non-empty; HasErrors and IsValid both
    /// rest on this alone.
    /// </summary>
    public bool CategorizedPropertyObjectHasError
    {
      get
      {
        return !string.IsNullOrEmpty(CategorizedPropertyObjectErrorText);
      }
    }

    public bool IsDeleted
    {
      get
      {
        return _isDeleted;
      }

      set
      {
        _isDeleted = value;
      }
    }

    public bool IsFreshAdded
    {
      get
      {
        return _isFreshAdded;
      }
      set
      {
        _isFreshAdded = value;
      }
    }

    public bool IsReadOnly
    {
      get
      {
        return _isReadOnly;
      }

      set
      {
        _isReadOnly = value;
      }
    }

    public bool IsHidden
    {
      get
      {
        return _isHidden;
      }

      set
      {
        _isHidden = value;
      }
    }

    public bool IsRemovable
    {
      get
      {
        return _isRemovable;
      }

      set
      {
        _isRemovable = value;
      }
    }

    public bool IsNew
    {
      get
      {
        return _isNew;
      }

      set
      {
        _isNew = value;
      }
    }

    public bool IsUpdated
    {
      get
      {
        return _isUpdated;
      }
      set
      {
        _isUpdated = value;
      }
    }

    public bool IsModified {
      get {
        return _isModified;
      }
      set {
        _isModified = value;
      }
    }

    public bool IsChanged
    {
      get
      {
        // An item added and not deleted, or an existing item deleted, counts as changed by itself.
        // For the other two flag combinations, the result comes from comparing against SaveCopy,
        // and without a SaveCopy it is false.
        var isChanged = ((IsNew && !IsDeleted) || (!IsNew && IsDeleted));
        if (!isChanged && SaveCopy != null)
        {
          isChanged = this != SaveCopy;
        }

        return isChanged;
      }
    }

    public bool HasErrors
    {
      get
      {
        return CategorizedPropertyObjectHasError;
      }
    }

    public bool IsValid()
    {
      return !HasErrors;
    }
    /// <summary>
    /// Copies the saved fields back, with Value going through ValueObject so the object value
    /// becomes the saved string. IsModified is cleared even when there is no SaveCopy.
    /// </summary>
    public void ResetChanges()
    {
      if (SaveCopy != null)
      {
        Guid = SaveCopy.Guid;
        CategoryName = SaveCopy.CategoryName;
        CategoryDisplayName = SaveCopy.CategoryDisplayName;
        PropertyName = SaveCopy.PropertyName;
        PropertyDisplayName = SaveCopy.PropertyDisplayName;
        Description = SaveCopy.Description;
        Value = SaveCopy.Value;

        ContentType = SaveCopy.ContentType;
        ProjectType = SaveCopy.ProjectType;

        PickListName = SaveCopy.PickListName;
        PickListType = SaveCopy.PickListType;
        IsRemovable = SaveCopy.IsRemovable;
        IsReadOnly = SaveCopy.IsReadOnly;
        IsHidden = SaveCopy.IsHidden;
        IsDeleted = SaveCopy.IsDeleted;
        IsNew = SaveCopy.IsNew;
        CategorizedPropertyObjectErrorText = SaveCopy.CategorizedPropertyObjectErrorText;
      }

      IsModified = false;
    }
    /// <summary>
    /// Sets the baseline that IsChanged compares against and that ResetChanges restores.
    /// </summary>
    public void MakeSaveCopy()
    {
      SaveCopy = Clone();
    }

    /// <summary>
    /// Two nulls count as equal and one null as unequal. Otherwise both arguments are cast to
    /// CategorizedPropertyObject and compared, and == and != route through here.
    /// </summary>
    public static bool Equals(object first, object second)
    {
      if (first == null && second == null)
        return true;
      if (first == null)
        return false;
      if (second == null)
        return false;
      return ((CategorizedPropertyObject)first).Compare((CategorizedPropertyObject)second);
    }

    /// <summary>
    /// Compares the Guid, the names, the description, the string Value (not ValueObject), the
    /// content and project types, the pick-list settings, and the removable, read-only, hidden and
    /// linked flags. The second object's new and deleted flags are checked only when this object's
    /// IsNew and IsDeleted differ.
    /// </summary>
    public bool Compare(CategorizedPropertyObject second)
    {
      if ((object)second == null)
        return false;

      if (Guid == second.Guid &&
          CategoryName == second.CategoryName &&
          CategoryDisplayName == second.CategoryDisplayName &&
          PropertyName == second.PropertyName &&
          PropertyDisplayName == second.PropertyDisplayName &&
          Description == second.Description &&
          Value == second.Value &&

          ContentType == second.ContentType &&
          ProjectType == second.ProjectType &&

          PickListName == second.PickListName &&
          PickListType == second.PickListType &&
          IsRemovable == second.IsRemovable &&
          IsReadOnly == second.IsReadOnly &&
          IsHidden == second.IsHidden &&
          IsLinkedWithSpec == second.IsLinkedWithSpec &&
          (
            (IsNew == IsDeleted) ||
            (IsDeleted == second.IsDeleted &&
            IsNew == second.IsNew)
          )
        )
      {
        return true;
      }
      return false;
    }

    public override bool Equals(object second)
    {
      if (second == null)
        return false;

      return second is CategorizedPropertyObject && Compare((CategorizedPropertyObject)second);
    }

    public static bool operator ==(CategorizedPropertyObject first, CategorizedPropertyObject second)
    {
      return Equals(first, second);
    }

    public static bool operator !=(CategorizedPropertyObject first, CategorizedPropertyObject second)
    {
      return !Equals(first, second);
    }

    public override int GetHashCode()
    {
      // Folds each field in with multiply-by-3 and XOR, unchecked so overflow wraps; null and
      // empty strings both contribute 0, and ValueObject is hashed alongside the string Value.
      return unchecked(((((((((((((((((7 * 3) ^ Guid.GetHashCode()) * 3 ^
                       (String.IsNullOrEmpty(CategoryName) ? 0 : CategoryName.GetHashCode())) * 3 ^
                       (String.IsNullOrEmpty(CategoryDisplayName) ? 0 : CategoryDisplayName.GetHashCode())) * 3 ^
                       (String.IsNullOrEmpty(PropertyName) ? 0 : PropertyName.GetHashCode())) * 3 ^
                       (String.IsNullOrEmpty(PropertyDisplayName) ? 0 : PropertyDisplayName.GetHashCode())) * 3 ^
                       (String.IsNullOrEmpty(Description) ? 0 : Description.GetHashCode())) * 3 ^
                       (String.IsNullOrEmpty(Value) ? 0 : Value.GetHashCode())) * 3 ^
                       (ValueObject == null ? 0 : ValueObject.GetHashCode())) * 3 ^
                       (String.IsNullOrEmpty(ContentType) ? 0 : ContentType.GetHashCode())) * 3 ^
                       (String.IsNullOrEmpty(ProjectType) ? 0 : ProjectType.GetHashCode())) * 3 ^
                       (String.IsNullOrEmpty(PickListName) ? 0 : PickListName.GetHashCode())) * 3 ^
                       (String.IsNullOrEmpty(PickListType) ? 0 : PickListType.GetHashCode())) * 3 ^
                       IsRemovable.GetHashCode()) * 3 ^
                       IsReadOnly.GetHashCode()) * 3 ^
                       IsHidden.GetHashCode()) * 3 ^
                       IsLinkedWithSpec.GetHashCode());
    }

    /// <summary>
    /// For example, category "Pipe", property "Size" and no value give the type name followed by ":
    /// Pipe/Size (NULL)".
    /// </summary>
    public override string ToString()
    {
      return string.Format("{0}: {1}{2} ({3})",
        base.ToString(),
        String.IsNullOrEmpty(CategoryName) ? String.Empty : CategoryName + "/",
        String.IsNullOrEmpty(PropertyName) ? String.Empty : PropertyName,
        String.IsNullOrEmpty(Value) ? "NULL" : Value);
    }
  }
}
