using Xamarin.Forms;

namespace PelbeRen.UI.Controls.CutsomRadioButton
{
    /// <summary>
    /// One radio button of a BindableRadioGroup, drawn by RadioButtonRenderer (Android RadioButton).
    /// Id is its position in the group's items (-1 while it belongs to no group).
    /// </summary>
    public class CustomRadioButton : View
    {
        public static readonly BindableProperty TextProperty =
            BindableProperty.Create("Text", typeof(string), typeof(CustomRadioButton), null);

        public static readonly BindableProperty CheckedProperty =
            BindableProperty.Create("Checked", typeof(bool), typeof(CustomRadioButton), false);

        public new int Id { get; set; } = -1;

        public string Text
        {
            get => (string)GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }

        public bool Checked
        {
            get => (bool)GetValue(CheckedProperty);
            set => SetValue(CheckedProperty, value);
        }
    }
}
