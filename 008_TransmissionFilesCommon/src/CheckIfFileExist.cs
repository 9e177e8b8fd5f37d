/*
 * Reports whether the file at the constructor's path exists; each Check call repeats File.Exists,
 * so a later call can give a different answer.
 */
using System.IO;

namespace TransmissionFiles.Common
{
    public class CheckIfFileExist
    {
        private string _path;

        public CheckIfFileExist(string path)
        {
            _path = path;
        }
        public bool Check()
        {
          
           return CheckIfExist();
           
        }

        private bool CheckIfExist()
        {
            return File.Exists(_path);
            
        }
    }
}
