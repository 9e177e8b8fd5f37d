/*
 * Frame subclass that holds the two colors FrameGradientRenderer paints from top to bottom.
 */
using Xamarin.Forms;

namespace PelbeRen.Droid.Renderers
{
    public class GradientColorFrame : Frame
    {
        public Xamarin.Forms.Color StarColor { get; set; }
        public Xamarin.Forms.Color EndColor { get; set; }
    }
}
