/*
 * Configures which fields make up received documents and which separator they use. It gives the
 * base class the full field catalogue from the constant service. The current field list comes from
 * the container and falls back to the active profile when the container has none. The constructor
 * hooks ChangeSeparatorValue and then seeds SelectedIndex from the stored download separator.
 * Saving writes fields and separator into both the profile and the container, then runs the base
 * save.
 */
using PelbeRen.Configuration;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace PelbeRen.PresentationLayer.Configuration.ViewModels.Documents
{
    class DocumentsRecievedDataViewModel : SendedReceivedDataViewModel
    {
        /// <summary>
        /// Defaults to false, so length editing is off and ordinal numbers are shown.
        /// </summary>
        public DocumentsRecievedDataViewModel(bool letToSettingFieldsLength = false) : base(letToSettingFieldsLength)
        {
            Title = "Dokumenty - dane odbierane";

            OnSelectedIndexChanged += ChangeSeparatorValue;
            // Setting SelectedIndex directly does not raise OnSelectedIndexChanged (only
            // OnCheckedChanged does), so this seed is not written back.
            SelectedIndex = (int)ParametersContainer.Instance.DocumentsDownloadSeparator.Value;
        }

        protected override async Task<ParameterObject> GetAllPossibleData()
        {
            return await Task.FromResult(ConstantParametersService.DocumentReceivedData);
        }

        protected override ParameterObject GetData()
        {
            return ParametersContainer.DocumentsReceivedData;
        }

        protected override ParameterObject GetProfile()
        {
            // The Profile value is used directly as a zero-based index into ProfilesList.
            var profileId = (int)ParametersContainer.Instance.Profile.Value;

            if (ParametersContainer.Instance.DocumentsReceivedData == null)
            {
                return Profiles.ProfilesList.ElementAt(profileId).DocumentReceivedData; ;
            }
            else
            {
                return ParametersContainer.Instance.DocumentsReceivedData;
            }
        }

        protected override async Task ExecuteSaveParametersCommand()
        {
            // The +1 here and the -1 below cancel out. For example, Profile 2 gives profileId 3,
            // which selects ElementAt(2).
            var profileId = (int)ParametersContainer.Instance.Profile.Value + 1;

            var item = new List<DataStructureParameter>(DataStructureParameters);
            var _item = new List<DataStructureParameter>(AllPossibleDataStructureParameters);
            // The profile list gets the used fields followed by the unused ones. Loading keeps
            // only entries with OrdinalNumber above 0, so unused entries with ordinal 0 are left
            // out again.
            item.AddRange(_item);

            Profiles.ProfilesList.ElementAt(profileId - 1).DocumentReceivedData.Value = new List<DataStructureParameter>(item);
            Profiles.ProfilesList.ElementAt(profileId - 1).DocumentsDownloadSeparator = (int)ParametersContainer.Instance.DocumentsDownloadSeparator.Value;

            // The container stores only the used fields, as a list copy taken at save time.
            ParametersContainer.DocumentsReceivedData.Value = DataStructureParameters.ToList();

            await base.ExecuteSaveParametersCommand();
        }

        public void ChangeSeparatorValue(object sender, EventArgs e)
        {
            ParametersContainer.Instance.DocumentsDownloadSeparator.Value = SelectedIndex;
        }
    }
}
