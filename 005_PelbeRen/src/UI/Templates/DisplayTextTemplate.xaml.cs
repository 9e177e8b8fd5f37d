/*
 * Code-behind for a list cell whose layout comes entirely from its compiled XAML, loaded in the
 * constructor.
 */
using Xamarin.Forms.Xaml;

namespace PelbeRen.UI.Templates
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DisplayTextTemplate : Xamarin.Forms.ViewCell
    {
        public DisplayTextTemplate()
        {
            InitializeComponent();
        }
    }
}
