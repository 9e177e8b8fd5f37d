using System;
using System.Globalization;
using PelbeRen.Configuration;
using PelbeRen.Data.Enums;
using Xamarin.Forms;

namespace PelbeRen.Converters
{
    /// <summary>
    /// Base of the colour converters: the colour the user chose for a key on the colours page
    /// (TempSettings.ColorSettings, keys as ColorSettingsPage saves them), else the converter's own.
    /// </summary>
    public abstract class SettingsColorConverter : IValueConverter
    {
        public static Color ColorOf(string property, Color fallback)
        {
            var color = TempSettings.ColorSettings?.Find(c => c.Property == property);
            return color != null && color.ColorHex != null && color.ColorHex.Contains("#") ? Color.FromHex(color.ColorHex) : fallback;
        }

        public abstract object Convert(object value, Type targetType, object parameter, CultureInfo culture);

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }

    /// <summary>IsAdditionalBarcode → the additional-barcode colour ("Produkt.DodatkowyKodEAN", blue when unset).</summary>
    public class BlueColorConverter : SettingsColorConverter
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture) =>
            value is bool b && b ? ColorOf("Produkt.DodatkowyKodEAN", Color.Blue) : Color.Default;
    }

    /// <summary>QuantityTimes → the additional-barcode colour when the product is a package of more than 1.</summary>
    public class QuantityMoreToBlueConverter : SettingsColorConverter
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture) =>
            System.Convert.ToDecimal(value ?? 0m) > 1 ? ColorOf("Produkt.DodatkowyKodEAN", Color.Blue) : Color.Default;
    }

    /// <summary>Position.IsEnabled (false once its quantity is completed) → the completed-position colour ("Dok.Pozyc.Skompletowana").</summary>
    public class CompletionColorConverter : SettingsColorConverter
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture) =>
            value is bool b && !b ? ColorOf("Dok.Pozyc.Skompletowana", Color.LightGreen) : Color.Default;
    }

    /// <summary>A position's Additives (its location) → the location colour ("Produkt.Lokalizacja").</summary>
    public class LokalizacjaColorConverter : SettingsColorConverter
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture) =>
            string.IsNullOrEmpty(value as string) ? Color.Default : ColorOf("Produkt.Lokalizacja", Color.Default);
    }

    /// <summary>A document's ContentType → the partly-completed colour ("Dok.KompletacjaCzęść.") for incomplete documents.</summary>
    public class ToIncompleteColorConverter : SettingsColorConverter
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture) =>
            value is ContentDocumentType type && type == ContentDocumentType.InCompleteSummaryDocument ? ColorOf("Dok.KompletacjaCzęść.", Color.LightYellow) : Color.Default;
    }
}
