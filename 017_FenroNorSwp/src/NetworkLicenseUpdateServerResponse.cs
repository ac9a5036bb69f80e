/*
 * Holds the server's reply to a network license update: the product licenses the client should
 * hold and the serial IDs of borrowed licenses to reset. In the text form each '#'-separated
 * segment is one of two kinds. A reset entry is the reset prefix followed by a serial ID; a
 * product entry is a name, a count and optional prefixed fields, separated by ','. The string
 * constructor accepts segments in any order and sorts them into the two lists. GetAsString writes
 * all products first and then all reset entries.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Text;

namespace FenroNor.Swp
{
	/// <summary>
    /// Rappresenta la risposta del server ad una richiesta di aggiornamento 
    /// delle licenze di rete.
	/// </summary>
    public class NetworkLicenseUpdateServerResponse : ServerResponse
	{
		#region Private Properties

		/// <summary>
		/// Product licenses in the order they were read or given; the typed constructor stores the
		/// caller's list itself rather than a copy.
		/// </summary>
		private readonly List<ProductData> _licensedProducts;
        /// <summary>
        /// Serial IDs of borrowed licenses to reset, stored without the reset prefix, which is
        /// added back only when writing.
        /// </summary>
        private readonly List<string> _borrowedLicensesToReset;

		#endregion

		#region Constructors

		/// <summary>
		/// Inizializza una nuova instanza di questa classe
		/// decodificando la risposta passata.
		/// </summary>
		/// <param name="response">Risposta in formato codificato.</param>
		public NetworkLicenseUpdateServerResponse(string response)
		{
			// There is no leading fixed part as in the activation response: the loop starts at
			// index 0 and classifies every segment by how it begins.
			string[] values = response.Split('#');
			if (values.Length == 0)
			{
                throw new ArgumentException(FenroNor.PlantToolResources.Resources.PlantToolsResources.Msg_InvalidArgument, "response");
			}
			this._licensedProducts = new List<ProductData>();
            this._borrowedLicensesToReset = new List<string>();
			for (int i = 0; i < values.Length; i++)
			{
				// The reset prefix is tested first, so a product whose name began with that prefix
				// would be read as a reset entry.
				if (values[i].StartsWith(ResetBorrowedLicenseCode))
				{
					// Remove strips the prefix, so the prefix followed by "S123" gives "S123". A
					// segment that is only the prefix yields an empty ID, which is dropped rather
					// than stored.
					string serialID = values[i].Remove(0, ResetBorrowedLicenseCode.Length);
					if (!string.IsNullOrEmpty(serialID))
					{
						this._borrowedLicensesToReset.Add(serialID);
					}
				}
				else
				{
                    string[] productInfo = values[i].Split(',');
					// Any other segment must contain at least a name and a count, so an empty
					// segment from a doubled or trailing '#' throws.
					if (productInfo.Length < 2)
					{
                        throw new ArgumentException(FenroNor.PlantToolResources.Resources.PlantToolsResources.Msg_InvalidArgument, "response");
					}
					int count;
					// The count must be a valid Int32; zero and negative values are accepted.
					if (!Int32.TryParse(productInfo[1], out count))
					{
                        throw new ArgumentException(FenroNor.PlantToolResources.Resources.PlantToolsResources.Msg_InvalidArgument, "response");
					}
                    DateTime? rentalStartDate = null;
                    DateTime? rentalEndDate = null;
                    DateTime? subscriptionEndDate = null;
                    string lowestVersion = null;
                    string highestVersion = null;
                    string lowestVersionDescription = null;
                    string highestVersionDescription = null;
                    if (productInfo.Length > 2)
                    {
                        // Each field is tested against every prefix with separate ifs. Unknown
                        // fields are ignored, and when the same prefix appears twice the later
                        // value is kept.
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
					ProductData product = new ProductData(productInfo[0], count, rentalStartDate, rentalEndDate, lowestVersion, highestVersion, lowestVersionDescription, highestVersionDescription, subscriptionEndDate);
					this._licensedProducts.Add(product);
                }
			}
		}

		/// <summary>
		/// Inizializza una nuova instanza di questa classe.
		/// </summary>
		/// <param name="licensedProducts">Licenze di prodotto da inviare al client.</param>
        /// <param name="borrowedLicensesToReset">Licenze di tipo prestito da ripristinare al valore iniziale.</param>
        public NetworkLicenseUpdateServerResponse(List<ProductData> licensedProducts, List<string> borrowedLicensesToReset)
		{
			// Both lists are stored by reference. GetAsString tolerates a null reset list, but the
			// product list must be non-null because LicensedProducts and GetAsString use it
			// without a check.
			this._licensedProducts = licensedProducts;
            this._borrowedLicensesToReset = borrowedLicensesToReset;
		}

		#endregion

		#region Public Properties

		/// <summary>
		/// Ottiene le licenze di prodotto presenti nel server.
		/// </summary>
		public ReadOnlyCollection<ProductData> LicensedProducts
		{
			get { return this._licensedProducts.AsReadOnly(); }
		}

        /// <summary>
        /// Ottiene le licenze di tipo prestito da ripristinare.
        /// </summary>
        public List<string> BorrowedLicensesToReset
        {
            // Returns the stored list itself, so unlike LicensedProducts, callers can change it
            // and the changes appear in GetAsString.
            get { return this._borrowedLicensesToReset; }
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
			foreach (ProductData product in this._licensedProducts)
			{
				// A '#' is written before every item except the first, based on the builder's
				// current length, so the output has no leading or trailing separator.
				if (response.Length > 0)
				{
					response.Append('#');
				}

				response.Append(product.ProductName);
				response.Append(',');
				response.Append(product.Count.ToString());

                // Optional fields are written only when set, using the same prefix helpers the
                // constructor matches on, so their order here does not matter for reading back.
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
                if (product.SubscriptionEndDate.HasValue)
				{
					response.Append(',');
					response.Append(SubscriptionEndDateToString(product.SubscriptionEndDate.Value));
				}
			}
			// Reset entries follow all the products. With product P1 of count 3 and reset ID S9,
			// the output is "P1,3#" followed by the reset prefix and S9. A null or empty reset
			// list adds nothing.
			if ((this._borrowedLicensesToReset != null) && (this._borrowedLicensesToReset.Count > 0))
			{
				foreach (string serialID in this._borrowedLicensesToReset)
				{
					// When there are no products, this length check keeps the first reset entry
					// from starting with '#'.
					if (response.Length > 0)
					{
						response.Append('#');
					}
					response.Append(ResetBorrowedLicenseCode);
					response.Append(serialID);
				}
			}

			return response.ToString();
		}

		#endregion
	}
}
