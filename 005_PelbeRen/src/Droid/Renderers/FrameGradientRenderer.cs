/*
 * Renders GradientColorFrame on Android with a vertical two-color gradient painted behind its
 * children. OnElementChanged copies StarColor and EndColor from the new element, and DispatchDraw
 * uses them on each draw.
 */
using Android.Content;
using Android.Graphics;
using PelbeRen.Droid.Renderers;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using FrameRenderer = Xamarin.Forms.Platform.Android.FrameRenderer;

[assembly: ExportRenderer(typeof(GradientColorFrame), typeof(FrameGradientRenderer))]

namespace PelbeRen.Droid.Renderers
{
    public class FrameGradientRenderer : FrameRenderer
    {
        Xamarin.Forms.Color startColor { get; set; }
        Xamarin.Forms.Color endColor { get; set; }

        public FrameGradientRenderer(Context context) : base(context)
        {

        }


        /// <summary>
        /// Draws a vertical gradient over the frame's background and under its children, from
        /// startColor at the top to endColor at Height.
        /// </summary>
        protected override void DispatchDraw(Canvas canvas)
        {
            // A new shader and Paint are built on every draw from the colors that are stored at
            // that moment.
            var gradient = new LinearGradient(0, 0, 0, Height, startColor.ToAndroid(), endColor.ToAndroid(), Shader.TileMode.Mirror);

            Paint paint = new Paint();

            paint.SetShader(gradient);

            var rect = new RectF(0, 0, canvas.Width, canvas.Height);

            // Zero corner radii make this a plain rectangle that covers the whole canvas.
            canvas.DrawRoundRect(rect, 0, 0, paint);

            // The base drawing runs after the fill so that child views paint on top of the
            // gradient.
            base.DispatchDraw(canvas);
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Frame> e)
        {
            base.OnElementChanged(e);

            // Colors are read only when an element is first attached; a replaced element or later
            // property changes do not update them.
            if (e.OldElement != null || Element == null)
                return;

            // If the element is not a GradientColorFrame, the resulting exception is swallowed and
            // the colors stay as they were.
            try
            {
                var customFrame = e.NewElement as GradientColorFrame;
                startColor = customFrame.StarColor;
                endColor = customFrame.EndColor;
            }
            catch { }


        }
    }
}
