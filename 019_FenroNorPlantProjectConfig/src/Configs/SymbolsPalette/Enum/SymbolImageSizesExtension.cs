/*
 * Converts SymbolImageSizes values to pixel dimensions and to and from slider positions. Width,
 * Height and Value all use one private conversion, so a symbol image is always square. The shared
 * static IsThumbnail flag switches that conversion between ten pixels per enum step and a fixed
 * thumbnail table. GetMaxSize uses the same conversion, so its result also follows the flag.
 */
using System;
using System.Drawing;

namespace FenroNor.PlantProjectConfig.Configs.SymbolsPalette.Enum
{
    public static class SymbolImageSizesExtension
    {
        /// <summary>
        /// Static, so setting it changes the pixel sizes that every later caller in the process
        /// gets.
        /// </summary>
        public static bool IsThumbnail { get; set; }

        private static int GetSymbolImageSizeInPixel(SymbolImageSizes symbolImageSize)
        {
            // The default rule is the enum's numeric value times ten, so a member with value 4
            // gives 40 pixels. Thumbnail mode also returns this for any value that is not one of
            // the six listed members.
            int imageSizepPixel = (int)symbolImageSize * 10;
            if (IsThumbnail)
            {
                // Thumbnail mode ignores the numeric value; for example, Size3 gives 40 pixels and
                // Size6 gives 256.
                switch (symbolImageSize)
                {
                    case SymbolImageSizes.Size1:
                        return 16;
                    case SymbolImageSizes.Size2:
                        return 32;
                    case SymbolImageSizes.Size3:
                        return 40;
                    case SymbolImageSizes.Size4:
                        return 64;
                    case SymbolImageSizes.Size5:
                        return 128;
                    case SymbolImageSizes.Size6:
                        return 256;
                }
            }
            return imageSizepPixel;
        }

        public static int Width(this SymbolImageSizes symbolImageSize) {
            return GetSymbolImageSizeInPixel(symbolImageSize);
        }

        public static int Height(this SymbolImageSizes symbolImageSize)
        {
            return GetSymbolImageSizeInPixel(symbolImageSize);
        }

        /// <summary>
        /// Liefert die in Pixel umgerechneten SymbolImageSize also "Nenngrößen" der Bibliothekssymbole von PlantTools. 
        /// </summary>
        public static Size Value(this SymbolImageSizes symbolImageSize) {
            return new Size(symbolImageSize.Width(), symbolImageSize.Height());
        }

        /// <summary>
        /// Liefert den Integer-Wert für den internen Slider im SymbolManager für die übergebene Symbolgröße. 
        /// </summary>
        public static int GetSliderValue(this SymbolImageSizes symbolImageSize)
        {
            // The enum's numeric value is the slider position; GetSizeFromSlider maps positions 1
            // to 6 back to members.
            return (int)symbolImageSize;
        }

        /// <summary>
        /// Liefert den konkreten Größen-Wert (enum: SymbolImageSizes) für den intern im SymbolManager übergebenen Slider-Wert. 
        /// </summary>
        public static SymbolImageSizes GetSizeFromSlider(int sliderValue) {
            // Any position outside 1 to 6, including 0 or a negative number, falls back to Size6.
            switch (sliderValue) {
                case (1):
                    return SymbolImageSizes.Size1;
                case (2):
                    return SymbolImageSizes.Size2;
                case (3):
                    return SymbolImageSizes.Size3;
                case (4):
                    return SymbolImageSizes.Size4;
                case (5):
                    return SymbolImageSizes.Size5;
                case (6):
                    return SymbolImageSizes.Size6;
                default:
                    return SymbolImageSizes.Size6;
            }
        }

        /// <summary>
        /// Liefert die größtmögliche Symbolgröße
        /// </summary>
        public static SymbolImageSizes GetMaxSize() {
            // Starts from Size6 and switches only on a strictly larger width times height, so
            // Size6 wins any tie with it.
            SymbolImageSizes len = SymbolImageSizes.Size6;

            int width = len.Width();
            int height = len.Height();

            foreach (SymbolImageSizes size in System.Enum.GetValues(typeof(SymbolImageSizes))) {
                int w = size.Width();
                int h = size.Height();

                if (w * h > width * height) {
                    width = w;
                    height = h;
                    len = size;
                }
            }

            return len;

        }



    }
}
