/*
 * Wraps a host name string unchanged; GetAsString returns exactly what the constructor received,
 * null included.
 */
namespace FenroNor.Swp
{
  public class GetServiceHostNamePLSResponse : PLSResponse
  {
    public GetServiceHostNamePLSResponse(string str)
    {
      HostName = str;
    }

    public string HostName { get; private set; }

    public override string GetAsString()
    {
      return HostName;
    }
  }
}
