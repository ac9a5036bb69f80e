/*
 * Carries the answer to an update check in one of three shapes: no new version, a new version
 * without license support, or a new version together with the last version still covered by the
 * license. One constructor builds it from typed values and checks that each status has the
 * versions it needs. The other decodes '#'-separated text and enforces the exact number of parts
 * each status allows. GetAsString writes the same layout back, starting with the status as a
 * number, so its output is meant to be read by the string constructor.
 */
using System;
using System.Text;

namespace FenroNor.Swp
{
	/// <summary>
	/// Risposta del server per il messaggio di check update.
	/// </summary>
	public class CheckUpdateServerResponse : ServerResponse
	{
        #region Private Properties
        
		/// <summary>
		/// Risposta del server.
		/// </summary>
		private readonly CheckUpdateResponseStatus _responseStatus;

        /// <summary>
        /// Ultima versione disponibile con licenza.
        /// </summary>
        private readonly Version _lastVersionWithLicenseSupport;

		/// <summary>
		/// Ultima versione disponibile.
		/// </summary>
		private readonly Version _lastVersion;

        #endregion

		#region Constructors

		/// <summary>
		/// Inizializza una nuova instanza di questa classe,
		/// decodificando la risposta codificata.
		/// </summary>
		/// <param name="responseStatus">Stato della risposta del server.</param>
		/// <param name="lastVersionWithLicenseSupport">Ultima versione disponibile con supporto.</param>
		/// <param name="lastVersion">Ultima versione disponibile.</param>
		public CheckUpdateServerResponse(CheckUpdateResponseStatus responseStatus, Version lastVersionWithLicenseSupport, Version lastVersion)
		{
			// Which versions must be non-null depends on the status. NewVersionLicenseSupport
			// needs both, NewVersionNoLicenseSupport needs only the last version, and NoNewVersion
			// needs none; for NoNewVersion any versions passed are stored as given.
			switch (responseStatus)
			{
				case CheckUpdateResponseStatus.NewVersionLicenseSupport:
					if (lastVersionWithLicenseSupport == null)
					{
                        throw new ArgumentException(FenroNor.PlantToolResources.Resources.PlantToolsResources.Msg_NullOrEmptyParameter, "lastVersionWithLicenseSupport");
					}
					if (lastVersion == null)
					{
                        throw new ArgumentException(FenroNor.PlantToolResources.Resources.PlantToolsResources.Msg_NullOrEmptyParameter, "lastVersion");
					}
					break;
				case CheckUpdateResponseStatus.NewVersionNoLicenseSupport:
					if (lastVersion == null)
					{
                        throw new ArgumentException(FenroNor.PlantToolResources.Resources.PlantToolsResources.Msg_NullOrEmptyParameter, "lastVersion");
					}
					break;
				case CheckUpdateResponseStatus.NoNewVersion:
					break;
				// Any value outside the three named statuses, such as an arbitrary integer cast to
				// the enum, is rejected here before any field is set.
				default:
                    throw new ArgumentException(FenroNor.PlantToolResources.Resources.PlantToolsResources.Msg_InvalidArgument, "responseStatus");
			}

			this._responseStatus = responseStatus;
            _lastVersionWithLicenseSupport = lastVersionWithLicenseSupport;
			this._lastVersion = lastVersion;
		}

		/// <summary>
		/// Inizializza una nuova instanza di questa classe,
		/// decodificando la risposta codificata.
		/// </summary>
		/// <param name="response">Risposta codificata.</param>
		public CheckUpdateServerResponse(string response)
		{
			if (String.IsNullOrEmpty(response))
			{
                throw new ArgumentException(FenroNor.PlantToolResources.Resources.PlantToolsResources.Msg_NullOrEmptyParameter, "response");
			}
			string[] values = response.Split('#');

			if (values.Length == 0)
			{
                throw new ArgumentException(FenroNor.PlantToolResources.Resources.PlantToolsResources.Msg_InvalidArgument, "response");
			}

			string responseCode = values[0];
			if (string.IsNullOrEmpty(responseCode))
			{
                throw new ArgumentException(FenroNor.PlantToolResources.Resources.PlantToolsResources.Msg_InvalidArgument, "response");
			}
            // Only the exact strings "0", "1" and "2" are accepted, so " 0" or "00" fall through
            // to the final else and throw. GetAsString writes the status's numeric value, so the
            // two stay compatible only while the enum's numbers match these codes.
            if (responseCode.Equals("0"))
            {
                this._responseStatus = CheckUpdateResponseStatus.NewVersionLicenseSupport;
            }
            else if (responseCode.Equals("1"))
            {
                this._responseStatus = CheckUpdateResponseStatus.NewVersionNoLicenseSupport;
            }
            else if (responseCode.Equals("2"))
			{
                this._responseStatus = CheckUpdateResponseStatus.NoNewVersion;
			}
			else
			{
                throw new ArgumentException(FenroNor.PlantToolResources.Resources.PlantToolsResources.Msg_InvalidArgument, "response");
			}

			// The part count is checked per status after the code is known, so "2#1.0" fails
			// because NoNewVersion allows no parts after the code, even though the code itself is
			// valid.
			switch (this._responseStatus)
			{
				case CheckUpdateResponseStatus.NewVersionLicenseSupport:
                    if (values.Length != 3)
					{
                        throw new ArgumentException(FenroNor.PlantToolResources.Resources.PlantToolsResources.Msg_InvalidArgument, "response");
					}
					// System.Version needs two to four numeric components. "2" throws
					// ArgumentException, "2.x" throws FormatException, and a component above
					// Int32.MaxValue throws OverflowException. All three are rewrapped as
					// ArgumentException on response, with the original kept as the inner
					// exception.
					try
					{
                        // Part 1 is the version still covered by the license and part 2 the newest
                        // one; GetAsString writes them in this same order.
                        this._lastVersionWithLicenseSupport = new Version(values[1]);
						this._lastVersion = new Version(values[2]);
					}
					catch (ArgumentException ex)
					{
                        throw new ArgumentException(FenroNor.PlantToolResources.Resources.PlantToolsResources.Msg_InvalidArgument, "response", ex);
					}
					catch (FormatException ex)
					{
                        throw new ArgumentException(FenroNor.PlantToolResources.Resources.PlantToolsResources.Msg_InvalidArgument, "response", ex);
					}
					catch (OverflowException ex)
					{
                        throw new ArgumentException(FenroNor.PlantToolResources.Resources.PlantToolsResources.Msg_InvalidArgument, "response", ex);
					}
					break;
				case CheckUpdateResponseStatus.NewVersionNoLicenseSupport:
					if (values.Length != 2)
					{
                        throw new ArgumentException(FenroNor.PlantToolResources.Resources.PlantToolsResources.Msg_InvalidArgument, "response");
					}
					try
					{
						this._lastVersion = new Version(values[1]);
					}
					catch (ArgumentException ex)
					{
                        throw new ArgumentException(FenroNor.PlantToolResources.Resources.PlantToolsResources.Msg_InvalidArgument, "response", ex);
					}
					catch (FormatException ex)
					{
                        throw new ArgumentException(FenroNor.PlantToolResources.Resources.PlantToolsResources.Msg_InvalidArgument, "response", ex);
					}
					catch (OverflowException ex)
					{
                        throw new ArgumentException(FenroNor.PlantToolResources.Resources.PlantToolsResources.Msg_InvalidArgument, "response", ex);
					}
					break;
				case CheckUpdateResponseStatus.NoNewVersion:
                    // NoNewVersion allows no trailing parts, so a response with a stray separator
                    // such as "2#" splits into two parts and is rejected.
                    if (values.Length != 1)
					{
                        throw new ArgumentException(FenroNor.PlantToolResources.Resources.PlantToolsResources.Msg_InvalidArgument, "response");
					}
					break;
			}
		}

		#endregion

		#region Public Properties

		/// <summary>
		/// Ottiene la risposta del server.
		/// </summary>
		public CheckUpdateResponseStatus ResponseStatus
		{
			get { return this._responseStatus; }
		}

        /// <summary>
        /// Ottiene l'ultima versione disponibile con licenza.
        /// </summary>
        public Version LastVersionWithLicenseSupport
        {
            get { return this._lastVersionWithLicenseSupport; }
        }

		/// <summary>
		/// Ottiene l'ultima versione disponibile.
		/// </summary>
		public Version LastVersion
		{
			get { return this._lastVersion; }
		}

		#endregion

        #region Public Methods

        /// <summary>
		/// Ottiene una rappresentazione sotto forma di stringa
		/// di questa istanza.
		/// </summary>
		/// <returns>Stringa rappresentativa di questa istanza.</returns>
		public override string GetAsString()
		{
			StringBuilder response = new StringBuilder();
            // The status is written as its numeric value, not its name, which is what the string
            // constructor compares against.
            response.Append((int)this._responseStatus);
			switch (this._responseStatus)
			{
				case CheckUpdateResponseStatus.NewVersionLicenseSupport:
					response.Append('#');
                    // These ToString calls rely on the versions this status requires being set,
                    // which both constructors ensure for the instances they build.
                    response.Append(this._lastVersionWithLicenseSupport.ToString());
                    response.Append('#');
                    response.Append(this._lastVersion.ToString());
					break;
				case CheckUpdateResponseStatus.NewVersionNoLicenseSupport:
					response.Append('#');
					response.Append(this._lastVersion.ToString());
					break;
				// NoNewVersion writes only the code, giving the single part the string constructor
				// requires for this status.
				case CheckUpdateResponseStatus.NoNewVersion:
					break;
			}

			return response.ToString();
		}

        #endregion
	}
}
