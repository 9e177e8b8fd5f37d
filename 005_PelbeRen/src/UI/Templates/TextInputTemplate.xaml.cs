/*
 * A list cell whose view tree is built from its compiled XAML markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PelbeRen.UI.Templates
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class TextInputTemplate : ViewCell
	{
		public TextInputTemplate ()
		{
			// Without this call, the XAML-defined content is never created and the cell stays
			// empty.
			InitializeComponent ();
		}
	}
}
