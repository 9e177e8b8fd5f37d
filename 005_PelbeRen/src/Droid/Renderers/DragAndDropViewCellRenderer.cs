/*
 * Cell renderer for DraggableViewCell that attaches an ItemDragListener to every cell view it
 * produces, so each row can act as a drop target at its own position.
 */
using Android.Views;
using Android.Widget;
using PelbeRen.Droid.Custom;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using View = Android.Views.View;

[assembly: ExportCell(typeof(PelbeRen.UI.Controls.DraggableViewCell), typeof(PelbeRen.Droid.Renderers.DragAndDropViewCellRenderer))]

namespace PelbeRen.Droid.Renderers
{
    public class DragAndDropViewCellRenderer : ViewCellRenderer
    {
        protected override View GetCellCore(Cell item, View convertView, ViewGroup parent, Android.Content.Context context)
        {
            View view = base.GetCellCore(item, convertView, parent, context) as ViewGroup;

            // A new listener is attached on every call, including for recycled convertView cells,
            // replacing any earlier one.
            view.SetOnDragListener(new ItemDragListener(view));

            return view;
        }
    }
}
