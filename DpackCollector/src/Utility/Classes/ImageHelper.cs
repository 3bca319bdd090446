/*
 * Builds WPF image sources from Base64 text or raw bytes.
 */
using System;
using System.IO;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace DpackCollector.Utility.Classes
{
    public static class ImageHelper
    {
        public static ImageSource ConvertBase64ToImageSource(string imageAsBase64)
        {
            // Convert.FromBase64String throws a FormatException on text that is not valid Base64.
            byte[] bytes = Convert.FromBase64String(imageAsBase64);

            return ConvertByteArrayToImageSource(bytes);
        }

        public static ImageSource ConvertByteArrayToImageSource(byte[] bytes)
        {
            BitmapImage image = new BitmapImage();
            image.BeginInit();
            // The image is decoded from an in-memory stream over the given bytes.
            image.StreamSource = new MemoryStream(bytes);
            image.EndInit();
            var imageControl = new Image() { Source = image };

            return imageControl.Source;
        }
    }
}
