using FenroNor.PlantProjectConfig.Configs.PropertiesPaletteConfig;
using FenroNor.ElriTor;

namespace FenroNor.PluginUtils.PropertiesPalette;

/// <summary>
/// A class as an id of a <see cref="RelatedPropertiesGroup"/>.
/// </summary>
public class RelatedPropertiesGroupTempId : IObjectId
{
    #region Constructors and destructors
    /// <summary>
    /// Initializes a new instance of the <see cref="RelatedPropertiesGroupTempId"/> class.
    /// </summary>
    public RelatedPropertiesGroupTempId(RelatedPropertiesGroup relatedPropertiesGroup)
    {
        this.RelatedPropertiesGroup = relatedPropertiesGroup;
    }
    #endregion // Constructors and destructors

    #region Properties / Indexers

    /// <summary>
    /// Starts as PlantObjectId.Null and changes only through AssignFrom, so instances are mostly
    /// told apart by their group reference.
    /// </summary>
    public PlantObjectId Id { get; private set; } = PlantObjectId.Null;

    /// <summary>
    /// Gets the corresponding <see cref="RelatedPropertiesGroup"/>.
    /// </summary>
    public RelatedPropertiesGroup RelatedPropertiesGroup { get; private set; }
    #endregion // Properties / Indexers

    #region Object overrides

    public override string ToString()
    {
        return $"{base.ToString()}, <{this.Id}>, <{this.RelatedPropertiesGroup}>";
    }
    #endregion // Object overrides

    #region IObjectId implementation

    public RelatedPropertiesGroupTempId? SaveCopy { get; set; }

    public bool HasChanges()
    {
        // Uses the overloaded operator, meaning Compare: a change is a different Id or group
        // reference than the save copy. With no save copy, the null comparison reports a change.
        bool hasChanges = this != this.SaveCopy;
        if (!hasChanges)
        {
            // AreTablesMissing always returns false, so an instance equal to its save copy reports
            // no changes.
            return AreTablesMissing();
        }

        return hasChanges;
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
        // The clone shares the group reference, so the save copy compares equal until Id is
        // reassigned.
        this.SaveCopy = this.Clone(true);
    }

    public bool IsValid()
    {
        return true;
    }

    /// <summary>
    /// Clones this <see cref="RelatedPropertiesGroupTempId"/>.
    /// </summary>
    /// <param name="makeSaveCopy">A value which indicates whether the save copy should be made on the clone.</param>
    /// <returns>A copy of this <see cref="RelatedPropertiesGroupTempId"/>.</returns>
    public RelatedPropertiesGroupTempId Clone(bool makeSaveCopy = false)
    {
        // The clone gets the same group object, not a copy; Compare relies on reference equality
        // of the group.
        RelatedPropertiesGroupTempId clone = new RelatedPropertiesGroupTempId(this.RelatedPropertiesGroup);
        clone.AssignFrom(this, makeSaveCopy);
        return clone;
    }

    /// <summary>
    /// Assigns values from <see cref="RelatedPropertiesGroupTempId"/> to this <see cref="RelatedPropertiesGroupTempId"/>.
    /// </summary>
    /// <param name="src">The <see cref="RelatedPropertiesGroupTempId"/> source.</param>
    /// <param name="makeSaveCopy">A value which indicates whether the save copy should be made on the clone.</param>
    public void AssignFrom(RelatedPropertiesGroupTempId src, bool makeSaveCopy = false)
    {
        // Only Id is copied. The group reference comes from the constructor and is never
        // reassigned.
        this.Id = src.Id.Clone();
    }
    #endregion // IObjectId implementation

    #region Comparison
    /// <summary>
    /// Compares this <see cref="RelatedPropertiesGroupTempId"/> with another one.
    /// </summary>
    /// <param name="second">The <see cref="RelatedPropertiesGroupTempId"/> to compare with.</param>
    /// <returns>True in case both have the same id and the same <see cref="RelatedPropertiesGroup"/>, else False.</returns>
    public bool Compare(RelatedPropertiesGroupTempId? second)
    {
        if (second is null)
        {
            return false;
        }

        // The group is compared by reference, so two ids over separate but identical-looking
        // groups are unequal.
        if (this.Id != second.Id || !ReferenceEquals(this.RelatedPropertiesGroup, second.RelatedPropertiesGroup))
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Determines a value indicating whether two specific <see cref="object"/>s are equal.
    /// </summary>
    /// <param name="first">The value of the <paramref name="first"/> parameter.</param>
    /// <param name="second">The value of the <paramref name="second"/> parameter.</param>
    /// <returns>True in case both <see cref="object"/> are equal, else False.</returns>
    public static bool Equals(object? first, object? second)
    {
        // Both null means equal, one null means unequal. Non-null arguments must be
        // RelatedPropertiesGroupTempId, otherwise the casts throw InvalidCastException.
        if (first == null)
        {
            if (second == null)
            {
                return true;
            }

            return false;
        }

        if (second == null)
        {
            return false;
        }

        return ((RelatedPropertiesGroupTempId)first).Compare((RelatedPropertiesGroupTempId)second);
    }

    /// <inheritdoc/>
    public override bool Equals(object? second)
    {
        if (second == null)
        {
            return false;
        }

        return second is RelatedPropertiesGroupTempId second1 && this.Compare(second1);
    }

    /// <summary>
    /// An equality operator.
    /// </summary>
    /// <param name="first">The first <see cref="RelatedPropertiesGroupTempId"/>.</param>
    /// <param name="second">The second <see cref="RelatedPropertiesGroupTempId"/>.</param>
    /// <returns>True in case these objects are equal, else False.</returns>
    public static bool operator ==(RelatedPropertiesGroupTempId first, RelatedPropertiesGroupTempId second)
    {
        // Goes through the static two-argument Equals, so a null on either side is handled without
        // a NullReferenceException.
        return Equals(first, second);
    }

    /// <summary>
    /// An inequality operator.
    /// </summary>
    /// <param name="first">The first <see cref="RelatedPropertiesGroupTempId"/>.</param>
    /// <param name="second">The second <see cref="RelatedPropertiesGroupTempId"/>.</param>
    /// <returns>True in case these objects are not equal, else False.</returns>
    public static bool operator !=(RelatedPropertiesGroupTempId first, RelatedPropertiesGroupTempId second)
    {
        return !Equals(first, second);
    }

    public override int GetHashCode()
    {
        // Hashes the same two values Compare checks, so equal instances hash alike. With group
        // hash 0 and Id hash 0, the result is (21 ^ 0) * 3 ^ 0 = 63.
        int result = unchecked(7 * 3) ^ (this.RelatedPropertiesGroup != null ? this.RelatedPropertiesGroup.GetHashCode() : 0);
        result = result * 3 ^ this.Id.GetHashCode();
        return result;
    }
    #endregion // Comparison
}
