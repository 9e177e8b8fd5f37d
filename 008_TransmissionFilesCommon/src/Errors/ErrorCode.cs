/*
 * Holds the single process exit status. ErrorCode is a lazily created singleton that keeps the
 * first Error passed to Set and reports it as an integer through GetCode, so later failures cannot
 * overwrite that first cause.
 */
namespace TransmissionFiles.Common.Errors
{
    /// <summary>
    /// These values are returned as exit codes. Explicit numbers leave gaps at 4-5, 9-10 and 15,
    /// and each following member continues from the explicit one: Timeout is 12, UnknownError is
    /// 19. Inserting a member shifts every later code.
    /// </summary>
    public enum Error
    { 
        NoError,
        CantStartListenOnPort,
        TransmissionInterrupt,

        CantOpenCreateFile = 6,
        ErrorOccuredWhileTransmission,
        CantWriteReadFile,
        UnknownIncorrectParameterFromCommandLine = 11,
        Timeout,
        FileIsTooBigForRemoteDevice,
        NotEnoughSpaceOnDisk,
        AddressIpOrPortValueIsNotValid = 16,
        CantConnectToDevice,
        FileToUploadNotExist,
        UnknownError,
        UserCancel = 3,

        // The names 001 and 009 set for the members above.
        ConnectingToServerTimeout = Timeout, CONNECTING_TIMEOUT_IS_OVER = Timeout,
        ErrorDuringCreateServerOnGivenPort = CantStartListenOnPort, ServerStartProblem = CantStartListenOnPort,
        UnableToInitInstance = AddressIpOrPortValueIsNotValid, PARAMETERS_VALUE_IS_NOT_VALID = AddressIpOrPortValueIsNotValid, ServerErrorPortWrongRange = AddressIpOrPortValueIsNotValid,
        ProblemWhileTryingToReadFile = FileToUploadNotExist,
        ClientDisconnected = TransmissionInterrupt,
        TransmissionError1 = CantOpenCreateFile, TransmissionError3 = CantWriteReadFile,
        Exception = UnknownError,
        USER_CANCEL_CONNECTING = CantConnectToDevice,
        ConnectingBreak = UserCancel, UserCloseDownloader = UserCancel, USER_CANCEL_OPERATION = UserCancel
       
    }
    public class ErrorCode
    {
        private static ErrorCode _errorCodeInstance;

        private Error _error;

        private bool errorWasSetted;

        private ErrorCode()
        {
            _error = Error.NoError;
            errorWasSetted = false;
        }
        /// <summary>
        /// Creates the instance on first use and returns that same object afterwards, so every
        /// caller shares one error state.
        /// </summary>
        public static ErrorCode GetInstance()
        {
            if (_errorCodeInstance == null)
            {
                _errorCodeInstance = new ErrorCode();
            }
            return _errorCodeInstance;
        }

        /// <summary>
        /// Only the first call takes effect, even when it passes NoError. After Set(Timeout), a
        /// later Set(UserCancel) is ignored and GetCode stays 12.
        /// </summary>
        public void Set(Error error)
        {
            if (!errorWasSetted)
            {
                _error = error;
                errorWasSetted = true;
            }
        }

        /// <summary>
        /// Returns the enum's number, or 0 when Set was never called. Aliases give no distinct
        /// codes, so Set(ClientDisconnected) reports 2.
        /// </summary>
        public int GetCode()
        {
            return (int)_error;
        }


    }
}
