/*
 * Runs the startup check that the file to upload exists. When it does not, it records
 * ProblemWhileTryingToReadFile as the shared error code and reports the missing-file message
 * through the ErrorInformer.
 */
using TransmissionFiles.Common;
using TransmissionFiles.Common.Errors;
using TransmissionFiles.Common.Interfaces;

namespace Uploader.Initialization
{
    public class Initializer:IUploaderProcedure
    {
        private bool _shouldDo = true;
        private ErrorInformer _errorInformer;

        public Initializer(ErrorInformer errorInformer)
        {
            this._errorInformer = errorInformer;
        }

        public void Start()
        {
            if (this._shouldDo)
                this.CheckIfFileToSendExist();
        }

        /// <summary>
        /// Only stops a later Start from checking; nothing resets the flag afterwards.
        /// </summary>
        public void Stop()
        {
            this._shouldDo = false;
        }

        private void CheckIfFileToSendExist()
        {
            if (!new CheckIfFileExist(Params.UploaderParameters.UploadPath).Check())
            {
                // The code is set before the error is reported, so observers of ErrorOccurred can
                // already read it.
                ErrorCode.GetInstance().Set(Error.ProblemWhileTryingToReadFile);
                this._errorInformer.Invoke(Messages.FILE_TO_UPLOAD_NOT_EXIST);
            }
        }
    }
}
