using System;
using System.Timers;
using Android.OS;
using PelbeRen.Configuration;
using PelbeRen.PresentationLayer.ViewModels;
using Xamarin.Forms;

namespace PelbeRen.PresentationLayer.Configuration.ViewModels
{
    class ConfigurationMainViewModel : BaseViewModel
    {
        private Timer _timer = new Timer();
        private bool _isEnabled;

        public ConfigurationMainViewModel()
        {
        }

        /// <summary>
        /// Applies only to a TEST licence. It drops to DEMO once the "DAT" folder in external
        /// storage is more than 29 whole days old.
        /// </summary>
        public void CheckIfPassworWasSet()
        {
            if (TempSettings.NoviLic == NoviLicense.TEST)
            {
                var activationCode = ParametersContainer.Instance.ActivationCode.Value.ToString();
                // The code is a number turned into text, so the same value can come out with
                // either a dot or a comma as the separator. Both forms skip the expiry check.
                if (activationCode != "44.44" && activationCode != "44,44")
                {
                    try
                    {
                        var dataPath = System.IO.Path.Combine(Android.OS.Environment.ExternalStorageDirectory.AbsolutePath.ToString(), "DAT");
                        if (System.IO.Directory.Exists(dataPath))
                        {
                            var directoryCreatingDate = (new System.IO.DirectoryInfo(dataPath)).CreationTime;
                            // TimeSpan.Days counts whole days only. A folder 29 days and 23 hours
                            // old still gives 29 and passes.
                            if ((DateTime.Now - directoryCreatingDate).Days > 29)
                            {
                                TempSettings.NoviLic = NoviLicense.DEMO;
                            }
                        }
                    }
                    catch
                    {
                    }
                }
            }
        }

        /// <summary>
        /// Clears IsBusy about one second later. The Timer raises Elapsed on a thread-pool thread,
        /// not the UI thread.
        /// </summary>
        public void IsBusyValueChanger()
        {
            _timer.Interval = 1000;
            _timer.Elapsed += ChangeIsBusyValueEvent;
            _timer.Enabled = true;

        }

        private void ChangeIsBusyValueEvent(object sender, ElapsedEventArgs e)
        {
            IsBusy = false;
            _timer.Stop();
        }

        public bool IsEnabled
        {
            get { return _isEnabled; }
            set
            {
                SetProperty(ref _isEnabled, value);
            }
        }
    }
}
