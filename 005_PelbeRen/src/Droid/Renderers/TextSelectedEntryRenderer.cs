/*
 * Android Entry renderer that makes the native field select all its text whenever it gains focus,
 * so typing replaces the current value. The setting is applied only when a new element is
 * attached.
 */
using Android.Content;
using PelbeRen.Droid.Renderers;
using Xamarin.Forms.Platform.Android;

namespace PelbeRen.Droid.Renderers
{
    public class TextSelectedEntryRenderer : EntryRenderer
    {
        public TextSelectedEntryRenderer(Context context) : base(context)
        {

        }

        protected override void OnElementChanged(Xamarin.Forms.Platform.Android.ElementChangedEventArgs<Xamarin.Forms.Entry> e)
        {
            base.OnElementChanged(e);

            if (e.NewElement != null)
            {
                Control.SetSelectAllOnFocus(true);
            }
        }
    }
}
