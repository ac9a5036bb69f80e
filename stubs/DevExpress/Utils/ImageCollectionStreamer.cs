// Stands in for the DevExpress WinForms suite (not served by any package registry): only the members this project calls.
namespace DevExpress.Utils
{
    /// <summary>The serialized images of an image collection, as a designer stores them in a form's resources.</summary>
    public class ImageCollectionStreamer
    {
    }
}
