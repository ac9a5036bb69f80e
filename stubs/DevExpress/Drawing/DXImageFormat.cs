// Stands in for the DevExpress WinForms suite (not served by any package registry): only the members this project calls.
using System.Drawing.Imaging;

namespace DevExpress.Drawing
{
    /// <summary>An image format a report can be exported to; one shared instance per format.</summary>
    public sealed class DXImageFormat
    {
        private DXImageFormat(ImageFormat format)
        {
            Format = format;
        }

        public ImageFormat Format { get; }

        public static DXImageFormat Bmp { get; } = new DXImageFormat(ImageFormat.Bmp);
        public static DXImageFormat Emf { get; } = new DXImageFormat(ImageFormat.Emf);
        public static DXImageFormat Gif { get; } = new DXImageFormat(ImageFormat.Gif);
        public static DXImageFormat Jpeg { get; } = new DXImageFormat(ImageFormat.Jpeg);
        public static DXImageFormat Png { get; } = new DXImageFormat(ImageFormat.Png);
        public static DXImageFormat Tiff { get; } = new DXImageFormat(ImageFormat.Tiff);
        public static DXImageFormat Wmf { get; } = new DXImageFormat(ImageFormat.Wmf);

        public static bool operator ==(DXImageFormat left, DXImageFormat right) => ReferenceEquals(left, right);

        public static bool operator !=(DXImageFormat left, DXImageFormat right) => !ReferenceEquals(left, right);

        public override bool Equals(object obj) => ReferenceEquals(this, obj);

        public override int GetHashCode() => Format.Guid.GetHashCode();

        /// <summary>The shared instance for a System.Drawing format (by its Guid), or null.</summary>
        public static implicit operator DXImageFormat(ImageFormat format)
        {
            foreach (DXImageFormat candidate in new[] { Bmp, Emf, Gif, Jpeg, Png, Tiff, Wmf })
            {
                if (candidate.Format.Guid == format?.Guid)
                {
                    return candidate;
                }
            }
            return null;
        }

        public override string ToString() => Format.ToString();
    }
}
