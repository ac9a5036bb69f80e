using System.Collections.Generic;

namespace FenroNor.Swp
{
    // 1.0.0.4 Gestione comunicazioni di swap.
	/// <summary>
    /// Rappresenta la risposta del server ad una richiesta di attivazione in seguito a swap.
    /// Deve avere stessa struttura di NetworkActServerResponse, quindi estendiamo la relativa classe
	/// </summary>
    public class SwappedNetworkActivationServerResponse : NetworkActivationServerResponse
    {
        #region Constructors

        /// <summary>
        /// Inizializza una nuova instanza di questa classe
        /// decodificando la risposta passata.
        /// </summary>
        /// <param name="response">Risposta in formato codificato.</param>
        public SwappedNetworkActivationServerResponse(string response)
            :
            base(response)
        {
        }

        /// <summary>
        /// Inizializza una nuova instanza di questa classe.
        /// </summary>
        /// <param name="activationCode">Codice di attivazione spedito e verificato.</param>
        /// <param name="licensedProducts">Licenze di prodotto utilizzabili.</param>
        public SwappedNetworkActivationServerResponse(ActivationCode activationCode, List<ProductData> licensedProducts)
            :
            base(activationCode, licensedProducts)
        {
        }

        #endregion
    }
}
