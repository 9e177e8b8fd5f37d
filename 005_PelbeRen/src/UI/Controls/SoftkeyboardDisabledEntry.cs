using Xamarin.Forms;

namespace PelbeRen.UI.Controls
{
    /// <summary>
    /// Entry for scanner input: its Android renderer (SoftkeyboardDisabledEntryRenderer) keeps the
    /// on-screen keyboard hidden when it takes focus.
    /// </summary>
    public class SoftkeyboardDisabledEntry : Entry
    {
    }
}
