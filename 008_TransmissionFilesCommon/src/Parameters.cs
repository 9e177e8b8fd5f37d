/*
 * Holds the run's settings as static fields shared by the whole process. The values shown are only
 * defaults until the programs assign their own, and any assignment is seen by every later reader.
 */
using System;
using System.Net;

namespace TransmissionFiles.Common
{
    public static class Parameters
    {
        public static ConnectionTypes ConnectionType=ConnectionTypes.USB;
        public static IPAddress RemoteDeviceIP = IPAddress.Loopback;
        public static int Port = 8080;
        public static int Timeout = 20;
        public static String DownloadPath = "a";
        public static int TimeToCloseAppAfterFinishingTranmission = 3;
        public static ClosingAppMethod ClosingApplicationMethod = ClosingAppMethod.AfterKeyPress;
        public static ViewStates ViewState = ViewStates.Normal;
        public static string UploadPath = "a";
        
    }
}
