using System;

namespace FenroNor.Swp
{
	/// <summary>
	/// Risposta del server per il messaggio di download aggiornamento.
	/// </summary>
	public class DownloadServerResponse : ServerResponse
	{
        #region Private Properties
        
		/// <summary>
		/// Nome del file dell'aggiornamento.
		/// </summary>
		private readonly string _fileName;

        #endregion

        #region Constructors

		/// <summary>
		/// Inizializza una nuova instanza di questa classe.
		/// </summary>
		/// <param name="fileName">Nome del file dell'aggiornamento.</param>
		public DownloadServerResponse(string fileName)
		{
			// The file name is stored as given, with no null or empty check.
			this._fileName = fileName;
		}

        #endregion

        #region Public Properties

        /// <summary>
		/// Ottiene il nome del file dell'aggiornamento.
		/// </summary>
		public string FileName
		{
			get { return this._fileName; }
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
			// This response only travels from objects to callers; it has no string form and cannot
			// be serialized.
			throw new System.NotSupportedException();
		}

        #endregion
	}
}
