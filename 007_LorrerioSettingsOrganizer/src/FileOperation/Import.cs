/*
 * Reads a T back from the XML file at SettingsFile.Name, so that path must already be set before
 * the call.
 */
using System.IO;
using System.Xml.Serialization;

namespace Lorrerio.SettingsOrganizer.FileOperation
{
    class Import
    {
        public static T FromXml<T>() where T : new()
        {
            TextReader reader = null;
            try
            {
                var serializer = new XmlSerializer(typeof(T));
                reader = new StreamReader(SettingsFile.Name);
                return (T)serializer.Deserialize(reader);
            }
            catch
            {
                // Any failure, such as a missing file, unparsable XML or an unset path, yields a
                // new default T instead of an error.
                return new T();
            }
            finally
            {
                if (reader != null)
                {
                    reader.Close();
                }

            }
        }
    }
}
