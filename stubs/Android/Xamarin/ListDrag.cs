// Stand-in for the part of Xamarin.Forms' Android platform that makes renderers for the elements on screen
// (those the app exports, else the platform's own) and for the touch screen's long press and drag on a list row.
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms.Internals;
using AView = global::Android.Views.View;
using AViewGroup = global::Android.Views.ViewGroup;

namespace Xamarin.Forms.Platform.Android
{
    /// <summary>
    /// A row of a list dragged onto another row: the list gets its renderer (ListViewRenderer, or the one
    /// exported for its type), each row a container holding the view its cell's renderer makes; the row is
    /// long-pressed (the renderer starts the drag) and dropped on the target row's cell view, whose drag
    /// listener takes the drop (or, without one, on the list itself).
    /// </summary>
    public static class ListDrag
    {
        static bool registered;

        static Type Handler(Type element, Type fallback)
        {
            if (!registered)
            {
                Registrar.RegisterAll(new[] { typeof(ExportRendererAttribute), typeof(ExportCellAttribute) });
                registered = true;
            }
            return Registrar.Registered.GetHandlerType(element) ?? fallback;
        }

        public static void Drag(ListView list, int from, int to)
        {
            var renderer = (ListViewRenderer)Activator.CreateInstance(Handler(list.GetType(), typeof(ListViewRenderer)));
            try
            {
                renderer.SetElement(list);
                var native = renderer.Control;
                var rows = new List<AViewGroup>();
                var cells = new List<AView>();
                foreach (Cell cell in list.TemplatedItems)
                {
                    var row = new AViewGroup(native.Context);
                    native.AddRow(row);
                    var view = ((CellRenderer)Activator.CreateInstance(Handler(cell.GetType(), typeof(ViewCellRenderer)))).GetCell(cell, null, row, native.Context);
                    row.AddView(view);
                    rows.Add(row);
                    cells.Add(view);
                }
                native.OnItemLongClickListener?.OnItemLongClick(native, rows[from], from + 1, from);
                var drop = new global::Android.Views.DragEvent(global::Android.Views.DragAction.Drop, AView.DragState);
                if (cells[to].DragListener != null)
                    cells[to].DragListener.OnDrag(cells[to], drop);
                else
                    native.DragListener?.OnDrag(native, drop);
            }
            finally
            {
                renderer.Dispose();
            }
        }
    }

    /// <summary>The native list's adapter: as many rows as the list has items.</summary>
    sealed class ItemsAdapter : global::Android.Widget.BaseAdapter
    {
        readonly ListView list;
        public ItemsAdapter(ListView list) { this.list = list; }
        public override int Count => list.TemplatedItems.Count;
    }
}
