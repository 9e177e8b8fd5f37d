/*
 * Code-behind for a page that adds additives to a document position, with a view model built from
 * the product, the document and the page's navigation. Each of three add buttons records which
 * input group was used (1 serial code, 2 location, 3 comment) in the view model and then awaits
 * its add operation. On appearing, the page clears the inputs, reads configuration flags into the
 * view model and focuses the first visible field. The shared value WhatOnAddClick picks the field
 * that regains focus, either here or when the view model calls back through SetFocus.
 */
using System;
using System.Timers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using PelbeRen.Repository.Models;
using PelbeRen.Configuration;
using PelbeRen.UI.Controls;

namespace PelbeRen.PresentationLayer.Documents.PositionAdditives
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class AddPositionAdditivesPage : ContentPage
    {
		AddPositionAdditivesVM vm;
		Product product;
		Document document;
        readonly Timer timer;

        #region Page constuctions and events actions

        /// <summary>
        /// The timer is created before InitializeComponent so that the readonly field is set early;
        /// the view model is created after the XAML controls exist.
        /// </summary>
        public AddPositionAdditivesPage(Product prod, Document doc)
        {
            timer = new Timer();

            InitializeComponent();

            document = doc;
            product = prod;

			BindingContext = vm = new AddPositionAdditivesVM(product, document, Navigation);
			// Lets the view model return focus to the input chosen by WhatOnAddClick, for example
			// after an add.
			vm.SetFocus = () => setDisplayFocus();
        }

		async void OnAddClick1(object sender, EventArgs e)
		{
			// IsBusy blocks a second tap while the previous add is still awaited; the other two
			// handlers differ only in the group number 1, 2 or 3.
			if (vm.IsBusy)
				return;

			vm.IsBusy = true;
            vm.WhatOnAddClick = 1;
            await vm.OnAdd();

            vm.IsBusy = false;
		}

        async void OnAddClick2(object sender, EventArgs e)
        {
            if (vm.IsBusy)
                return;

            vm.IsBusy = true;
            vm.WhatOnAddClick = 2;
            await vm.OnAdd();

            vm.IsBusy = false;
        }

        async void OnAddClick3(object sender, EventArgs e)
        {
            if (vm.IsBusy)
                return;

            vm.IsBusy = true;
            vm.WhatOnAddClick = 3;
            await vm.OnAdd();

            vm.IsBusy = false;
        }

		protected override void OnAppearing()
		{
			base.OnAppearing();

            // Each field has two variants: K is used when the keyboard may be shown and NK when it
            // may not, so all six are cleared.
            SerialCodeK.Text = string.Empty;
            SerialCodeNK.Text = string.Empty;
            LocationK.Text = string.Empty;
            LocationNK.Text = string.Empty;
            CommentK.Text = string.Empty;
            CommentNK.Text = string.Empty;

            displayKeyboard();
            setDisplayFocus();
		}

        void doTimer()
        {
            // Sets a one-second interval after which showKeyboardInMoment refocuses the current
            // field and stops the timer.
            timer.Interval = 1000;
            timer.Elapsed += showKeyboardInMoment;
            timer.Enabled = true;
        }

        void showKeyboardInMoment(object sender, ElapsedEventArgs e)
        {
            setDisplayFocus();
            timer.Stop();
        }
        #endregion

        #region Private methods

        void displayKeyboard()
        {
            // The parameter values are cast to bool, so each must hold a boolean.
            vm.CanDisplayKeyboard = (bool)ParametersContainer.Instance.CanDisplayKeyboard.Value;
            vm.IsSerialCode = (bool)ParametersContainer.Instance.IsSerialCodeVisible.Value;
            // The per-position location and comment fields are shown only when the setting that
            // shares one value across the whole batch is off.
            vm.IsLocation = (bool)ParametersContainer.Instance.IsLocationVisible.Value && !(bool)ParametersContainer.Instance.IsOneLocationAllBatch.Value;
            vm.IsComment = (bool)ParametersContainer.Instance.IsCommentVisible.Value && !(bool)ParametersContainer.Instance.IsOneCommentAllBatch.Value;

            // Checks run comment, then location, then serial code, so the last visible one wins.
            // With comment and location visible but serial code hidden, LocationK is focused and
            // WhatOnAddClick becomes 2. If none is visible, WhatOnAddClick keeps its earlier
            // value.
            if (vm.CanDisplayKeyboard)
            {
                if (vm.IsComment)
                {
                    CommentK.Focus();
                    vm.WhatOnAddClick = 3;
                }

                if (vm.IsLocation)
                {
                    LocationK.Focus();
                    vm.WhatOnAddClick = 2;
                }

                if (vm.IsSerialCode)
                {
                    SerialCodeK.Focus();
                    vm.WhatOnAddClick = 1;
                }
            }
            else
            {
                if (vm.IsComment)
                {
                    CommentNK.Focus();
                    vm.WhatOnAddClick = 3;
                }

                if (vm.IsLocation)
                {
                    LocationNK.Focus();
                    vm.WhatOnAddClick = 2;
                }

                if (vm.IsSerialCode)
                {
                    SerialCodeNK.Focus();
                    vm.WhatOnAddClick = 1;
                }
            }
        }

        void setDisplayFocus()
        {
            switch (vm.WhatOnAddClick)
            {
                case 1:
                    {
                        if (vm.CanDisplayKeyboard)
                            SerialCodeK.Focus();
                        else
                            SerialCodeNK.Focus();

                        break;
                    }

                case 2:
                    {
                        if (vm.CanDisplayKeyboard)
                            LocationK.Focus();
                        else
                            LocationNK.Focus();

                        break;
                    }

                case 3:
                    {
                        if (vm.CanDisplayKeyboard)
                            CommentK.Focus();
                        else
                            CommentNK.Focus();

                        break;
                    }

                // Any other value, such as one left from a page with no visible fields, changes no
                // focus.
                default:
                    {
                        break;
                    }
            }
        }
        #endregion
    }
}
