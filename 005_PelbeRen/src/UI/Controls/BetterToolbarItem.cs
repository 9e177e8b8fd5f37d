using Xamarin.Forms;

namespace PelbeRen.UI.Controls
{
    /// <summary>
    /// Toolbar item that can be hidden: IsVisible false takes it off its page's toolbar, true puts
    /// it back.
    /// </summary>
    public class BetterToolbarItem : ToolbarItem
    {
        public static readonly BindableProperty IsVisibleProperty =
            BindableProperty.Create(nameof(IsVisible), typeof(bool), typeof(BetterToolbarItem), true, propertyChanged: (b, o, n) => ((BetterToolbarItem)b).Show());

        Page page;

        public bool IsVisible
        {
            get => (bool)GetValue(IsVisibleProperty);
            set => SetValue(IsVisibleProperty, value);
        }

        protected override void OnParentSet()
        {
            base.OnParentSet();
            if (Parent is Page parent)
            {
                page = parent;
                Show();
            }
        }

        void Show()
        {
            if (page == null)
                return;
            if (!IsVisible)
                page.ToolbarItems.Remove(this);
            else if (!page.ToolbarItems.Contains(this))
                page.ToolbarItems.Add(this);
        }
    }
}
