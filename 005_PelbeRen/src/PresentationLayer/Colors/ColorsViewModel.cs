/*
 * View model that holds a list of PocoColors in Kolory. Its setter routes through SetProperty from
 * BaseViewModel.
 */
using PelbeRen.PresentationLayer.ViewModels;
using PelbeRen.Repository.Models;
using Xamarin.Forms;

namespace PelbeRen.PresentationLayer.Colors
{
    public class ColorsViewModel : BaseViewModel
    {
        public ColorsViewModel(INavigation navigation)
        {
        }

        private System.Collections.Generic.List<PocoColors> kolory;
        public System.Collections.Generic.List<PocoColors> Kolory
        {
            get { return kolory; }
            set
            {
                // Passes nameof(Kolory) so the name given to SetProperty stays correct if the
                // property is renamed.
                SetProperty(ref kolory, value, nameof(Kolory));
            }
        }
    }
}
