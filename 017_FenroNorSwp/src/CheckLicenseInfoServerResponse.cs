using System;
using System.Text;

namespace FenroNor.Swp
{
    /// <summary>
    /// Risposta del server al messaggio di controllo informazioni di una licenza di rete.
    /// </summary>
    public class CheckLicenseInfoServerResponse : ServerResponse
    {
        #region Private Properties
        
        /// <summary>
        /// Data di scadenza della licenza di rete.
        /// </summary>
        private readonly DateTime _expirationDate;

        /// <summary>
        /// Indicatore di licenza di rete di tipo Abbonamento disabilitata per scadenza.
        /// Una licenza di rete di tipo Abbonamento risulta disabilitata quando scade l'ultimo
        /// abbonamento ancora considerato valido e non viene rinnovato entro il periodo di grazia.
        /// </summary>
        private readonly bool _disabled;

        /// <summary>
        /// 20.7.2.1.1 RentalLicenseComputation - Informazioni sulla data di inizio del prestito.
        /// </summary>
        protected DateTime? m_rentalStartDate;

        /// <summary>
        /// 20.7.2.1.1 RentalLicenseComputation - Informazioni sulla data di fine del prestito.
        /// </summary>
        protected DateTime? m_rentalEndDate;

        /// <summary>
        /// 20.7.2.1.5 - Versione minima di prodotto utilizzabile con la licenza
        /// </summary>
        protected string m_lowestVersion;

        /// <summary>
        /// 20.7.2.1.5 - Versione massima di prodotto utilizzabile con la licenza
        /// </summary>
        protected string m_highestVersion;

        /// <summary>
        /// 20.7.2.1.5 - Descrizione versione minima di prodotto utilizzabile con la licenza
        /// </summary>
        protected string m_lowestVersionDescription;

        /// <summary>
        /// 20.7.2.1.5 - Descrizione versione massima di prodotto utilizzabile con la licenza
        /// </summary>
        protected string m_highestVersionDescription;

     #endregion

        #region Constructors

        /// <summary>
        /// Inizializza una nuova instanza di questa classe
        /// decodificando la risposta passata.
        /// </summary>
        /// <param name="response">Risposta in formato codificato.</param>
        public CheckLicenseInfoServerResponse(string response)
        {
            // Format is "expiry#disabled[#tagged fields]"; at least two fields are required.
            if (String.IsNullOrEmpty(response))
                throw new ArgumentException(FenroNor.PlantToolResources.Resources.PlantToolsResources.Msg_NullOrEmptyParameter, "response");

            string[] values = response.Split('#');
            if (values.Length < 2)
            {
                // The raw response goes into the message to help diagnose malformed server
                // replies.
                string error = string.Format("{0} {1}",FenroNor.PlantToolResources.Resources.PlantToolsResources.Msg_InvalidArgument, response);
                throw new ArgumentException(error, "response");
            }
            // An empty expiry field leaves ExpirationDate at DateTime.MinValue instead of failing.
            if (!string.IsNullOrEmpty(values[0]))
                this._expirationDate = ParseDate(values[0]);
            // Convert.ToBoolean accepts only "True" or "False", in any case; anything else throws
            // FormatException, not ArgumentException.
            this._disabled = Convert.ToBoolean(values[1]);
            // 20.7.2.1.5 - Versione minima di prodotto utilizzabile con la licenza
            // 20.7.2.1.5 - Versione massima di prodotto utilizzabile con la licenza
            // 20.7.2.1.6 - Descrizione versione minima di prodotto utilizzabile con la licenza.
            // 20.7.2.1.6 - Descrizione versione massima di prodotto utilizzabile con la licenza.
            for (int i = 2; i < values.Length; i++)
            {
                // The else-if chain stops at the first matching prefix, unlike the product
                // parsers, so prefix order matters if one code begins another.
                if (values[i].StartsWith(RentalStartDateCode))
                {
                    this.m_rentalStartDate = RentalStartDateFromString(values[i]);
                }
                else if (values[i].StartsWith(RentalEndDateCode))
                {
                    this.m_rentalEndDate = RentalEndDateFromString(values[i]);
                }
                else if (values[i].StartsWith(LowestVersionCode))
                {
                    this.m_lowestVersion = LowestVersionFromString(values[i]);
                }
                else if (values[i].StartsWith(HighestVersionCode))
                {
                    this.m_highestVersion = HighestVersionFromString(values[i]);
                }
                else if (values[i].StartsWith(LowestVersionDescriptionCode))
                {
                    this.m_lowestVersionDescription = LowestVersionDescriptionFromString(values[i]);
                }
                else if (values[i].StartsWith(HighestVersionDescriptionCode))
                {
                    this.m_highestVersionDescription = HighestVersionDescriptionFromString(values[i]);
                }
            }
        }

        /// <summary>
        /// Inizializza una nuova instanza di questa classe.
        /// </summary>
        /// <param name="expirationDate">Data di scadenza della licenza di rete.</param>
        /// <param name="disabled">Indicatore di licenza di rete di tipo Abbonamento disabilitata per scadenza.
        /// Una licenza di rete di tipo Abbonamento risulta disabilitata quando scade l'ultimo
        /// abbonamento ancora considerato valido e non viene rinnovato entro il periodo di grazia.</param>
        /// 20.7.2.1.1 - Data di inizio prestito
        /// 20.7.2.1.1 - Data di fine prestito
        /// 20.7.2.1.5 - Versione minima di prodotto utilizzabile con la licenza
        /// 20.7.2.1.5 - Versione massima di prodotto utilizzabile con la licenza
        /// 20.7.2.1.6 - Descrizione versione minima di prodotto utilizzabile con la licenza.
        /// 20.7.2.1.6 - Descrizione versione massima di prodotto utilizzabile con la licenza.
        public CheckLicenseInfoServerResponse(DateTime expirationDate, bool disabled, DateTime? rentalStartDate, DateTime? rentalEndDate, 
            string lowestVersion, string highestVersion, string lowestVersionDescription, string highestVersionDescription)
        {
            this._expirationDate = expirationDate;
            this._disabled = disabled;
            this.m_rentalStartDate = rentalStartDate;
            this.m_rentalEndDate = rentalEndDate;
            this.m_lowestVersion = lowestVersion;
            this.m_highestVersion = highestVersion;
            this.m_lowestVersionDescription = lowestVersionDescription;
            this.m_highestVersionDescription = highestVersionDescription;
        }

        #endregion 

        #region Public Properties

        /// <summary>
        /// Ottiene la data di scadenza della licenza di rete.
        /// </summary>
        public DateTime ExpirationDate
        {
            get { return this._expirationDate; }
        }

        /// <summary>
        /// Indicatore di licenza di rete di tipo Abbonamento disabilitata per scadenza.
        /// Una licenza di rete di tipo Abbonamento risulta disabilitata quando scade l'ultimo
        /// abbonamento ancora considerato valido e non viene rinnovato entro il periodo di grazia.
        /// </summary>
        public bool Disabled
        {
            get { return this._disabled; }
        }

        /// <summary>
        /// 20.7.2.1.1 Prestito - Ottiene la data di inizio prestito.
        /// </summary>
        public DateTime? RentalStartDate
        {
            get { return this.m_rentalStartDate; }
        }

        /// <summary>
        /// 20.7.2.1.1 Prestito - Ottiene la data di fine prestito.
        /// </summary>
        public DateTime? RentalEndDate
        {
            get { return this.m_rentalEndDate; }
        }

        /// <summary>
        /// 20.7.2.1.5 - Versione minima di prodotto utilizzabile con la licenza
        /// </summary>
        public string LowestVersion
        { 
            get { return this.m_lowestVersion; }
        }

        /// <summary>
        /// 20.7.2.1.5 - Versione massima di prodotto utilizzabile con la licenza
        /// </summary>
        public string HighestVersion
        {
            get { return this.m_highestVersion; }
        }

        /// <summary>
        /// 20.7.2.1.6 - Descrizione versione minima di prodotto utilizzabile con la licenza
        /// </summary>
        public string LowestVersionDescription
        {
            get { return this.m_lowestVersionDescription; }
        }

        /// <summary>
        /// 20.7.2.1.6 - Descrizione versione massima di prodotto utilizzabile con la licenza
        /// </summary>
        public string HighestVersionDescription
        {
            get { return this.m_highestVersionDescription; }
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
            // The expiry is always written, even when it is DateTime.MinValue because the parsed
            // field was empty, so an empty input does not read back as empty.
            response.Append(DateToString(this._expirationDate));
            response.Append('#');
            // bool is appended as "True" or "False", which Convert.ToBoolean reads back.
            response.Append(this._disabled);
            if (this.m_rentalStartDate.HasValue)
            {
                response.Append('#');
                response.Append(RentalStartDateToString(this.m_rentalStartDate.Value));
            }
            if (this.m_rentalEndDate.HasValue)
            {
                response.Append('#');
                response.Append(RentalEndDateToString(this.m_rentalEndDate.Value));
            }
            // 20.7.2.1.5 - Versione minima di prodotto utilizzabile con la licenza
            // 20.7.2.1.5 - Versione massima di prodotto utilizzabile con la licenza
            // 20.7.2.1.6 - Descrizione versione minima di prodotto utilizzabile con la licenza.
            // 20.7.2.1.6 - Descrizione versione massima di prodotto utilizzabile con la licenza.
            if (!string.IsNullOrEmpty(this.m_lowestVersion))
            {
                response.Append('#');
                response.Append(LowestVersionToString(this.m_lowestVersion));
            }
            if (!string.IsNullOrEmpty(this.m_highestVersion))
            {
                response.Append('#');
                response.Append(HighestVersionToString(this.m_highestVersion));
            }
            if (!string.IsNullOrEmpty(this.m_lowestVersionDescription))
            {
                response.Append('#');
                response.Append(LowestVersionDescriptionToString(this.m_lowestVersionDescription));
            }
            if (!string.IsNullOrEmpty(this.m_highestVersionDescription))
            {
                response.Append('#');
                response.Append(HighestVersionDescriptionToString(this.m_highestVersionDescription));
            }
            return response.ToString();
        }
        #endregion
    }
}
