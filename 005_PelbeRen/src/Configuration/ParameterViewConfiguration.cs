using System;
using System.Collections.Generic;
using PelbeRen.Data;

namespace PelbeRen.Configuration
{
    /// <summary>
    /// How one setting is shown on the configuration screens: label, template, screen, visibility
    /// and the ids of the settings whose visibility follows it (0 = none). Saved with the setting.
    /// </summary>
    public class ParameterViewConfiguration
    {
        public string Text { get; set; }
        public string Description { get; set; } = "";
        public bool IsVisible { get; set; } = true;
        public bool IsEnabled { get; set; } = true;
        public bool HasDependencies { get; set; }
        public int IsVisibleDependencies { get; set; }
        public int IsNegativeVisibleDependencies { get; set; }
        public ParameterTemplate ParameterTemplate { get; set; }
        public ConfigurationViews PlacedOnView { get; set; }
        /// <summary>Choices of a picker setting as id/name pairs (the warehouses).</summary>
        public List<CustomKeyValuePair<int, string>> PairsList { get; set; } = new List<CustomKeyValuePair<int, string>>();
        /// <summary>Names shown by a picker or radio setting; the setting's Value is the chosen index.</summary>
        public List<string> ItemSource { get; set; } = new List<string>();

        /// <summary>Raised by the switch row when the user toggles the setting.</summary>
        public event Action<ParameterObject> ItemClicked;

        public void OnItemClicked(ParameterObject item) => ItemClicked?.Invoke(item);
    }
}
