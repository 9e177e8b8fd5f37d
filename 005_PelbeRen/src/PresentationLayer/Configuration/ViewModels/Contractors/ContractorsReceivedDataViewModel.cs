/*
 * Configures which contractor fields are received, on top of the base view model's selected and
 * possible field lists. The constructor links the picker index to the contractor download
 * separator. Saving stores the chosen fields and separator in the active profile, then calls the
 * base save.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using PelbeRen.Configuration;
using Xamarin.Forms;
using static PelbeRen.Configuration.ConstantParametersService;

namespace PelbeRen.PresentationLayer.Configuration.ViewModels.Contractors
{
    class ContractorsReceivedDataViewModel : SendedReceivedDataViewModel
    {
        public ContractorsReceivedDataViewModel(bool letToSettingFieldsLength = false) : base(letToSettingFieldsLength)
        {
            this.Title = "Kontrahenci - dane odbierane";
            this.OnSelectedIndexChanged += ChangeSeparatorValue;
            // The separator value is cast straight to a picker index, so each separator value maps
            // onto one list position.
            this.SelectedIndex = (int)ParametersContainer.Instance.ContractorDownloadSeparator.Value;
        }

        protected override async Task<ParameterObject> GetAllPossibleData()
        {
            return await Task.FromResult(ConstantParametersService.ContractorReceivedData);
        }

        protected override ParameterObject GetData()
        {
            return ParametersContainer.ContractorReceivedData;
        }

        protected override ParameterObject GetProfile()
        {
            int profileNumber = (int)ParametersContainer.Instance.Profile.Value;

            // When the container has no received-data setting yet, the active profile's defaults
            // are used, with Profile.Value as a zero-based list index.
            if (ParametersContainer.Instance.ContractorReceivedData == null)
            {
                return Profiles.ProfilesList.ElementAt(profileNumber).ContractorReceivedData;
            }
            return ParametersContainer.Instance.ContractorReceivedData;
        }

        protected override Task ExecuteSaveParametersCommand()
        {
            // The added 1 is taken away again below, so the profile index matches GetProfile.
            int profileNumber = (int)ParametersContainer.Instance.Profile.Value + 1;

            // Copies keep the view model's lists unchanged. The profile stores the selected fields
            // first, then all possible fields: 2 selected and 5 possible give 7 entries.
            List<DataStructureParameter> previousData = new List<DataStructureParameter>(this.DataStructureParameters);
            List<DataStructureParameter> allPossibleData = new List<DataStructureParameter>(this.AllPossibleDataStructureParameters);
            previousData.AddRange(allPossibleData);

            Profiles.ProfilesList.ElementAt(profileNumber - 1).ContractorReceivedData.Value = new List<DataStructureParameter>(previousData);
            Profiles.ProfilesList.ElementAt(profileNumber - 1).ContractorDownloadSeparator = (int)ParametersContainer.Instance.ContractorDownloadSeparator.Value;

            // Unlike the profile, the container keeps only the selected fields.
            ParametersContainer.ContractorReceivedData.Value = this.DataStructureParameters.ToList();

            return base.ExecuteSaveParametersCommand();
        }

        public void ChangeSeparatorValue(object sender, System.EventArgs e)
        {
            // This stores the picker index as the separator value, the reverse of the
            // constructor's cast.
            ParametersContainer.Instance.ContractorDownloadSeparator.Value = SelectedIndex;
        }
    }
}
