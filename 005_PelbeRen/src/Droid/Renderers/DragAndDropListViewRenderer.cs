/*
 * Android renderer for DraggableListView that lets a long-pressed row be dragged and dropped onto
 * another registered list. Each native ListView gets an Id taken from its hash code, and its
 * ItemsSource is stored under that Id in the static ListMap, which ItemDragListener also reads. A
 * long click starts a drag carrying a TemporalObject. A drop on the list itself removes the item
 * from its origin list, appends it here, refreshes both adapters and sends ItemDrag. Dispose
 * removes the list's entry.
 */
using Android.Content;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using PelbeRen.Droid.Custom;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using ListView = Android.Widget.ListView;
using View = Android.Views.View;

[assembly: ExportRenderer(typeof(PelbeRen.UI.Controls.DraggableListView), typeof(PelbeRen.Droid.Renderers.DragAndDropListViewRenderer))]

namespace PelbeRen.Droid.Renderers
{
    public class DragAndDropListViewRenderer : ListViewRenderer, AdapterView.IOnItemLongClickListener, View.IOnDragListener
    {
        /// <summary>
        /// Shared by all instances and by ItemDragListener, keyed by Control.Id as a string;
        /// Dictionary.Add throws if the same Id is registered twice.
        /// </summary>
        internal static Dictionary<String, IList> ListMap = new Dictionary<string, IList>();
        protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.ListView> e)
        {
            base.OnElementChanged(e);

            if (e.NewElement != null)
            {
                Control.OnItemLongClickListener = this;
                Control.SetOnDragListener(this);

                //in order to store more than one draggable listview in the listmap we create a uniqueid
                Control.Id = Control.GetHashCode();

                // ItemsSource must implement IList or this cast throws; drops change this list in
                // place.
                ListMap.Add(Control.Id.ToString(), (IList)Element.ItemsSource);//save the draggable listview with its unique id
            }
        }

        public bool OnItemLongClick(AdapterView parent, View view, int position, long id)
        {
            // Indexes ItemsSource by the adapter row id cast to int, which relies on the row ids
            // matching the positions in ItemsSource.
            var item = ((IList)Element.ItemsSource)[(int)id];

            //TemporalObject store the origing view of the item and the view, thi is good if you want to set the selection background for the item later
            TemporalObject temporalObject = new TemporalObject(view, item);

            // The clip data is empty; the real payload travels as local state, which only this
            // app's drag listeners receive.
            ClipData data = ClipData.NewPlainText(string.Empty, string.Empty);
            var shadowBuilder = new View.DragShadowBuilder(view);
            // Android API 24 replaced StartDrag with StartDragAndDrop, so older devices still use
            // the earlier call.
            if ((int)Android.OS.Build.VERSION.SdkInt >= 24)
                view.StartDragAndDrop(data, shadowBuilder, temporalObject, 0);
            else
                view.StartDrag(data, shadowBuilder, temporalObject, 0);

            // Returning true consumes the long click, so no regular item click follows it.
            return true;
        }

        public bool OnDrag(View v, DragEvent e)
        {
            var action = e.Action;
            switch (action)
            {    

                case DragAction.Drop:
                    TemporalObject o = (TemporalObject)e.LocalState;
                    View view = o.View;
                    var item = o.Item;

                    //ORIGIN VIEW
                    var owner = (ListView)view.Parent;//initial parent listview
                    // Unwraps a header/footer wrapper so that the underlying BaseAdapter is the
                    // one refreshed.
                    var myAdapter = owner.Adapter is IWrapperListAdapter ? ((IWrapperListAdapter)owner.Adapter).WrappedAdapter as BaseAdapter : (BaseAdapter)owner.Adapter;

                    //DESTINATION VIEW
                    var destinationListView = Control; //listview where we want the item to be dropped.
                    var destinationAdapter = destinationListView.Adapter is IWrapperListAdapter ? ((IWrapperListAdapter)destinationListView.Adapter).WrappedAdapter as BaseAdapter : (BaseAdapter)destinationListView.Adapter;

                    if (ListMap.ContainsKey(owner.Id.ToString()))
                    {
                        if (ListMap.ContainsKey(destinationListView.Id.ToString()))
                        {
                            var itemsSourceOwnerList = ListMap[owner.Id.ToString()];
                            var itemsSourceDestinationList = ListMap[destinationListView.Id.ToString()];

                            //check if item really in the origin
                            if (itemsSourceOwnerList.Contains(item))
                            {

                                itemsSourceOwnerList.Remove(item);

                                // Unlike ItemDragListener, a drop on the list itself appends the
                                // item at the end instead of inserting it at a row position.
                                itemsSourceDestinationList.Add(item);

                                MessagingCenter.Send<DragAndDropListViewRenderer>(this, "ItemDrag"); // item draged

                            }

                            // Both adapters refresh even when the item was not found in the origin
                            // list.
                            destinationAdapter.NotifyDataSetChanged();
                            myAdapter.NotifyDataSetChanged();
                        }
                    }

                    break;
            }
            return true;
        }

        protected override void Dispose(bool disposing)
        {
            if (Control != null)
            {
                // Removes this list's ItemsSource from ListMap before the base class releases the
                // control.
                ListMap.Remove(Control.Id.ToString());
            }

            base.Dispose(disposing);
        }
    }
}
