using System;
using System.Globalization;
using PelbeRen.Configuration;
using Xamarin.Forms;

namespace PelbeRen.Converters
{
    /// <summary>Warehouse id → its name from TempSettings.Warehouses; the id itself when the name is not known.</summary>
    public class WarehouseAsNameConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is int id && TempSettings.Warehouses != null && TempSettings.Warehouses.TryGetValue(id, out string name))
                return name;
            return value?.ToString();
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }

    /// <summary>A document date kept as "yyyyMMdd" → "dd.MM.yyyy"; any other text as it is.</summary>
    public class ToDateConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var text = value as string;
            if (DateTime.TryParseExact(text, "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime date))
                return date.ToString("dd.MM.yyyy");
            return text;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }

    /// <summary>A product's QuantityTimes (pieces in a package) → " x N" after the price when more than 1.</summary>
    public class QuantityMoreConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var times = System.Convert.ToDecimal(value ?? 0m);
            return times > 1 ? $" x {times:0.###}" : "";
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }
}
