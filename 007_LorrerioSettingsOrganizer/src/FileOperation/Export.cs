using System;
using System.IO;
using System.Xml.Serialization;

namespace Lorrerio.SettingsOrganizer.FileOperation
{
    class Export
    {
        public static void ToXml<T>(T objectToWrite) where T : new()
        {
            TextWriter tw = null;
            // Errors are passed on to the caller; a failed write can still leave the file
            // truncated or partly written.
            try
            {
                XmlSerializer serializer = new XmlSerializer(typeof(T));
                // Passing false overwrites the whole file rather than appending.
                tw = new StreamWriter(SettingsFile.Name, false);
                serializer.Serialize(tw, objectToWrite);
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                // Closing in finally releases the file even when serialization fails.
                if (tw != null)
                {
                    tw.Close();
                }
            }
        }

    }
}
