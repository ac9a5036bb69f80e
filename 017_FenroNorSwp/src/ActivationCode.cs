using System;
using FenroNor.PlantToolResources.Resources;


namespace FenroNor.Swp
{
  /// <summary>
  /// Class which handles license acquisition request activation codes
  /// </summary>
  public class ActivationCode
  {
    #region Private Constants
    /// <summary>
    ///  Separator which delimits store code, customer code and issued on from activation id
    /// </summary>
    private const Char Separator = ';';
    #endregion Private Constants

    #region Private Members
    /// <summary>
    /// Id which will be included into protection code
    /// </summary>
    private int m_activationID;
    #endregion Private Members

    #region Public constructors
    /// <summary>
    /// Constructor takes an activation code string as parameter.
    /// </summary>
    /// <param name="activationCode">Activation code as a string.</param>
    public ActivationCode(string activationCode)
    {
      // Null and empty input are rejected with their own message, before the number check runs.
      if (string.IsNullOrEmpty(activationCode))
      {
        throw new ArgumentException(PlantToolsResources.Msg_NullOrEmptyParameter, nameof(activationCode));
      }

      // Only text that int.TryParse accepts as a decimal Int32 passes. A value outside the Int32
      // range fails here and throws rather than wrapping.
      if (!int.TryParse(activationCode, out m_activationID))
      {
        throw new ArgumentException(PlantToolsResources.Msg_InvalidArgument, nameof(activationCode));
      }
    }

    /// <summary>
    /// Constructor takes an activation id as parameter.
    /// </summary>
    /// <param name="id">Activation Id.</param>
    public ActivationCode(int id)
    {
      m_activationID = id;
    }
    #endregion Public constructors

    #region Public methods
    /// <summary>
    /// Get activation code as string
    /// </summary>
    /// <returns>Activation code as a string.</returns>
    public string GetAsString()
    {
      // This gives the parsed number, not the original text. For example, "007" comes back as "7".
      return (m_activationID.ToString());
    }
    #endregion Public methods

    #region Public Properties
    /// <summary>
    /// Gets the Activation ID
    /// </summary>
    public int ActivationID
    {
      get { return m_activationID; }
    }
    #endregion Public Properties
  }
}
