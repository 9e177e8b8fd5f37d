/*
 * Holds an active label name and a list of image cells, with both properties writing through the
 * base view model's SetProperty.
 */
using System.Collections.Generic;
using Xamarin.Forms;
using PelbeRen.PresentationLayer.ViewModels;

namespace PelbeRen.PresentationLayer.Printers
{
    public class LabelsViewModel : BaseViewModel
    {
        string activeLabel;
        List<ImageCell> lLabels;


        /// <summary>
        /// Nothing is initialized here, so LLabels stays null and ActiveLabel null until a caller
        /// assigns them.
        /// </summary>
        public LabelsViewModel()
        {

        }

        public string ActiveLabel
        {
            get { return activeLabel; }
            set { SetProperty(ref activeLabel, value); }
        }

        public List<ImageCell> LLabels
        {
            get { return lLabels; }
            set { SetProperty(ref lLabels, value); }
        }
    }
}
