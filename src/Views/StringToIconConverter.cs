/*
 * Converts a file extension or an application name into a WPF image of the matching icon, for use
 * in bindings. Each converter maps every known key to one icon resource and falls back to the
 * UnknownExtension icon. Both share GetImageFromIcon, which writes the icon as PNG into a memory
 * stream and builds a bitmap frame from that stream. Neither converts back.
 */
using System;
using System.Globalization;
using System.IO;

using System.Drawing.Imaging;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Data;
using SyreRex.Properties;

namespace SyreRex.Views
{
    public class StringToIconConverter : IValueConverter
    {
        /// <summary>
        /// Matching ignores case, so ".RWW" and ".rww" give the same icon, and paired cases map two
        /// extensions to one icon. A null value throws on ToString rather than reaching the
        /// default.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            switch (value.ToString().ToLower())
            {
                case ".crww":
                case ".rww": return GetImageFromIcon(Resources.Raamwerken);
                case ".cdlw":
                case ".dlw": return GetImageFromIcon(Resources.Liggers);
                case ".grw": return GetImageFromIcon(Resources.Balkroosters);
                case ".vrb": return GetImageFromIcon(Resources.Verbindingen);
                case ".cnw": return GetImageFromIcon(Resources.Construct);
                case ".klw": return GetImageFromIcon(Resources.Kolomwapening);
                case ".mnk": return GetImageFromIcon(Resources.MNKappa);
                case ".wpt": return GetImageFromIcon(Resources.WapeningsTabellen);
                case ".fsw": return GetImageFromIcon(Resources.FunderingenOpStaal);
                case ".dmw": return GetImageFromIcon(Resources.Damwanden);
                case ".pvw": return GetImageFromIcon(Resources.Paalfunderingen);

                default: return GetImageFromIcon(Resources.UnknownExtension);
            }
        }

        /// <summary>
        /// An icon cannot be turned back into its key, so conversion back always yields null.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }

        /// <summary>
        /// Public and static so that the application-name converter can reuse it.
        /// </summary>
        public static ImageSource GetImageFromIcon(System.Drawing.Icon icon)
        {
            ImageSource imageSource;
            // The icon is converted to a bitmap so it can be saved as PNG. The bitmap is disposed
            // after saving, while the stream stays open and is handed to BitmapFrame.Create.
            using (System.Drawing.Bitmap bmp = icon.ToBitmap())
            {
                MemoryStream ms = new MemoryStream();
                bmp.Save(ms, ImageFormat.Png);
                imageSource = BitmapFrame.Create(ms);
            }

            return imageSource;
        }
    }


    /// <summary>
    /// Matching here is exact and case-sensitive on the full name, unlike the extension converter.
    /// Two names each lead to the Raamwerken and Liggers icons, and a non-string value, null or an
    /// unknown name gets the unknown icon.
    /// </summary>
    public class ApplicationNameToIconConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is String applicationName)
            {
                switch (applicationName)
                {
                    case "Raamwerken":
                    case "Construct Raamwerken": return StringToIconConverter.GetImageFromIcon(Resources.Raamwerken);
                    case "Liggers":
                    case "Construct Liggers": return StringToIconConverter.GetImageFromIcon(Resources.Liggers);
                    case "Balkroosters": return StringToIconConverter.GetImageFromIcon(Resources.Balkroosters);
                    case "Verbindingen": return StringToIconConverter.GetImageFromIcon(Resources.Verbindingen);
                    case "Construct": return StringToIconConverter.GetImageFromIcon(Resources.Construct);
                    case "Kolomwapening": return StringToIconConverter.GetImageFromIcon(Resources.Kolomwapening);
                    case "MN Kappa": return StringToIconConverter.GetImageFromIcon(Resources.MNKappa);
                    case "Wapeningstabellen": return StringToIconConverter.GetImageFromIcon(Resources.WapeningsTabellen);
                    case "Fundering op staal": return StringToIconConverter.GetImageFromIcon(Resources.FunderingenOpStaal);
                    case "Damwanden": return StringToIconConverter.GetImageFromIcon(Resources.Damwanden);
                    case "Paalfunderingen": return StringToIconConverter.GetImageFromIcon(Resources.Paalfunderingen);
                }
            }

            return StringToIconConverter.GetImageFromIcon(Resources.UnknownExtension);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }

}
