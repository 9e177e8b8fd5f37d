// Stand-in for Android.Views and Android.Widget (Mono.Android): the native views the renderers hold.
// Nothing is drawn on this host: views keep their state (ids, colours, text, listeners) only.
using System;
using Android.Content;
using Android.Graphics;
using Android.OS;

namespace Android.Views
{
    public interface IViewParent
    {
        IViewParent Parent { get; }
    }

    public enum DragAction { Started = 1, Location = 2, Drop = 3, Ended = 4, Entered = 5, Exited = 6 }

    public class DragEvent : Java.Lang.Object
    {
        public DragEvent(DragAction action, Java.Lang.Object localState) { Action = action; LocalState = localState; }
        public DragAction Action { get; }
        public Java.Lang.Object LocalState { get; }
    }

    public class View : Java.Lang.Object
    {
        sealed class WindowBinder : IBinder { }
        static readonly IBinder window = new WindowBinder();

        public View(Context context) { Context = context; }

        public Context Context { get; }
        public Android.Content.Res.Resources Resources => Context?.Resources;
        public int Id { get; set; }
        public IViewParent Parent { get; internal set; }
        public IBinder WindowToken => window;
        public int Height { get; set; }
        public Color BackgroundColor { get; private set; }
        public IOnDragListener DragListener { get; private set; }

        public void SetBackgroundColor(Color color) => BackgroundColor = color;
        public void SetOnDragListener(IOnDragListener listener) => DragListener = listener;

        /// <summary>The local state of the drag under way (what a drop hands to the view it lands on).</summary>
        public static Java.Lang.Object DragState { get; private set; }

        /// <summary>Starts a drag: the listeners of this view get Started with the local state (a drop needs a touch screen).</summary>
        public bool StartDragAndDrop(ClipData data, DragShadowBuilder shadowBuilder, Java.Lang.Object myLocalState, int flags)
        {
            DragState = myLocalState;
            return DragListener == null || DragListener.OnDrag(this, new DragEvent(DragAction.Started, myLocalState));
        }

        public bool StartDrag(ClipData data, DragShadowBuilder shadowBuilder, Java.Lang.Object myLocalState, int flags)
            => StartDragAndDrop(data, shadowBuilder, myLocalState, flags);

        public virtual void Draw(Canvas canvas) { }
        protected virtual void DispatchDraw(Canvas canvas) { }

        public interface IOnDragListener
        {
            bool OnDrag(View v, DragEvent e);
        }

        public class DragShadowBuilder : Java.Lang.Object
        {
            public DragShadowBuilder(View view) { View = view; }
            public View View { get; }
        }
    }

    public class ViewGroup : View, IViewParent
    {
        public ViewGroup(Context context) : base(context) { }

        public void AddView(View child) => child.Parent = this;
    }
}

namespace Android.Views.Animations
{
    /// <summary>Placeholder: the namespace is only named by using lines.</summary>
    internal static class AnimationsNamespace { }
}

namespace Android.Views.InputMethods
{
    public enum HideSoftInputFlags { None = 0 }

    public class InputMethodManager : Java.Lang.Object
    {
        /// <summary>This host shows no soft keyboard, so there is never one to hide.</summary>
        public bool HideSoftInputFromWindow(Android.OS.IBinder windowToken, HideSoftInputFlags flags) => false;
    }
}

namespace Android.Widget
{
    using Android.Views;

    public interface IListAdapter { int Count { get; } }

    public interface IWrapperListAdapter : IListAdapter
    {
        IListAdapter WrappedAdapter { get; }
    }

    public abstract class BaseAdapter : Java.Lang.Object, IListAdapter
    {
        public event EventHandler DataSetChanged;
        public abstract int Count { get; }
        public void NotifyDataSetChanged() => DataSetChanged?.Invoke(this, EventArgs.Empty);
    }

    public class AdapterView : ViewGroup
    {
        public AdapterView(Context context) : base(context) { }

        public interface IOnItemLongClickListener
        {
            bool OnItemLongClick(AdapterView parent, View view, int position, long id);
        }
    }

    public class ListView : AdapterView
    {
        readonly System.Collections.Generic.List<View> rows = new System.Collections.Generic.List<View>();

        public ListView(Context context) : base(context) { }

        public IListAdapter Adapter { get; set; }
        public IOnItemLongClickListener OnItemLongClickListener { get; set; }

        /// <summary>Puts a row view into the list (the row's parent becomes this list).</summary>
        public void AddRow(View row) { rows.Add(row); AddView(row); }

        /// <summary>The position of the row holding the view, or -1 (AdapterView.InvalidPosition). Position 0 is the header
        /// view that Xamarin.Forms' list renderer always puts first, so the rows count from 1.</summary>
        public int GetPositionForView(View view)
        {
            for (View v = view; v != null; v = v.Parent as View)
                if (rows.Contains(v))
                    return rows.IndexOf(v) + 1;
            return -1;
        }
    }

    public class TextView : View
    {
        public TextView(Context context) : base(context) { }
        public string Text { get; set; }
    }

    public class EditText : TextView
    {
        public EditText(Context context) : base(context) { }
        public bool ShowSoftInputOnFocus { get; set; } = true;
        public bool SelectAllOnFocus { get; private set; }
        public Android.Text.InputTypes InputType { get; set; }
        public void SetSelectAllOnFocus(bool selectAllOnFocus) => SelectAllOnFocus = selectAllOnFocus;
    }

    public class CompoundButton : TextView
    {
        bool isChecked;

        public CompoundButton(Context context) : base(context) { }

        public event EventHandler<CheckedChangeEventArgs> CheckedChange;

        public bool Checked
        {
            get => isChecked;
            set
            {
                if (isChecked == value) return;
                isChecked = value;
                CheckedChange?.Invoke(this, new CheckedChangeEventArgs(value));
            }
        }

        public class CheckedChangeEventArgs : EventArgs
        {
            public CheckedChangeEventArgs(bool isChecked) { IsChecked = isChecked; }
            public bool IsChecked { get; }
        }
    }

    public class RadioButton : CompoundButton
    {
        public RadioButton(Context context) : base(context) { }
    }

    public class ProgressBar : View
    {
        public ProgressBar(Context context) : base(context) { }
        public Android.Graphics.Drawables.Drawable ProgressDrawable { get; set; }
    }
}
