using Xamarin.Forms;

namespace PelbeRen.UI.Controls
{
    /// <summary>
    /// Panel that slides open to DefaultHeight when IsSlideOpen is set and closes (hidden, no height)
    /// when it is cleared.
    /// </summary>
    public class SlideView : ContentView
    {
        public static readonly BindableProperty DefaultHeightProperty =
            BindableProperty.Create(nameof(DefaultHeight), typeof(double), typeof(SlideView), -1d, propertyChanged: (b, o, n) => ((SlideView)b).Slide());

        public static readonly BindableProperty IsSlideOpenProperty =
            BindableProperty.Create(nameof(IsSlideOpen), typeof(bool), typeof(SlideView), false, propertyChanged: (b, o, n) => ((SlideView)b).Slide());

        public SlideView()
        {
            Slide();
        }

        public double DefaultHeight
        {
            get => (double)GetValue(DefaultHeightProperty);
            set => SetValue(DefaultHeightProperty, value);
        }

        public bool IsSlideOpen
        {
            get => (bool)GetValue(IsSlideOpenProperty);
            set => SetValue(IsSlideOpenProperty, value);
        }

        void Slide()
        {
            IsVisible = IsSlideOpen;
            HeightRequest = IsSlideOpen ? DefaultHeight : 0;
        }
    }
}
