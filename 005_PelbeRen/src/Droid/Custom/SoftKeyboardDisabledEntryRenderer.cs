/*
 * Android renderer for SoftkeyboardDisabledEntry that keeps the soft keyboard from appearing. It
 * turns off show-on-focus and selects all text on focus. On every focus change it sets the input
 * type to MaskClass and hides the keyboard through InputMethodManager.
 */
using Android.Content;
using Android.Text;
using Android.Views.InputMethods;
using PelbeRen.UI.Controls;
using PelbeRen.Droid.Custom;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace PelbeRen.Droid.Custom
{
    public class SoftkeyboardDisabledEntryRenderer : EntryRenderer
    {
        private Context _context;
        public SoftkeyboardDisabledEntryRenderer(Context context) : base(context)
        {
            _context = context;
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Entry> e)
        {
            base.OnElementChanged(e);

            // This runs before the null checks, so it applies on every element change.
            Control.ShowSoftInputOnFocus = false;

            if (e.NewElement != null)
            {
                Control.SetSelectAllOnFocus(true);
                ((SoftkeyboardDisabledEntry)e.NewElement).PropertyChanging += OnPropertyChanging;
            }
            // Unsubscribes from the old element so that a replaced element no longer drives this
            // renderer's handler.
            if (e.OldElement != null)
            {
                ((SoftkeyboardDisabledEntry)e.OldElement).PropertyChanging -= OnPropertyChanging;
            }
        }

        private void OnPropertyChanging(object sender, PropertyChangingEventArgs propertyChangingEventArgs)
        {
            // Reacts only to IsFocused changes; PropertyChanging fires before the new focus value
            // is stored, so the keyboard is hidden on both gaining and losing focus.
            if (propertyChangingEventArgs.PropertyName == VisualElement.IsFocusedProperty.PropertyName)
            {
                Control.InputType = InputTypes.MaskClass;
                ((InputMethodManager)_context.GetSystemService(Context.InputMethodService)).HideSoftInputFromWindow(Control.WindowToken, HideSoftInputFlags.None);
            }
        }
    }
}
