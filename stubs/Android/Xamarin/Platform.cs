// Stand-in for Xamarin.Forms.Platform.Android: the app's activity (FormsAppCompatActivity), the renderer
// base classes and ColorExtensions. Renderers keep their element and native view; nothing is drawn.
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms.Internals;
using AContext = global::Android.Content.Context;
using AView = global::Android.Views.View;
using AViewGroup = global::Android.Views.ViewGroup;

namespace Xamarin.Forms.Platform.Android
{
    public class FormsAppCompatActivity : global::Android.App.Activity
    {
        Application application;
        bool started;

        public static int TabLayoutResource { get; set; }
        public static int ToolbarResource { get; set; }

        /// <summary>Makes the app current; its MainPage is what the screen shows (see Screen).</summary>
        protected void LoadApplication(Application application)
        {
            this.application = application ?? throw new ArgumentNullException(nameof(application));
            Application.SetCurrentApplication(application);
            new Screen(application);
        }

        protected override void OnResume()
        {
            base.OnResume();
            if (application == null) return;
            if (started) application.SendResume();
            else { started = true; application.SendStart(); }
        }

        /// <summary>The back key goes to the page first; when no page takes it, the activity closes.</summary>
        public override void OnBackPressed()
        {
            if (application?.MainPage != null && application.MainPage.SendBackButtonPressed())
                return;
            base.OnBackPressed();
        }
    }

    /// <summary>
    /// The page on screen: the current page of the app's MainPage (or top modal page), through
    /// navigation and tabbed pages. As the page renderers do when attached to and detached from the
    /// window, the page that leaves the screen gets Disappearing and the one that comes gets Appearing.
    /// </summary>
    sealed class Screen
    {
        readonly Application application;
        readonly HashSet<Page> hooked = new HashSet<Page>();
        Page shown;

        public Screen(Application application)
        {
            this.application = application;
            application.PropertyChanged += (s, e) => { if (e.PropertyName == nameof(Application.MainPage)) Refresh(); };
            application.ModalPushed += (s, e) => Refresh();
            application.ModalPopped += (s, e) => Refresh();
            Refresh();
        }

        void Refresh()
        {
            var page = application.MainPage?.Navigation.ModalStack.LastOrDefault() ?? application.MainPage;
            while (true)
            {
                if (page is NavigationPage navigation && hooked.Add(page))
                {
                    navigation.Pushed += (s, e) => Refresh();
                    navigation.Popped += (s, e) => Refresh();
                    navigation.PoppedToRoot += (s, e) => Refresh();
                }
                else if (page is TabbedPage tabs && hooked.Add(page))
                    tabs.CurrentPageChanged += (s, e) => Refresh();
                var inner = (page as NavigationPage)?.CurrentPage ?? (page as TabbedPage)?.CurrentPage;
                if (inner == null) break;
                page = inner;
            }
            if (page == shown) return;
            shown?.SendDisappearing();
            shown = page;
            shown?.SendAppearing();
        }
    }

    public class ElementChangedEventArgs<TElement> : EventArgs where TElement : Element
    {
        public ElementChangedEventArgs(TElement oldElement, TElement newElement) { OldElement = oldElement; NewElement = newElement; }
        public TElement OldElement { get; }
        public TElement NewElement { get; }
    }

    public abstract class VisualElementRenderer<TElement> : AViewGroup where TElement : VisualElement
    {
        protected VisualElementRenderer(AContext context) : base(context) { }

        public TElement Element { get; private set; }

        public void SetElement(TElement element)
        {
            var old = Element;
            Element = element;
            OnElementChanged(new ElementChangedEventArgs<TElement>(old, element));
        }

        protected virtual void OnElementChanged(ElementChangedEventArgs<TElement> e) { }
    }

    public abstract class ViewRenderer<TView, TNativeView> : VisualElementRenderer<TView> where TView : View where TNativeView : AView
    {
        protected ViewRenderer(AContext context) : base(context) { }

        public TNativeView Control { get; private set; }

        protected void SetNativeControl(TNativeView control)
        {
            Control = control;
            AddView(control);
        }
    }

    public class FormsEditText : global::Android.Widget.EditText
    {
        public FormsEditText(AContext context) : base(context) { }
    }

    public class EntryRenderer : ViewRenderer<Entry, FormsEditText>
    {
        public EntryRenderer(AContext context) : base(context) { }

        protected override void OnElementChanged(ElementChangedEventArgs<Entry> e)
        {
            base.OnElementChanged(e);
            if (Control == null)
                SetNativeControl(new FormsEditText(Context));
            if (e.NewElement != null)
                Control.Text = e.NewElement.Text;
        }
    }

    public class ProgressBarRenderer : ViewRenderer<ProgressBar, global::Android.Widget.ProgressBar>
    {
        public ProgressBarRenderer(AContext context) : base(context) { }

        protected override void OnElementChanged(ElementChangedEventArgs<ProgressBar> e)
        {
            base.OnElementChanged(e);
            if (Control == null && e.NewElement != null)
                SetNativeControl(new global::Android.Widget.ProgressBar(Context));
        }
    }

    public class ListViewRenderer : ViewRenderer<ListView, global::Android.Widget.ListView>
    {
        [Obsolete("Use ListViewRenderer(Context) instead.")]
        public ListViewRenderer() : base(Forms.Context) { }
        public ListViewRenderer(AContext context) : base(context) { }

        protected override void OnElementChanged(ElementChangedEventArgs<ListView> e)
        {
            base.OnElementChanged(e);
            if (Control == null && e.NewElement != null)
                SetNativeControl(new global::Android.Widget.ListView(Context));
            if (e.NewElement != null)
                Control.Adapter = new ItemsAdapter(e.NewElement);
        }
    }

    public class FrameRenderer : VisualElementRenderer<Frame>
    {
        public FrameRenderer(AContext context) : base(context) { }
    }

    public class CellRenderer
    {
        public AView GetCell(Cell item, AView convertView, AViewGroup parent, AContext context) => GetCellCore(item, convertView, parent, context);

        protected virtual AView GetCellCore(Cell item, AView convertView, AViewGroup parent, AContext context)
            => convertView ?? new global::Android.Widget.TextView(context) { Text = item.ToString() };
    }

    public class ViewCellRenderer : CellRenderer
    {
        /// <summary>A view cell's container (reused when handed back as convertView).</summary>
        protected override AView GetCellCore(Cell item, AView convertView, AViewGroup parent, AContext context)
            => convertView as AViewGroup ?? new AViewGroup(context);
    }

    public static class ColorExtensions
    {
        public static global::Android.Graphics.Color ToAndroid(this Color self)
        {
            if (self.IsDefault)
                return global::Android.Graphics.Color.Transparent;
            return new global::Android.Graphics.Color((byte)(255 * self.R), (byte)(255 * self.G), (byte)(255 * self.B), (byte)(255 * self.A));
        }
    }
}
