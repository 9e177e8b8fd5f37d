using Xamarin.Forms;

namespace PelbeRen.UI.Controls
{
    /// <summary>
    /// List whose rows can be dragged to a new place; the dragging is done by its Android renderer
    /// (DragAndDropListViewRenderer), which sends "ItemDrag".
    /// </summary>
    public class DraggableListView : ListView
    {
    }

    /// <summary>A row of DraggableListView (DragAndDropViewCellRenderer starts the drag).</summary>
    public class DraggableViewCell : ViewCell
    {
    }

    /// <summary>Progress bar drawn by CustomProgressBarRenderer with the project's drawable.</summary>
    public class BetterProgressBar : ProgressBar
    {
    }
}
