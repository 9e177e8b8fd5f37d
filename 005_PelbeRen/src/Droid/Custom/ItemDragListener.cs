/*
 * Handles drag events on one list cell. The cell turns blue while a drag hovers over it. On a
 * drop, the dragged item moves between the ItemsSource lists that
 * DragAndDropListViewRenderer.ListMap registers. The item and its origin view arrive in a
 * TemporalObject passed as the drag's local state, and the destination list is the cell's
 * grandparent view. After the move it refreshes both adapters and broadcasts ItemDrag through
 * MessagingCenter.
 */
using Android.Runtime;
using Android.Views;
using Android.Widget;
using PelbeRen.Droid.Renderers;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using ListView = Android.Widget.ListView;
using View = Android.Views.View;

namespace PelbeRen.Droid.Custom
{
    public class ItemDragListener : Java.Lang.Object, View.IOnDragListener
    {
        /// <summary>
        /// The cell view this listener was attached to; its position in the destination list sets
        /// where the item is inserted.
        /// </summary>
        View associatedView;
        public ItemDragListener(View view)
        {
            associatedView = view;
        }
        public bool OnDrag(View v, DragEvent e)
        {
            var action = e.Action;
            switch (action)
            {
                // Location events fire repeatedly while the drag is over this cell, so the cell
                // stays blue until Exited or Drop makes it transparent again.
                case DragAction.Location:
                    v.SetBackgroundColor(Android.Graphics.Color.Blue);
                    break;
                case DragAction.Exited:
                    v.SetBackgroundColor(Android.Graphics.Color.Transparent);
                    break;
                case DragAction.Drop:
                    v.SetBackgroundColor(Android.Graphics.Color.Transparent);
                    TemporalObject o = (TemporalObject)e.LocalState;
                    View view = o.View;
                    var item = o.Item;
                    var owner = (ListView)view.Parent;
                    // Unwraps a header/footer wrapper adapter so that NotifyDataSetChanged reaches
                    // the underlying BaseAdapter.
                    var myAdapter = owner.Adapter is IWrapperListAdapter ? ((IWrapperListAdapter)owner.Adapter).WrappedAdapter as BaseAdapter : (BaseAdapter)owner.Adapter;

                    System.Console.WriteLine(v.Parent.Parent);

                    // The code treats the cell view as sitting two levels below its ListView, so
                    // the grandparent is cast as the destination list.
                    var destinationListView = (ListView)v.Parent.Parent;
                    var destinationAdapter = destinationListView.Adapter is IWrapperListAdapter ? ((IWrapperListAdapter)destinationListView.Adapter).WrappedAdapter as BaseAdapter : (BaseAdapter)destinationListView.Adapter;

                    int indexownerView = owner.GetPositionForView(view);
                    int indexDestinationView = destinationListView.GetPositionForView(associatedView);

                    if (DragAndDropListViewRenderer.ListMap.ContainsKey(owner.Id.ToString()))
                    {
                        if (DragAndDropListViewRenderer.ListMap.ContainsKey(destinationListView.Id.ToString()))
                        {
                            var itemsSourceOwnerList = DragAndDropListViewRenderer.ListMap[owner.Id.ToString()];
                            var itemsSourceDestinationList = DragAndDropListViewRenderer.ListMap[destinationListView.Id.ToString()];

                            // The move is skipped only when a cell is dropped back onto its own
                            // position in the same list.
                            if (!owner.Equals(destinationListView) || indexownerView != indexDestinationView)
                            {


                                if (itemsSourceOwnerList.Contains(item))
                                {

                                    itemsSourceOwnerList.Remove(item);

                                    // Inserts one slot before the target cell, clamped at 0: a
                                    // drop on position 3 inserts at index 2, and a drop on
                                    // position 0 inserts at index 0.
                                    itemsSourceDestinationList.Insert(System.Math.Max(0, indexDestinationView - 1), item);

                                    MessagingCenter.Send<ItemDragListener>(this, "ItemDrag");

                                }

                                destinationAdapter.NotifyDataSetChanged();
                                myAdapter.NotifyDataSetChanged();
                            }
                        }
                    }

                    break;
                default:
                    break;
            }
            // Returns true for every action, so this view keeps receiving the rest of the drag's
            // events.
            return true;
        }
    }
}
