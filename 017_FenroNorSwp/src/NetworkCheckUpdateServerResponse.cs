/*
 * Carries the answer to an update check that either reports two versions, one for the product and
 * one for the service, or reports that there is nothing new. The typed constructor admits only
 * NewVersionLicenseSupport, with both versions required, and NoNewVersion. The string constructor
 * reads a '#'-separated layout whose first part is turned into the status enum through its type
 * converter. GetAsString writes the status number and, for NewVersionLicenseSupport, the two
 * versions. When the service version is null its part is left empty, which keeps the three-part
 * shape the string constructor demands.
 */
using System;
using System.Text;
using System.ComponentModel;

namespace FenroNor.Swp
{
    public class NetworkCheckUpdateServerResponse : ServerResponse
    {
        #region Private Properties

        /// <summary>
        /// Risposta del server.
        /// </summary>
        private readonly CheckUpdateResponseStatus _responseStatus;

        /// <summary>
        /// Ultima versione disponibile.
        /// </summary>
        private Version _plmLastVersion;

        /// <summary>
        /// Ultima versione disponibile del servizio.
        /// </summary>
        private Version _serviceLastVersion;

        #endregion

        #region Constructors

        /// <summary>
        /// Inizializza una nuova instanza di questa classe,
        /// decodificando la risposta codificata.
        /// </summary>
        /// <param name="responseStatus">Stato della risposta del server.</param>
        /// <param name="plmLastVersion">Ultima versione disponibile.</param>
        /// <param name="serviceLastVersion">Ultima versione disponibile del servizio.</param>
        public NetworkCheckUpdateServerResponse(CheckUpdateResponseStatus responseStatus, Version plmLastVersion, Version serviceLastVersion)
        {
            // Every status other than these two, including NewVersionNoLicenseSupport, is
            // rejected. For NoNewVersion the versions are stored as passed, whether null or not.
            switch (responseStatus)
            {
                case CheckUpdateResponseStatus.NewVersionLicenseSupport:
                    if (plmLastVersion == null)
                        throw new ArgumentException(FenroNor.PlantToolResources.Resources.PlantToolsResources.Msg_NullOrEmptyParameter, "plmLastVersion");
                    if (serviceLastVersion == null)
                        throw new ArgumentException(FenroNor.PlantToolResources.Resources.PlantToolsResources.Msg_NullOrEmptyParameter, "serviceLastVersion");
                    break;
                case CheckUpdateResponseStatus.NoNewVersion:
                    break;
                default:
                    throw new ArgumentException(FenroNor.PlantToolResources.Resources.PlantToolsResources.Msg_InvalidArgument, "responseStatus");
            }

            this._responseStatus = responseStatus;
            this._plmLastVersion = plmLastVersion;
            this._serviceLastVersion = serviceLastVersion;
        }

        /// <summary>
        /// Inizializza una nuova instanza di questa classe,
        /// decodificando la risposta codificata.
        /// </summary>
        /// <param name="response">Risposta codificata.</param>
        public NetworkCheckUpdateServerResponse(string response)
        {
            if (String.IsNullOrEmpty(response))
                throw new ArgumentException(FenroNor.PlantToolResources.Resources.PlantToolsResources.Msg_NullOrEmptyParameter, "response");

            string[] values = response.Split(new char[] { '#' });

            if (values.Length == 0)
                throw new ArgumentException(FenroNor.PlantToolResources.Resources.PlantToolsResources.Msg_InvalidArgument, "response");

            // Conversione.
            TypeConverter enumConverter = TypeDescriptor.GetConverter(CheckUpdateResponseStatus.NewVersionLicenseSupport);
            // The enum converter accepts a member name or a numeric string. A number with no
            // matching member converts without error, so IsValid then checks that the result is a
            // defined member. Text that is neither a name nor a number makes ConvertFrom throw,
            // and that exception is not rewrapped as ArgumentException.
            this._responseStatus = (CheckUpdateResponseStatus)enumConverter.ConvertFrom(values[0]);
            if (!enumConverter.IsValid(this._responseStatus))
                throw new ArgumentException(FenroNor.PlantToolResources.Resources.PlantToolsResources.Msg_InvalidArgument, "response");

            switch (this._responseStatus)
            {
                case CheckUpdateResponseStatus.NewVersionLicenseSupport:
                    if (values.Length != 3)
                        throw new ArgumentException(FenroNor.PlantToolResources.Resources.PlantToolsResources.Msg_InvalidArgument, "response");
                    try
                    {
                        // The product version must parse. Version needs two to four numeric
                        // components, and any ArgumentException, FormatException or
                        // OverflowException it throws is rewrapped with response as the parameter
                        // name.
                        this._plmLastVersion = new Version(values[1]);
                        if (!string.IsNullOrEmpty(values[2]))
                            this._serviceLastVersion = new Version(values[2]);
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
                    // NoNewVersion allows only the status part, so anything after a '#' fails.
                    if (values.Length != 1)
                        throw new ArgumentException(FenroNor.PlantToolResources.Resources.PlantToolsResources.Msg_InvalidArgument, "response");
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
        /// Ottiene l'ultima versione disponibile.
        /// </summary>
        public Version PlmLastVersion
        {
            get { return this._plmLastVersion; }
            // Unlike the typed constructor, this setter stores any value, null included, without
            // checking it against the status.
            set { this._plmLastVersion = value; }
        }

        /// <summary>
        /// Ottiene l'ultima versione disponibile del servizio.
        /// </summary>
        public Version ServiceLastVersion
        {
            get { return this._serviceLastVersion; }
            set { this._serviceLastVersion = value; }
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
            // The status is written as its numeric value, which the converter in the string
            // constructor reads back.
            response.Append((int)this._responseStatus);
            switch (this._responseStatus)
            {
                case CheckUpdateResponseStatus.NewVersionLicenseSupport:
                    response.Append('#');
                    response.Append(this._plmLastVersion);
                    response.Append('#');
                    if (this._serviceLastVersion != null)
                        response.Append(this._serviceLastVersion.ToString());
                    break;
                // NoNewVersion, and any status without a case here, writes only the numeric
                // status.
                case CheckUpdateResponseStatus.NoNewVersion:
                    break;
            }

            return response.ToString();
        }

        #endregion
    }
}
