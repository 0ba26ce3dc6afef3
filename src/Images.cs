/*
 * Loads images embedded under the Images folder of the Product_Configuration_Tool assembly through
 * a relative component URI. Both methods build the same BitmapImage: one hands it back through a
 * ref parameter and the other returns it. On failure, each logs at normal priority and leaves the
 * caller's image unchanged.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace Product_Configuration_Tool
{
    public class Images
    {
        private const string url = "/Product_Configuration_Tool;component/Images/";
        public void BuildingImages(string nameImage, ref ImageSource imageSource)
        {
            try
            {
                BitmapImage image = new BitmapImage();
                // UriSource must be set between BeginInit and EndInit; EndInit completes the setup
                // with that source.
                image.BeginInit();
                image.UriSource = new Uri(url + nameImage, UriKind.RelativeOrAbsolute);
                image.EndInit();
                imageSource = image;
            }
            catch (Exception E)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, E, null);
            }
        }

        public ImageSource ReturnBuildingImages(string nameImage, ImageSource imageSource)
        {
            try
            {
                BitmapImage image = new BitmapImage();
                image.BeginInit();
                image.UriSource = new Uri(url + nameImage, UriKind.RelativeOrAbsolute);
                image.EndInit();
                imageSource = image;
            }
            catch (Exception E)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, E, null);
            }
            // On failure this is still the imageSource passed in, so a caller can pass a fallback
            // image.
            return imageSource;
        }
    }
}
