/*
 * Builds a tabbed page whose tabs depend on settings: a documents list unless the customization
 * code matches one value, a completion list or a no-permissions page chosen by license, and a
 * get-documents page. Each time the page appears it selects a tab from a stored tab number, then
 * broadcasts a "Documents" message.
 */
using PelbeRen.PresentationLayer.Completion.Views;
using PelbeRen.PresentationLayer.Documents.DocumentsList;
using PelbeRen.PresentationLayer.Documents.GetDocuments;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using PelbeRen.Configuration;

namespace PelbeRen.PresentationLayer.Documents.DocumentsMainView
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DocumentsMainPage : TabbedPage
    {
        /// <summary>
        /// Child pages are created once and reused, so OnAppearing selects the same instances that
        /// AddChildren added.
        /// </summary>
        DocumentsListView documentsList = new DocumentsListView();
        CompletionListPage completionListPage = new CompletionListPage();
        CompletionNoPermissionsPage completionNoPermissionsPage = new CompletionNoPermissionsPage();
        GetDocumentsPage getDocumentsPage = new GetDocumentsPage();
        public DocumentsMainPage()
        {
            InitializeComponent();
            AddChildren();
        }

        private void AddChildren()
        {
            if (TempSettings.CustomizationCode != "7120202129")
            {
                Children.Add(documentsList);
            }
            // A BASIC license gets the no-permissions page in place of the completion list.
            if (TempSettings.NoviLic == NoviLicense.BASIC)
            {
                Children.Add(completionNoPermissionsPage);
            }
            else
            {
                Children.Add(completionListPage); 
            }
            Children.Add(getDocumentsPage);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            try
            {
                // Values 2 and 3 both select the license-dependent completion tab; 1 and any other
                // value select the documents list.
                switch (TempSettings.DocumentTabPage)
                {
                    case 1:
                        CurrentPage = documentsList;
                        break;
                    case 2:
                        CurrentPage = (NoviLicense.BASIC == TempSettings.NoviLic) ? (ContentPage) completionNoPermissionsPage : completionListPage;
                        break;
                    case 3:
                        CurrentPage = (NoviLicense.BASIC == TempSettings.NoviLic) ? (ContentPage) completionNoPermissionsPage : completionListPage;
                        break;
                    default:
                        CurrentPage = documentsList;
                        break;
                }
            }
            catch
            {
                
            }
            // Sent even if tab selection threw, because the catch above swallows the exception.
            MessagingCenter.Send(this, "Documents");
        }
    }
}
