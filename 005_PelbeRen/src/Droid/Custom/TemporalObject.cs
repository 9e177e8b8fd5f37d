/*
 * Java object that carries a dragged item together with its origin view, so both can travel as
 * Android drag local state.
 */
using Android.Views;

using Java.Lang;

namespace PelbeRen.Droid.Custom
{
    public class TemporalObject : Object
    {
        public object Item { get; private set; }
        public View View { get; private set; }

        public TemporalObject(View v, object i)
        {
            View = v;
            Item = i;
        }
    }
}
