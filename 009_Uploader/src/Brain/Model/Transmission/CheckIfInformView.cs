/*
 * Decides whether a progress percentage should be shown: only whole multiples of ten that differ
 * from the last one shown.
 */
namespace Uploader.Brain.Model.Transmission
{
    internal sealed class CheckIfInformView
    {
        int _percentSended;

        public bool Do(double percentSended)
        {
            bool shouldInform = false;

            if (CheckIfShouldInform(percentSended))
            {
                _percentSended = (int)percentSended;
                shouldInform = true;
            }

            return shouldInform;
        }

        private bool CheckIfShouldInform(double percentSended)
        {
            // Starting from 0, 10.7 gives 10 and informs, 15 does not, a later 10.9 does not, and
            // 0.5 never does.
            return (int)percentSended % 10 == 0 && _percentSended != (int)percentSended;
        }
    }
}
