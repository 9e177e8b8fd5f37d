/*
 * Declares an empty internal class with no fields, properties or methods.
 */
namespace PelbeRen.Configuration.ParameterContainers
{
    internal class DocumentsParameterContainer
    {
    }
}
