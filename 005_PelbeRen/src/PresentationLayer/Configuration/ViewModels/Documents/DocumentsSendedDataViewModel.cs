/*
 * Configures which fields make up sent documents and which separator they use. It gives the base
 * class the full sent-field catalogue from the constant service. The current field list comes from
 * the container and falls back to the active profile when the container has none. The constructor
 * hooks ChangeSeparatorValue and then seeds SelectedIndex from the stored upload separator. Saving
 * writes fields and separator into both the profile and the container, then runs the base save.
 */
using PelbeRen.Configuration;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace PelbeRen.PresentationLayer.Configuration.ViewModels.Documents
{
    class DocumentsSendedDataViewModel : SendedReceivedDataViewModel
    {
        /// <summary>
        /// Defaults to true, so field lengths can be edited and ordinal numbers are hidden.
        /// </summary>
        public DocumentsSendedDataViewModel(bool letToSettingFieldsLength = true) : base(letToSettingFieldsLength)
        {
            Title = "Dokumenty - Dane wysyłane";

            OnSelectedIndexChanged += ChangeSeparatorValue;
            // Setting SelectedIndex directly does not raise OnSelectedIndexChanged, so this seed
            // is not written back to the parameter.
            SelectedIndex = (int)ParametersContainer.Instance.DocumentsUploadSeparator.Value;
        }

        protected override async Task<ParameterObject> GetAllPossibleData()
        {
            return await Task.FromResult(ConstantParametersService.DocumentsSendedData);
        }

        protected override ParameterObject GetData()
        {
            return ParametersContainer.DocumentsSendedData;
        }

        protected override ParameterObject GetProfile()
        {
            // The Profile value serves as a zero-based index into ProfilesList.
            var profileId = (int)ParametersContainer.Instance.Profile.Value;

            if (ParametersContainer.Instance.DocumentsSendedData == null)
            {
                return Profiles.ProfilesList.ElementAt(profileId).DocumentsSendedData; ;
            }
            else
            {
                return ParametersContainer.Instance.DocumentsSendedData;
            }
        }

        protected override async Task ExecuteSaveParametersCommand()
        {
            // The +1 here and the -1 below cancel out. For example, Profile 0 gives profileId 1,
            // which selects ElementAt(0).
            var profileId = (int)ParametersContainer.Instance.Profile.Value + 1;

            var item = new List<DataStructureParameter>(DataStructureParameters);
            var _item = new List<DataStructureParameter>(AllPossibleDataStructureParameters);
            // Used fields come first, then unused ones. On load only entries with OrdinalNumber
            // above 0 are treated as used.
            item.AddRange(_item);

            Profiles.ProfilesList.ElementAt(profileId - 1).DocumentsSendedData.Value = new List<DataStructureParameter>(item);
            Profiles.ProfilesList.ElementAt(profileId - 1).DocumentsUploadSeparator = (int)ParametersContainer.Instance.DocumentsUploadSeparator.Value;

            // Only the used fields go into the container's parameter.
            ParametersContainer.DocumentsSendedData.Value = DataStructureParameters.ToList();

            await base.ExecuteSaveParametersCommand();
        }

        public void ChangeSeparatorValue(object sender, EventArgs e)
        {
            ParametersContainer.Instance.DocumentsUploadSeparator.Value = SelectedIndex;
        }
    }
}
