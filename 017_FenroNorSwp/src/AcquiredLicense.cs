namespace FenroNor.Swp
{
  /// <summary>
  /// Structure for actually acquired licenses.
  /// </summary>
  public class AcquiredLicense
  {
    #region Private Members
    // Name of application who acquired each license:
    private readonly string   m_applicationName = null;

    // Client addresses for all acquired licenses:
    private readonly string   m_clientAddress = null;
  
    // Creation times for all active licenses (The time when the license was acquired):
    private readonly string   m_creationTime = null;

    // All active license's IDs:
    private readonly string   m_licenseId = null;

    // All active licenses users names:
    private readonly string   m_userName = null;

    // All active licenses machines names:
    private readonly string   m_machineName = null;
    #endregion Private Members

    #region Constructors
    /// <summary>
    /// Simple constructor.
    /// </summary>
    /// <param name="applicationName">
    /// The name of the application
    /// </param>
    /// <param name="clientAddress">
    /// The client's address
    /// </param>
    /// <param name="creationTime">
    /// Time of creation
    /// </param>
    /// <param name="licenseId">
    /// The license id
    /// </param>
    /// <param name="userName">
    /// The user's name
    /// </param>
    /// <param name="machineName">
    /// The machine name
    /// </param>
    public AcquiredLicense(string applicationName,
                           string clientAddress,
                           string creationTime,
                           string licenseId,
                           string userName,
                           string machineName)
    {
      // Values are stored exactly as given, without validation, so any of them may be null or
      // empty. The fields are readonly, so an instance never changes after construction.
      m_applicationName     = applicationName;
      m_clientAddress       = clientAddress;
      m_creationTime        = creationTime;
      m_licenseId           = licenseId;
      m_userName            = userName;
      m_machineName         = machineName;
    }
    #endregion Constructors

    #region Public Properties
    /// <summary>
    /// Gets the name of the application
    /// </summary>
    public string ApplicationName
    {
      get { return m_applicationName; }
    }

    /// <summary>
    /// Gets the client's address
    /// </summary>
    public string ClientAddress
    {
      get { return m_clientAddress; }
    }

    /// <summary>
    /// Gets the creation time
    /// </summary>
    public string CreationTime
    {
      // The creation time stays the raw string it was built from. Nothing here parses it or checks
      // its format.
      get { return m_creationTime; }
    }

    /// <summary>
    /// Gets the license ID
    /// </summary>
    public string LicenseId
    {
      get { return m_licenseId; }
    }

    /// <summary>
    /// Gets the user's name
    /// </summary>
    public string UserName
    {
      get { return m_userName; }
    }

    /// <summary>
    /// Gets the machine's name
    /// </summary>
    public string MachineName
    {
      get { return m_machineName; }
    }
    #endregion Public Properties
  }
}
