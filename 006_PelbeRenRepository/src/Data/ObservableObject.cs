using System.Xml.Serialization;

namespace PelbeRen.Data
{
    /// <summary>
    /// Base of stored models and view models: SetProperty(ref field, value[, propertyName, onChanged])
    /// raises PropertyChanged only when the value changes. Taken from Refractored.MvvmHelpers; adds
    /// no public members, since settings are XML-serialised through it; its own XML type name keeps
    /// it apart from the base of the same name.
    /// </summary>
    [XmlType("PelbeRenObservableObject")]
    public class ObservableObject : MvvmHelpers.ObservableObject
    {
    }
}
