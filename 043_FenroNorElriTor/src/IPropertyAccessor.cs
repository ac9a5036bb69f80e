namespace FenroNor.ElriTor
{
	/// <summary>
	/// Interface que encapsula las propiedades y los métodos de
	/// acceso a objetos de un tipo particular en el catálogo.
	/// </summary>
	public interface IPropertyAccessor
	{
        /// <summary>
        /// Indexer access to properties by name, with NullConvert affecting how null values are
        /// returned.
        /// </summary>
        bool NullConvert { get; set; }
        object this[string propertyName] { get; }
	}
}
