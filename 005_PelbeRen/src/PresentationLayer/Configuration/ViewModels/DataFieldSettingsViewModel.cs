/*
 * Backs the settings page for a single data field: the field itself, its name as the title, and
 * whether its length may be edited. Deleting is not done here. The command publishes
 * "DeleteDataStructureParameter" with the field through MessagingCenter, and subscribed
 * SendedReceivedDataViewModel instances move the field out of their used list.
 */
using System;
using System.Threading.Tasks;
using PelbeRen.Configuration;
using PelbeRen.PresentationLayer.ViewModels;
using Xamarin.Forms;

namespace PelbeRen.PresentationLayer.Configuration.ViewModels
{
    public class DataFieldSettingsViewModel : BaseViewModel
    {
        public DataStructureParameter DataStructureParameter { get; set; }
        public Command DeleteItemCommand { get; set; }

        /// <summary>
        /// Starts as true, but the constructor always overwrites it with its argument.
        /// </summary>
        bool letToSettingFieldsLength = true;
        public bool LetToSettingFieldsLength
        {
            get => letToSettingFieldsLength;
            set
            {
                SetProperty(ref letToSettingFieldsLength, value);
            }
        }

        public DataFieldSettingsViewModel(DataStructureParameter dataStructureParameter, bool letToSettingFieldsLength)
        {
            LetToSettingFieldsLength = letToSettingFieldsLength;
            Title = dataStructureParameter.Name;
            DataStructureParameter = dataStructureParameter;
            DeleteItemCommand = new Command(async () => await ExecuteDeleteItemCommand());
        }

        async Task ExecuteDeleteItemCommand()
        {
            if (IsBusy)
                return;

            IsBusy = true;

            try
            {
                // Subscribers run during this Send call, before IsBusy is cleared in finally.
                MessagingCenter.Send(this, "DeleteDataStructureParameter", DataStructureParameter);
            }
            catch (Exception ex)
            {
                System.Diagnostics.Debug.WriteLine(ex);
                await WarninigMessage("Unable to load items", "Błąd");
            }
            finally
            {
                IsBusy = false;
            }
        }
    }
}
