/*
 * Turns Xamarin.Essentials battery readings into fixed Polish status strings for shared code and
 * registers itself with DependencyService. BatteryStatus maps Battery.State and PowerSource maps
 * Battery.PowerSource; a value that no case matches yields an empty string.
 */
using Xamarin.Essentials;

[assembly: Xamarin.Forms.Dependency(typeof(PelbeRen.Droid.Device.BatteryInfo.BatteryInfo))]

namespace PelbeRen.Droid.Device.BatteryInfo
{
    public class BatteryInfo : IBatteryInfo
    {
        public string BatteryStatus()
        {
            // Starts empty, so a state no case matches returns an empty string rather than null.
            string infoString = string.Empty;

            double level = Battery.ChargeLevel;

            switch (Battery.State)
            {
                case BatteryState.Charging:
                    infoString = "Ładowanie baterii";
                    break;
                case BatteryState.Full:
                    infoString = "Bateria jest naładowana";
                    break;
                // Discharging and NotCharging share one message, so callers cannot tell them apart
                // from the returned text.
                case BatteryState.Discharging:
                case BatteryState.NotCharging:
                    infoString = "Bateria nie jest ładowana";
                    break;
                case BatteryState.NotPresent:
                    infoString = "Brak baterii";
                    break;
                case BatteryState.Unknown:
                    infoString = "Nie można określić stanu baterii";
                    break;
            }

            return infoString;
        }

        public string PowerSource()
        {
            var source = Battery.PowerSource;

            // Starts empty for the same reason, covering any power source value that no case
            // lists.
            string infoString = string.Empty;

            switch(source)
            {
                // Each power source maps to exactly one fixed label; callers compare or display
                // these strings as they are.
                case BatteryPowerSource.Battery:
                    infoString = "Bateria";
                    break;
                case BatteryPowerSource.AC:
                    infoString = "Ładowarka";
                    break;
                case BatteryPowerSource.Usb:
                    infoString = "kabel USB";
                    break;
                case BatteryPowerSource.Wireless:
                    infoString = "Ładowanie indukcyjne";
                    break;
                case BatteryPowerSource.Unknown:
                    infoString = "Nieznane";
                    break;
            }

            return infoString;
        }
    }
}
