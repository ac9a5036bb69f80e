using System;
using System.Text;

namespace FenroNor.Swp
{
    /// <summary>
    /// 20.4.2.1.1 Risposta del server al messaggio di check date di prestito rimanenti.
    /// </summary>
    public class RentalDatesServerResponse : ServerResponse
    {
        #region Protected Properties
        /// <summary>
        /// Data di inizio prestito.
        /// </summary>
        protected DateTime? m_rentalStartDate;

        /// <summary>
        /// Data di fine prestito.
        /// </summary>
        protected DateTime? m_rentalEndDate;
        #endregion

        #region Constructors

        /// <summary>
        /// Inizializza una nuova istanza di questa classe decodificando la risposta passata come parametro.
        /// </summary>
        /// <param name="response">Stringa di risposta del server.</param>
        public RentalDatesServerResponse(string response)
        {
            if (string.IsNullOrEmpty(response))
                throw new ArgumentException(FenroNor.PlantToolResources.Resources.PlantToolsResources.Msg_NullOrEmptyParameter, "response");
            // Fields that match neither prefix are ignored, so an unrelated string gives both
            // dates null rather than an error.
            string[] values = response.Split('#');
            // I valori dovrebbero essere solo due, ma nel dubbio verifichiamo il contenuto di ogni valore per non obbligare a un determinato ordine.
            for (int i = 0; i < values.Length; i++)
            {
                if (values[i].StartsWith(RentalStartDateCode))
                    this.m_rentalStartDate = RentalStartDateFromString(values[i]);
                if (values[i].StartsWith(RentalEndDateCode))
                    this.m_rentalEndDate = RentalEndDateFromString(values[i]);
            }
        }

        /// <summary>
        /// Inizializza una nuova istanza di questa classe.
        /// </summary>
        /// <param name="rentalStartDate">Data inizio prestito.</param>
        /// <param name="rentalEndDate">Data fine prestito.</param>
        public RentalDatesServerResponse(DateTime rentalStartDate, DateTime rentalEndDate) 
        {
            // The typed constructor always sets both dates; only the string constructor can leave
            // one null.
            this.m_rentalStartDate = rentalStartDate;
            this.m_rentalEndDate = rentalEndDate;
        }

        #endregion

        #region Public Properties
        /// <summary>
        /// Ottiene la data di inizio prestito.
        /// </summary>
        public DateTime? RentalStartDate
        {
            get { return this.m_rentalStartDate; }
        }

        /// <summary>
        /// Ottiene la data di fine prestito.
        /// </summary>
        public DateTime? RentalEndDate
        {
            get { return this.m_rentalEndDate; }
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Ottiene una rappresentazione sotto forma di stringa di questa istanza.
        /// </summary>
        /// <returns>Stringa rappresentativa di questa istanza.</returns>
        public override string GetAsString()
        {
            // Both dates are required to produce a string; if either is missing the result is null
            // rather than a partial string.
            if (m_rentalStartDate.HasValue && m_rentalEndDate.HasValue)
            {
                StringBuilder response = new StringBuilder();
                response.Append(RentalStartDateToString(m_rentalStartDate.Value));
                response.Append('#');
                response.Append(RentalEndDateToString(m_rentalEndDate.Value));
                return response.ToString();
            }
            return null;
        }
        #endregion
    }
}
