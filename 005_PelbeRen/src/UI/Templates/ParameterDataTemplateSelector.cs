/*
 * Chooses the cell template for each parameter row from the ParameterTemplate value in the item's
 * view configuration. The six DataTemplate instances are created once per selector and reused for
 * every item it handles.
 */
using PelbeRen.Configuration;
using Xamarin.Forms;

namespace PelbeRen.UI.Templates
{
    class ParameterDataTemplateSelector : DataTemplateSelector
    {
        DataTemplate _switchTemplate = new DataTemplate(typeof(SwitchTemplate));
        DataTemplate _textInput = new DataTemplate(typeof(TextInputTemplate));
        DataTemplate _textInputOnlyNumbers = new DataTemplate(typeof(TextInputOnlyNumbersTemplate));
        DataTemplate _displayText = new DataTemplate(typeof(DisplayTextTemplate));
        DataTemplate _radioButton = new DataTemplate(typeof(RadioButtonTemplate));
        DataTemplate _picker = new DataTemplate(typeof(PickerTemplate));

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            // The item must be a ParameterObject with a view configuration. Otherwise the as-cast
            // yields null and reading its configuration throws.
            ParameterObject p = item as ParameterObject;
            DataTemplate temp = null;
            switch(p.ParameterViewConfiguration.ParameterTemplate)
            {
                case ParameterTemplate.Switch:
                    temp = _switchTemplate;
                    break;
                case ParameterTemplate.TextInput:
                    temp = _textInput;
                    break;
                case ParameterTemplate.TextInputOnlyNumbers:
                    temp = _textInputOnlyNumbers;
                    break;
                case ParameterTemplate.DisplayText:
                    temp = _displayText;
                    break;
                case ParameterTemplate.RadioButton:
                    temp = _radioButton;
                    break;
                case ParameterTemplate.Picker:
                    temp = _picker;
                    break;
                // Any enum value without its own case falls back to the switch template.
                default:
                    temp = _switchTemplate;
                    break;
            }
            return temp;
        }
    }
}
