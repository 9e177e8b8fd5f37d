using PelbeRen.Configuration;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PelbeRen.UI.Templates
{
    /// <summary>
    /// A yes/no parameter: its text and a switch bound to its Value. A toggle by the user raises the
    /// parameter's ItemClicked, so the screen can show or hide the parameters depending on it.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SwitchTemplate : ViewCell
    {
        bool _binding;

        public SwitchTemplate()
        {
            InitializeComponent();
        }

        protected override void OnBindingContextChanged()
        {
            // The switch taking the value of a newly bound parameter is not the user's toggle.
            _binding = true;
            base.OnBindingContextChanged();
            _binding = false;
        }

        void Switch_Toggled(object sender, ToggledEventArgs e)
        {
            if (!_binding && BindingContext is ParameterObject parameter)
                parameter.ParameterViewConfiguration.OnItemClicked(parameter);
        }
    }
}
