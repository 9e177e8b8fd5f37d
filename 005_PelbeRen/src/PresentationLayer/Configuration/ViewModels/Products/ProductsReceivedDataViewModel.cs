/*
 * Settings screen model for the product received-data layout, built on
 * SendedReceivedDataViewModel. It reads and writes ParametersContainer and the profile list. The
 * constructor links the separator selection to the stored ProductsDownloadSeparator value.
 * GetProfile prefers the container's current setting and otherwise falls back to the active
 * profile's. Saving updates the active profile and the container, then hands off to the base save.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using PelbeRen.Configuration;
using PelbeRen.PresentationLayer.Configuration.ViewModels;

namespace PelbeRen.PresentationLayer.Configuration.ViewModels.Products
{
    internal class ProductsReceivedDataViewModel : SendedReceivedDataViewModel
    {
        public ProductsReceivedDataViewModel(bool letToSettingFieldsLength=false)
            :base(letToSettingFieldsLength)
        {
            Title = "Towary - Dane odbierane";

            OnSelectedIndexChanged += ChangeSeparatorValue;
            // The handler is subscribed before this assignment. If the base raises
            // OnSelectedIndexChanged here, the handler only writes the same stored value back.
            SelectedIndex = (int)ParametersContainer.Instance.ProductsDownloadSeparator.Value;
        }

        protected override async Task<ParameterObject> GetAllPossibleData()
        {
            return  await Task.FromResult<ParameterObject>(ConstantParametersService.ProductReceivedData);
        }

        protected override ParameterObject GetData()
        {
           return ParametersContainer.ProductsReceivedData;
        }

        protected override ParameterObject GetProfile()
        {
            // The Profile value is a zero-based index into ProfilesList, so a value of 0 selects
            // the first profile.
            int profile = (int)ParametersContainer.Instance.Profile.Value;
            // When the container has no received-data setting yet, the active profile's setting is
            // returned instead.
            if (ParametersContainer.Instance.ProductsReceivedData == null)
                return Profiles.ProfilesList.ElementAt(profile).ProductReceivedData;
            else
                return ParametersContainer.Instance.ProductsReceivedData;
        }

        protected override Task ExecuteSaveParametersCommand()
        {
            // The +1 here is undone by the -1 below, so both lines address the same zero-based
            // profile as GetProfile.
            int profile = (int)ParametersContainer.Instance.Profile.Value + 1;
            List<DataStructureParameter> dataStructureParameters1 = new List<DataStructureParameter>(DataStructureParameters);
            List<DataStructureParameter> dataStructureParameters2 = new List<DataStructureParameter>(AllPossibleDataStructureParameters);

            // Selected fields come first, followed by the remaining available ones. For example,
            // selected [A,B] and available [C] store [A,B,C] in the profile, while the container
            // receives only [A,B].
            dataStructureParameters1.AddRange(dataStructureParameters2);
            
            Profiles.ProfilesList.ElementAt(profile - 1).ProductReceivedData.Value = new List<DataStructureParameter>(dataStructureParameters1);
            Profiles.ProfilesList.ElementAt(profile - 1).ProductsDownloadSeparator = (int)ParametersContainer.Instance.ProductsDownloadSeparator.Value;
            ParametersContainer.ProductsReceivedData.Value = DataStructureParameters.ToList();
            // The base save runs only after both the profile and the container have been updated.
            return base.ExecuteSaveParametersCommand();
        }

        public void ChangeSeparatorValue(object sender, System.EventArgs e)
        {
            // The separator is stored as the selected list position itself.
            ParametersContainer.Instance.ProductsDownloadSeparator.Value = SelectedIndex;
        }
    }
}
