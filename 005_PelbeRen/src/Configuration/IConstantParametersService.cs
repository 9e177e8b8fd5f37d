/*
 * Declares a read-only service that exposes four ParameterObject values. It also declares the
 * enums for transmission protocol, license level, parameter input template and configuration view.
 */
using PelbeRen.Repository;

namespace PelbeRen.Configuration
{
    public interface IConstantParametersService
    {
        ParameterObject ProductReceivedData { get; }
        ParameterObject DocumentsSendedData { get; }
        ParameterObject DocumentReceivedData { get; }
        ParameterObject ContractorReceivedData { get; }
    }

    public enum TransmissionControlProtocol
    {
        BT,
        TCP,
        Default
    }

    public enum NoviLicense
    {
        /// <summary>
        /// Only NoviLicense has explicit numbers, DEMO 0 through EXPAND 4, so its stored values
        /// stay fixed even if members are reordered.
        /// </summary>
        DEMO = 0,
        TEST = 1,
        BASIC = 2,
        FULL = 3,
        EXPAND = 4
    }

    public enum ParameterTemplate
    {
        Switch,
        TextInput,
        TextInputOnlyNumbers,
        Others,
        DisplayText,
        RadioButton,
        Picker
    }

    public enum ConfigurationViews
    {
        Documents,
        Transmission,
        Statistic,
        Diagnostic,
        Info,
        NoView
    }
}
