/*
 * A request for an immediate license update that carries no data. The string constructor ignores
 * its argument, GetAsString returns null, and only RequestType tells it apart from other requests.
 */
namespace FenroNor.Swp
{
  public class UpdateProductsLicensesNowPLSRequest : PLSRequest
  {
    private const char Separator = '-';

    public UpdateProductsLicensesNowPLSRequest() { }

    public UpdateProductsLicensesNowPLSRequest(string request)
    {
    }

    public override PLSRequestType RequestType
    {
      get { return PLSRequestType.UpdateLicensesNow; }
    }

    public override string GetAsString()
    {
      return null;
    }
  }
}
