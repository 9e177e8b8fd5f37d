using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using PelbeRen.UI.Controls.CutsomRadioButton;
using Xamarin.Forms;

namespace PelbeRen.UI.Controls
{
    /// <summary>
    /// Group of radio buttons made from ItemsSource, one per item (its text); the button at
    /// SelectedIndex is checked. Checking a button unchecks the others, sets SelectedIndex and raises
    /// CheckedChanged with the button as sender and its Id (position) as argument.
    /// </summary>
    public class BindableRadioGroup : StackLayout
    {
        public static readonly BindableProperty ItemsSourceProperty =
            BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(BindableRadioGroup), null, propertyChanged: (b, o, n) => ((BindableRadioGroup)b).Build());

        public static readonly BindableProperty SelectedIndexProperty =
            BindableProperty.Create(nameof(SelectedIndex), typeof(int), typeof(BindableRadioGroup), -1, BindingMode.TwoWay, propertyChanged: (b, o, n) => ((BindableRadioGroup)b).Select((int)n));

        public List<CustomRadioButton> rads = new List<CustomRadioButton>();

        public event EventHandler<int> CheckedChanged;

        public IEnumerable ItemsSource
        {
            get => (IEnumerable)GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }

        public int SelectedIndex
        {
            get => (int)GetValue(SelectedIndexProperty);
            set => SetValue(SelectedIndexProperty, value);
        }

        void Build()
        {
            foreach (var rad in rads)
                rad.PropertyChanged -= OnRadioChanged;
            rads = new List<CustomRadioButton>();
            Children.Clear();
            if (ItemsSource == null)
                return;
            int id = 0;
            foreach (var item in ItemsSource)
            {
                var rad = new CustomRadioButton { Id = id, Text = item?.ToString(), Checked = id == SelectedIndex };
                id++;
                rad.PropertyChanged += OnRadioChanged;
                rads.Add(rad);
                Children.Add(rad);
            }
        }

        /// <summary>Checks the button at index and unchecks the others (no event).</summary>
        void Select(int index)
        {
            foreach (var rad in rads)
                rad.Checked = rad.Id == index;
        }

        void OnRadioChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            var rad = (CustomRadioButton)sender;
            if (e.PropertyName != CustomRadioButton.CheckedProperty.PropertyName || !rad.Checked || SelectedIndex == rad.Id)
                return;
            SelectedIndex = rad.Id;
            CheckedChanged?.Invoke(rad, rad.Id);
        }
    }
}
