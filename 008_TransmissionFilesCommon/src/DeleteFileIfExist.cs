/*
 * Removes the named file, if present, as a side effect of construction; the created object keeps
 * no state. Exceptions from File.Delete, such as for a file in use, escape from the constructor
 * call.
 */
using System.IO;
namespace TransmissionFiles.Common
{
    public class DeleteFileIfExist
    {
        public DeleteFileIfExist(string fileName)
        {
            Do(fileName);
        }

        private void Do(string fileName)
        {
            if (CheckIfFileExist(fileName))
            {
                DeleteFile(fileName);
            }
        }

        private void DeleteFile(string fileName)
        {
            File.Delete(fileName);
        }
        private bool CheckIfFileExist(string fileName)
        {
            return File.Exists(fileName);
        }
    }
}
