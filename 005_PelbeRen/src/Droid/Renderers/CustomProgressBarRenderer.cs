/*
 * Android renderer for Xamarin.Forms ProgressBar that swaps in a custom progress drawable once the
 * native control exists.
 */
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Views.Animations;
using Android.Widget;
using PelbeRen.Droid.Renderers;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace PelbeRen.Droid.Renderers
{
    public class CustomProgressBarRenderer : ProgressBarRenderer
    {
        public CustomProgressBarRenderer(Context context) : base(context)
        {

        }

        protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.ProgressBar> e)
        {
            base.OnElementChanged(e);

            // Control stays null until the base class has created the native bar, so the drawable
            // can only be replaced after that.
            if(Control != null)
            {
                // Replaces the default progress drawable with the project's bar_color drawable.
                Control.ProgressDrawable = Resources.GetDrawable(Resource.Drawable.bar_color);
            }
        }
    }
}
