/*
 * Collects the Polish user-facing texts that the programs print to logs and message areas as
 * public static fields, plus one formatter for a file that blocks a download. The fields are not
 * readonly, so code anywhere can replace a text at run time, and later readers see the new one.
 */
namespace TransmissionFiles.Common
{
    public class Messages
    {
        public static string PORT_VALUE_IS_OUT_OF_RANGE = "Wartość portu jest z poza zakresu prawidłowych wartości";
        public static string ADDRESS_IP_IS_NOT_VALID = "Określono nieprawidłowy adres IP";
        public static string ADDRESS_IP_OR_PORT_VALUE_IS_NOT_VALID = "Adres IP lub numer portu są nieprawidłowe";
        /// <summary>
        /// Ends with a colon and space because the port number is appended after it; the failure
        /// text on the next line is built the same way.
        /// </summary>
        public static string TRYING_RUN_SERVER = "Próba rozpoczęcia nasłuchu na porcie: ";
        public static string ATTEMPT_TO_START_SERVER_FAILED = "Nie udało się rozpocząć nasłuchu na porcie: ";
        public static string NO_CLIENT_HAS_CONNECTED = "Nie nawiązano połączenia z klientem";
        public static string SERVER_STOPPED = "Nasłuchiwanie na porcie zostało zakończone";
        public static string START_LISTEN_FOR_CLIENT_COMMAND = "Rozpoczęto nasłuchiwanie na komendy klienta";
        /// <summary>
        /// This and the eight texts below it are the ones CommandToString.GetText returns, one per
        /// command.
        /// </summary>
        public static string READY_TO_SEND_FILE_SIZE = "Gotowy do wysłania rozmiaru pliku";
        public static string READY_TO_RECEIVE_FILE_SIZE = "Gotowy do odebrania rozmiaru pliku";
        public static string READY_TO_START_TRANSMISSION_UPLOAD = "Gotowy do rozpoczęcia transmisji wysyłania pliku";
        public static string READY_TO_START_TRANSMISSION_DOWNLOAD = "Gotowy do rozpoczęcia transmisji odbierania pliku";
        public static string FILE_SIZE_RECEIVED_CONFIRMATION = "Potwierdzenie otrzymania rozmiaru pliku";
        public static string READY_TO_RECEIVE_FILE = "Gotowy do odebrania pliku";
        public static string READY_TO_SEND_FILE = "Gotowy do wysłania pliku";
        public static string CLIENT_DISCONNECTED = "Klient rozłączony";
        public static string TRANSMISSION_COMPLETED = "Transmisja zakończona";
        /// <summary>
        /// Prefix that marks a log line as coming from the client side; SERVER below plays the same
        /// role for the server side.
        /// </summary>
        public static string CLIENT = "Klient: ";
        public static string ERROR_OCCURED_WHILE_WAITING_FOR_COMMAND = "Wystąpił błąd podczas oczekiwania na komendę";
        public static string ERROR_OCCURED_WHILE_SENDING_COMMAND = "Wystąpił błąd podczas wysyłania komendy";
        /// <summary>
        /// Prefix followed by the command just sent.
        /// </summary>
        public static string SENDED_COMMAND = "Wysłano komendę: ";
        public static string ERROR_OCCURED_WHILE_WAITING_FOR_RECEIVE_FILE_SIZE = "Wystąpił błąd podczas oczekiwania na otrzymanie rozmiaru pliku";
        public static string START_DOWNLOADING = "Rozpoczęto pobieranie";
        public static string END_RECEIVING_FILE = "Zakończono pobieranie pliku";
        public static string ERROR_OCCURED_WHILE_DOWNLOADING = "Wystąpił błąd podczas pobierania pliku";
        /// <summary>
        /// Prefix to which the exception's text is appended.
        /// </summary>
        public static string OCCURED_UNHANDLED_EXCEPTION = "Wystąpił nieobsługiwany wyjątek: ";
        public static string ERROR_OCCURED_WHILE_READING_PARAMETERS_FROM_FILE = "Wystąpił błąd podczas odczytywania parametrów z pliku.";
        public static string ERROR_OCCURED_WHILE_WRITING_PARAMETERS_TO_FILE = "Wystąpił błąd podczas zapisywania parametrów do pliku.";
        public static string ERROR_OCCURED_WHILE_WRTING_DOWNLOADED_FILE_TO_TEMPORARY_PATH = "Wystąpił błąd przy zapisie pobieranego pliku do tymczasowej lokalizacji";
        public static string ERROR_OCCURED_WHILE_WRTING_DOWNLOADED_FILE_TO_TARGET_PATH = "Wystąpił błąd przy zapisie pobieranego pliku do docelowej lokalizacji";
        public static string UNABLE_TO_COMMUNICATE_WITH_CONNECTED_CLIENT = "Nie można nawiązać komunikacji z połączonym klientem";
        public static string TRYING_CONNECT_TO_SERVER = "Próba połączenia z serwerem";
        public static string CANT_CONNECT_TO_SERVER = "Nie udało połączyć się z serwerem";
        public static string SERVER = "Server: ";
        /// <summary>
        /// Named in PascalCase, unlike its neighbours, so search for it by this exact name.
        /// </summary>
        public static string WrongConnectionType = "Błędny typ połączenia";
        public static string ERROR_OCCURED_WHILE_LISTENING_FOR_COMMAND = "Wystąpił błąd podczas nasłuchiwania na komendy";
        public static string ERROR_OCCURED_WHILE_SENDING_FILE_SIZE = "Wystąpił błąd podczas wysyłania rozmiaru pliku";
        public static string ERROR_OCCURED_WHILE_UPLOADING = "Wystąpił błąd podczas wysyłania pliku";
        public static string START_UPLOADING = "Rozpoczęto wysyłanie pliku";
        public static string FILE_TO_UPLOAD_NOT_EXIST = "Plik wskazany do wysłania nie istnieje";

        /// <summary>
        /// Inserts fileName at the {0} placeholder, so braces inside the name are placed literally
        /// rather than parsed. The text tells the user to delete the file by hand and restart.
        /// </summary>
        public static string FILE_EXIST_AND_CANT_DELETE(string fileName)
        {
            return string.Format("W ścieżce do zapisu istnieje już plik {0} i nieudało się go usunąć. Spróbuj usunąć plik i uruchom program ponownie.", fileName);
        }
    }
}
