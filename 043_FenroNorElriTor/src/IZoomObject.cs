namespace FenroNor.ElriTor
{
  /// <summary>
  /// Defines the interface of the object that will receive the Zoom to and Restore View requests.
  /// </summary>
  /// <remarks>
  /// The views are implemented in a way similar to kind of Internet page history buttons 
  /// (don't confuse with AutoCAD views).</remarks>
  public interface IZoomObject
  {
		/// <summary>
		/// Zoom to all the selected entities of the specified row id and save the current View for 
		/// a later restoration.
		/// </summary>
		/// <param name="rowId">The row id whose associated entities must be selected.
		/// </param>
		void Zoom(int rowId);

		/// <summary>
		/// Restore a previous saved View for a row id.
		/// </summary>
		/// <param name="rowId">The row id in the View historial.</param>
		void RestoreView(int rowId);
	}
}
