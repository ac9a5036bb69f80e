/*
 * Holds one product's license terms as a mutable value with value-style equality: count, optional
 * rental dates, version bounds with descriptions and an optional subscription end date. Copy
 * builds a new instance with the same values. Compare does the field-by-field check that Equals
 * and the == and != operators all route to. Strings are compared through
 * StringUtils.CompareStrings with CurrentCultureIgnoreCase, while the count and dates must match
 * exactly.
 */
using System;

using FenroNor.PlantToolsCommon;

namespace FenroNor.Swp
{
  public class ProductData
  {
    private string _productName;
    private int _count;
    public ProductData( string productName, int count, DateTime? rentalStartDate, DateTime? rentalEndDate, string lowestVersion, string highestVersion, string lowestVersionDescription, string highestVersionDescription, DateTime? subscriptionEndDate )
    {
      _productName = productName;
      _count = count;
      _rentalStartDate = rentalStartDate;
      _rentalEndDate = rentalEndDate;
      _lowestVersion = lowestVersion;
      _highestVersion = highestVersion;
      _lowestVersionDescription = lowestVersionDescription;
      _highestVersionDescription = highestVersionDescription;
      _subscriptionEndDate = subscriptionEndDate;
    }

    /// <summary>
    /// Leaves every field at its default: null strings and dates and a count of zero. Copy fills an
    /// instance made this way through the setters.
    /// </summary>
    public ProductData()
    {
    }

    private DateTime? _rentalStartDate;
    private DateTime? _rentalEndDate;
    private string _lowestVersion;
    private string _highestVersion;
    private string _lowestVersionDescription;
    private string _highestVersionDescription;
    private DateTime? _subscriptionEndDate;

    public string ProductName
    {
      get
      {
        return _productName;
      }

      set
      {
        _productName = value;
      }
    }

    public int Count
    {
      get
      {
        return _count;
      }

      set
      {
        _count = value;
      }
    }
    public DateTime? RentalStartDate
    {
      get
      {
        return _rentalStartDate;
      }

      set
      {
        _rentalStartDate = value;
      }
    }
    public DateTime? RentalEndDate
    {
      get
      {
        return _rentalEndDate;
      }

      set
      {
        _rentalEndDate = value;
      }
    }

    public string LowestVersion
    {
      get
      {
        return _lowestVersion;
      }

      set
      {
        _lowestVersion = value;
      }
    }

    public string HighestVersion
    {
      get
      {
        return _highestVersion;
      }

      set
      {
        _highestVersion = value;
      }
    }

    public string LowestVersionDescription
    {
      get
      {
        return _lowestVersionDescription;
      }

      set
      {
        _lowestVersionDescription = value;
      }
    }

    public string HighestVersionDescription
    {
      get
      {
        return _highestVersionDescription;
      }

      set
      {
        _highestVersionDescription = value;
      }
    }

    public DateTime? SubscriptionEndDate
    {
      get
      {
        return _subscriptionEndDate;
      }

      set
      {
        _subscriptionEndDate = value;
      }
    }

    /// <summary>
    /// Strings go through StringCopy; the nullable dates are value types, so assignment copies
    /// them.
    /// </summary>
    public ProductData Copy()
    {
      return new ProductData() {
        ProductName = ProductName.StringCopy(),
        Count = Count,
        RentalStartDate = RentalStartDate.HasValue ? RentalStartDate : (DateTime?)null,
        RentalEndDate = RentalEndDate.HasValue ? RentalEndDate : (DateTime?)null,
        LowestVersion = LowestVersion.StringCopy(),
        HighestVersion = HighestVersion.StringCopy(),
        LowestVersionDescription = LowestVersionDescription.StringCopy(),
        HighestVersionDescription = HighestVersionDescription.StringCopy(),
        SubscriptionEndDate = SubscriptionEndDate.HasValue ? SubscriptionEndDate : (DateTime?)null
      };
    }

    /// <summary>
    /// Returns false for a null argument. Nullable dates are equal when both are null or both hold
    /// the same value.
    /// </summary>
    public bool Compare( ProductData second )
    {
      // The cast to object makes this a reference test and avoids calling the overloaded !=
      // operator, which goes back through Equals.
      return
          (object)second != null
          && StringUtils.CompareStrings( ProductName, second.ProductName, StringComparison.CurrentCultureIgnoreCase )
          && Count == second.Count
          && RentalStartDate == second.RentalStartDate
          && RentalEndDate == second.RentalEndDate
          && StringUtils.CompareStrings( LowestVersion, second.LowestVersion, StringComparison.CurrentCultureIgnoreCase )
          && StringUtils.CompareStrings( HighestVersion, second.HighestVersion, StringComparison.CurrentCultureIgnoreCase )
          && StringUtils.CompareStrings( LowestVersionDescription, second.LowestVersionDescription, StringComparison.CurrentCultureIgnoreCase )
          && StringUtils.CompareStrings( HighestVersionDescription, second.HighestVersionDescription, StringComparison.CurrentCultureIgnoreCase )
          && SubscriptionEndDate == second.SubscriptionEndDate;
    }

    /// <summary>
    /// Hides object.Equals(object, object) for calls made through ProductData. Both arguments are
    /// typed object, so == null here is a reference test and does not re-enter the operators. Two
    /// nulls are equal and a single null is not. Otherwise both arguments are cast, so a non-null
    /// argument of another type throws InvalidCastException.
    /// </summary>
    public static bool Equals( object first, object second )
    {
      if( first == null && second == null )
      {
        return true;
      }
      if( first == null )
      {
        return false;
      }
      if( second == null )
      {
        return false;
      }
      return ( (ProductData)first ).Compare( (ProductData)second );
    }

    /// <summary>
    /// Checks the type before casting, so any argument that is not a ProductData returns false.
    /// </summary>
    public override bool Equals( object second )
    {
      if( second == null )
      {
        return false;
      }
      return ( second is ProductData ) && Compare( (ProductData)second );
    }

    /// <summary>
    /// Goes through the static Equals, so two null operands compare equal.
    /// </summary>
    public static bool operator ==( ProductData first, ProductData second )
    {
      return ProductData.Equals( first, second );
    }

    public static bool operator !=( ProductData first, ProductData second )
    {
      return !ProductData.Equals( first, second );
    }

    /// <summary>
    /// Starts from 7 and folds each field in turn as hash = hash * 3 ^ fieldHash, counting null or
    /// empty strings and null dates as 0. Example: for a null ProductName the first step gives 7 *
    /// 3 ^ 0 = 21.
    /// </summary>
    public override int GetHashCode()
    {
      int hashCode = 7;
      hashCode = hashCode * 3 ^ ( string.IsNullOrEmpty( ProductName ) ? 0 : ProductName.GetHashCode() );
      hashCode = hashCode * 3 ^ Count.GetHashCode();
      hashCode = hashCode * 3 ^ ( RentalStartDate == null ? 0 : RentalStartDate.GetHashCode() );
      hashCode = hashCode * 3 ^ ( RentalEndDate == null ? 0 : RentalEndDate.GetHashCode() );
      hashCode = hashCode * 3 ^ ( string.IsNullOrEmpty( LowestVersion ) ? 0 : LowestVersion.GetHashCode() );
      hashCode = hashCode * 3 ^ ( string.IsNullOrEmpty( HighestVersion ) ? 0 : HighestVersion.GetHashCode() );
      hashCode = hashCode * 3 ^ ( string.IsNullOrEmpty( LowestVersionDescription ) ? 0 : LowestVersionDescription.GetHashCode() );
      hashCode = hashCode * 3 ^ ( string.IsNullOrEmpty( HighestVersionDescription ) ? 0 : HighestVersionDescription.GetHashCode() );
      hashCode = hashCode * 3 ^ ( SubscriptionEndDate == null ? 0 : SubscriptionEndDate.GetHashCode() );
      return hashCode;
    }
  }
}
