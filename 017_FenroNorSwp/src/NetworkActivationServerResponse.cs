/*
 * Holds the server's reply to an activation request: the activation code and the list of products
 * the client may use. Each product has a name, a count and optional rental, version and
 * subscription fields. The string constructor reads a layout in which '#' separates the activation
 * code and the product entries, and ',' separates the fields inside one entry. GetAsString
 * produces the same layout from the stored values. Optional fields are recognised by their prefix
 * codes and converted by the matching prefix helpers, so field order inside an entry does not
 * matter when reading.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Text;

namespace FenroNor.Swp
{
	/// <summary>
    /// Rappresenta la risposta del server ad una richiesta di attivazione.
	/// </summary>
	public class NetworkActivationServerResponse : ServerResponse
	{
        #region Protected Properties

        /// <summary>
        /// Codice di attivazione spedito e verificato.
        /// </summary>
		protected ActivationCode m_activationCode;

        /// <summary>
        /// Licenze di prodotto utilizzabili.
        /// </summary>
        protected readonly List<ProductData> m_licensedProducts;

        #endregion

        #region Constructors

        /// <summary>
        /// Inizializza una nuova instanza di questa classe
        /// decodificando la risposta passata.
        /// </summary>
        /// <param name="response">Risposta in formato codificato.</param>
        public NetworkActivationServerResponse(string response)
        {
            // Example: "CODE#P1,5#P2,2,<rental start field>" gives an activation code built from
            // "CODE" and two products: P1 with count 5, and P2 with count 2 and a rental start
            // date. "CODE" alone gives an empty product list.
            string[] values = response.Split('#');
            if (values.Length == 0)
            {
                throw new ArgumentException(FenroNor.PlantToolResources.Resources.PlantToolsResources.Msg_InvalidArgument, "response");
            }
            // The first part is passed to ActivationCode unchanged; any checks on its content
            // belong to that type.
            this.m_activationCode = new ActivationCode(values[0]);
            this.m_licensedProducts = new List<ProductData>();
            for (int i = 1; i < values.Length; i++)
            {
                string[] productInfo = values[i].Split(',');
                // Each entry needs at least a name and a count. An empty entry produced by a
                // trailing '#' ("CODE#") or an entry holding only a name throws.
                if (productInfo.Length < 2)
                {
                    throw new ArgumentException(FenroNor.PlantToolResources.Resources.PlantToolsResources.Msg_InvalidArgument, "response");
                }
                int count;
                // TryParse rejects non-numeric text and values outside the Int32 range, and both
                // become ArgumentException; zero and negative counts are accepted.
                if (!Int32.TryParse(productInfo[1], out count))
                {
                    throw new ArgumentException(FenroNor.PlantToolResources.Resources.PlantToolsResources.Msg_InvalidArgument, "response");
                }
                // Optional values start as null and stay null when their field is absent, and
                // GetAsString relies on that to decide which fields to leave out.
                DateTime? rentalStartDate = null;
                DateTime? rentalEndDate = null;
                DateTime? subscriptionEndDate = null;
                string lowestVersion = null;
                string highestVersion = null;
                string lowestVersionDescription = null;
                string highestVersionDescription = null;
                if (productInfo.Length > 2)
                {
                    // Each field is tested against every prefix with separate ifs rather than
                    // else-if. A field that matches no prefix is ignored, a field matching two
                    // prefixes would set both values, and when the same prefix appears twice the
                    // later field wins.
                    for (int j = 2; j < productInfo.Length; j++)
                    {
                        if (productInfo[j].StartsWith(RentalStartDateCode))
                        {
                            rentalStartDate = RentalStartDateFromString(productInfo[j]);
                        }
                        if (productInfo[j].StartsWith(RentalEndDateCode))
                        {
                            rentalEndDate = RentalEndDateFromString(productInfo[j]);
                        }
                        if (productInfo[j].StartsWith(LowestVersionCode))
                        {
                            lowestVersion = LowestVersionFromString(productInfo[j]);
                        }
                        if (productInfo[j].StartsWith(HighestVersionCode))
                        {
                            highestVersion = HighestVersionFromString(productInfo[j]);
                        }
                        if (productInfo[j].StartsWith(LowestVersionDescriptionCode))
                        {
                            lowestVersionDescription = LowestVersionDescriptionFromString(productInfo[j]);
                        }
                        if (productInfo[j].StartsWith(HighestVersionDescriptionCode))
                        {
                            highestVersionDescription = HighestVersionDescriptionFromString(productInfo[j]);
                        }
                        if (productInfo[j].StartsWith(SubscriptionEndDateCode))
                        {
                            subscriptionEndDate = SubscriptionEndDateFromString(productInfo[j]);
                        }
                    }
                }
                // productInfo[0] becomes the product name exactly as written, even when it is
                // empty.
                ProductData product = new ProductData(productInfo[0], count, rentalStartDate, rentalEndDate, lowestVersion, highestVersion, lowestVersionDescription, highestVersionDescription, subscriptionEndDate);
                this.m_licensedProducts.Add(product);
            }
        }

        /// <summary>
        /// Inizializza una nuova instanza di questa classe.
        /// </summary>
        /// <param name="activationCode">Codice di attivazione spedito e verificato.</param>
        /// <param name="licensedProducts">Licenze di prodotto utilizzabili.</param>
        public NetworkActivationServerResponse(ActivationCode activationCode, List<ProductData> licensedProducts)
        {
            // The given list itself is stored, not a copy, so later changes the caller makes to it
            // show through LicensedProducts and GetAsString.
            this.m_activationCode = activationCode;
            this.m_licensedProducts = licensedProducts;
        }

        #endregion

        #region Public Properties

        /// <summary>
		/// Ottiene il codice di attivazione spedito e verificato.
		/// </summary>
		public ActivationCode ActivationCode
		{
			get { return this.m_activationCode; }
		}

		/// <summary>
		/// Ottiene le licenze di prodotto utilizzabili.
		/// </summary>
		public ReadOnlyCollection<ProductData> LicensedProducts
		{
			// AsReadOnly wraps the same list on each call. Callers cannot add or remove items
			// through the wrapper, but they always see the list's current contents.
			get { return this.m_licensedProducts.AsReadOnly(); }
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
            // The activation code's own string form comes first with no leading separator, and
            // each product then starts with '#'.
            response.Append(this.m_activationCode.GetAsString());
            foreach (ProductData product in this.m_licensedProducts)
            {
                response.Append('#');
                response.Append(product.ProductName);
                response.Append(',');
                // The count is written with int.ToString, matching the Int32.TryParse used when
                // reading.
                response.Append(product.Count.ToString());

                // Optional fields are written only when set: a null date or a null or empty string
                // is skipped. An empty version therefore reads back as null rather than as an
                // empty string.
                if (product.RentalStartDate.HasValue)
                {
                    response.Append(',');
                    response.Append(RentalStartDateToString(product.RentalStartDate.Value));
                }
                if (product.RentalEndDate.HasValue)
                {
                    response.Append(',');
                    response.Append(RentalEndDateToString(product.RentalEndDate.Value));
                }

                if (!string.IsNullOrEmpty(product.LowestVersion))
                {
                    response.Append(',');
                    response.Append(LowestVersionToString(product.LowestVersion));
                }
                if (!string.IsNullOrEmpty(product.HighestVersion))
                {
                    response.Append(',');
                    response.Append(HighestVersionToString(product.HighestVersion));
                }
                if (!string.IsNullOrEmpty(product.LowestVersionDescription))
                {
                    response.Append(',');
                    response.Append(LowestVersionDescriptionToString(product.LowestVersionDescription));
                }
                if (!string.IsNullOrEmpty(product.HighestVersionDescription))
                {
                    response.Append(',');
                    response.Append(HighestVersionDescriptionToString(product.HighestVersionDescription));
                }
                // The subscription end date is written last, but because reading matches fields by
                // prefix, its position does not affect round-tripping.
                if (product.SubscriptionEndDate.HasValue)
                {
                    response.Append(',');
                    response.Append(SubscriptionEndDateToString(product.SubscriptionEndDate.Value));
                }
            }

            return response.ToString();
        }
        #endregion
	}
}
