/*
 * Lets progress through only at whole tens of percent, once each, by remembering the last reported
 * integer percent.
 */
namespace Downloader.Brain.Model.Transmission
{
    class CheckIfInformView
    {
        int _percentReceived;

        public bool Do(double percentReceived)
        {
            bool result = false;
            if (CheckIfShouldInform(percentReceived))
            {
                _percentReceived = (int)percentReceived;
                result = true;
            }
            return result;
        }

        bool CheckIfShouldInform(double percentReceived)
        {
            bool result = false;

            // For example, 10.4 truncates to 10: if the last report was 0, it reports and stores
            // 10; 10.9 then does not report, and 20.1 does. Values below 1 never report, since 0
            // equals the starting value.
            if ((int)percentReceived % 10 == 0)
                if (_percentReceived != (int)percentReceived)
                    result = true;

            return result;
        }
    }
}
