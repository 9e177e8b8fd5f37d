/*
 * Models settings parameters for XML storage. A ParameterObject holds one value of a fixed set of
 * types, plus its view configuration. A list value is made of DataStructureParameter entries.
 * Every setter goes through the base class's SetProperty.
 */
using PelbeRen.Repository.Models;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace PelbeRen.Configuration
{
    /// <summary>
    /// One entry of a list-valued parameter; its Length is held as a string, not a number.
    /// </summary>
    public class DataStructureParameter: BaseDataObject
    {
        private string _name;
        private string _value;
        private string _length;
        private int _ordinalNumber;

        public string Name
        {
            get => _name;
            set => SetProperty(ref _name, value);
        }

        public string Value
        {
            get => _value;
            set => SetProperty(ref _value, value);
        }

        public string Length
        {
            get => _length;
            set => SetProperty(ref _length, value);
        }

        public int OrdinalNumber
        {
            get => _ordinalNumber;
            set => SetProperty(ref _ordinalNumber, value);
        }
    }

    public class ParameterObject: BaseDataObject
    {
        /// <summary>
        /// Starts empty (a bare object would stop the XML reader from reading a list value back).
        /// </summary>
        private object _value;
        private ParameterViewConfiguration _parameterViewConfiguration;

        /// <summary>
        /// The element name records the value's runtime type: a List&lt;DataStructureParameter&gt;
        /// is written as DataStructureParameters, an int as int, and reading maps each name back to
        /// its type, so XmlSerializer cannot write a value of any other type.
        /// </summary>
        [XmlElement("DataStructureParameters", typeof(List<DataStructureParameter>))]
        [XmlElement("string", typeof(string))]
        [XmlElement("int", typeof(int))]
        [XmlElement("bool", typeof(bool))]
        public object Value
        {
            get => _value;
            set => SetProperty(ref _value, value);
        }
        /// <summary>
        /// Written as its own named element, beside whichever element carries Value.
        /// </summary>
        [XmlElement("ParameterViewConfiguration", typeof(ParameterViewConfiguration))]
        public ParameterViewConfiguration ParameterViewConfiguration
        {
            get => _parameterViewConfiguration;
            set => SetProperty(ref _parameterViewConfiguration, value);
        }
    }
}
