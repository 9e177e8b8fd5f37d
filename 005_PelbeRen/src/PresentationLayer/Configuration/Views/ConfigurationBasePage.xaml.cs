/*
 * Loads the configuration view model's items when the page appears and saves its parameters when
 * the page disappears, both through the view model's commands. A one-shot one-second timer clears
 * _isRunning, so an OnAppearing that follows within that second returns without loading again.
 */
using PelbeRen.PresentationLayer.Configuration.ViewModels;
using System;
using System.Timers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PelbeRen.PresentationLayer.Configuration.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ConfigurationBasePage : ContentPage
    {
        private ConfigurationViewModel _viewModel;
        private Timer _timer = new Timer();
        /// <summary>
        /// While true, OnAppearing returns at once; the timer sets it back to false.
        /// </summary>
        private bool _isRunning;

        public ConfigurationBasePage()
        {
            InitializeComponent();
        }

        public ConfigurationBasePage(ConfigurationViewModel viewModel)
        {
            _timer = new Timer();
            InitializeComponent();

            // Kept in a field as well as bound, because both lifecycle overrides execute its
            // commands.
            BindingContext = _viewModel = viewModel;
        }

        protected override void OnAppearing()
        {
            if (_isRunning)
            {
                return;
            }
            _isRunning = true;
            IsBusyValueChanger();
            base.OnAppearing();

            _viewModel.LoadItemsCommand.Execute(null);
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            _viewModel.SaveParametersCommand.Execute(null);
        }

        public void IsBusyValueChanger()
        {
            // Milliseconds, so the guard lasts about one second.
            _timer.Interval = 1000;

            _timer.Elapsed += ChangeIsBusyValueEvent;
            _timer.Enabled = true;
        }

        private void ChangeIsBusyValueEvent(Object sender, ElapsedEventArgs e)
        {
            _isRunning = false;
            // Stopping on the first tick makes each arming fire once.
            _timer.Stop();
        }
    }
}
