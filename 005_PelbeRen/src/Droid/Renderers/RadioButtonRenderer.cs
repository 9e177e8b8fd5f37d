/*
 * Backs CustomRadioButton with a native Android RadioButton and keeps Checked in sync both ways.
 * The native CheckedChange event writes Element.Checked, and element PropertyChanged events for
 * Checked or Text update the control. The native control is created once and reused across element
 * changes, while the PropertyChanged handler moves from the old element to the new one.
 */
using System.ComponentModel;
using Android.Content;
using Android.Graphics.Drawables;
using Android.Widget;
using PelbeRen.UI.Controls.CutsomRadioButton;
using PelbeRen.Droid.Renderers;
using Xamarin.Forms.Platform.Android;

namespace PelbeRen.Droid.Renderers
{
    public class RadioButtonRenderer : ViewRenderer<CustomRadioButton, Android.Widget.RadioButton>
    {
        public RadioButtonRenderer(Context context) : base(context)
        { }

        protected override void OnElementChanged(ElementChangedEventArgs<CustomRadioButton> e)
        {
            base.OnElementChanged(e);

            if (e.OldElement != null)
            {
                e.OldElement.PropertyChanged -= ElementOnPropertyChanged;
            }
            // Control survives element swaps, so the native button and its CheckedChange
            // subscription are created only once.
            if (Control == null)
            {
                var radButton = new Android.Widget.RadioButton(Context);

                radButton.CheckedChange += radButton_CheckedChange;

                SetNativeControl(radButton);
            }
            if (e.NewElement == null) return;

            Control.Text = e.NewElement.Text;

            Control.Checked = e.NewElement.Checked;

            Element.PropertyChanged += ElementOnPropertyChanged;

        }

        void radButton_CheckedChange(object sender, Android.Widget.CompoundButton.CheckedChangeEventArgs e)
        {
            // Setting Element.Checked raises PropertyChanged, and ElementOnPropertyChanged then
            // writes the same value back to Control.
            Element.Checked = e.IsChecked;
        }

        void ElementOnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Skips events that arrive while no element is attached.
            if (Element == null) return;
            switch (e.PropertyName)
            {
                case "Checked":
                    {
                        Control.Checked = Element.Checked;
                    }
                    break;
                case "Text":
                    {
                        Control.Text = Element.Text;
                    }
                    break;
            }
        }
    }
}
