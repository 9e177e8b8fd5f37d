/*
 * A Xamarin.Forms view cell whose content comes from XAML compiled at build time.
 */
namespace PelbeRen.UI.Templates {
    
    [Xamarin.Forms.Xaml.XamlCompilationAttribute(Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class TextInputOnlyNumbersTemplate : Xamarin.Forms.ViewCell {

        public TextInputOnlyNumbersTemplate() {
            // Builds the XAML-defined content; named elements stay null until this call runs.
            InitializeComponent();
        }
    }
}
