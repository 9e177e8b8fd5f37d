/*
 * Logs in to and out of the ERP through its COM Application and provides the Session base class
 * used by document operations. Zaloguj changes to comPath, locks the application, logs in, and
 * keeps Application and Login on the instance. Session then turns that Login into the IAdoSession
 * its subclasses use. Wyloguj ends the login and releases the lock, and a failed Zaloguj releases
 * the lock itself through Odblokuj.
 */
using CDNBase;
using Novi.CommonLib;
using System;
using System.Collections.Generic;

namespace Module202101594
{
    public class Logowanie
    {
        public Application Application { get; set; }
        public ILogin Login { get; set; }

        /// <summary>
        /// Returns a one-entry dictionary keyed by success, with an empty value on success or an
        /// error text on failure. zablokowano records whether LockApp returned, so the catch blocks
        /// unlock only when the lock was taken.
        /// </summary>
        public Dictionary<bool,string> Zaloguj(string user, string haslo, string firma, string comPath)
        {
            bool zablokowano = false;
            try
            {
                // Positional options passed to Application.Login in index order 0 to 16, as the
                // trailing comments number them. Only positions 5 and 14 are 1.
                object[] o = new object[] {0, //0
                                           0, //1
                                           0, //2
                                           0, //3
                                           0, //4
                                           1, //5 UTF-8
                                           0, //6
                                           0, //7
                                           0, //8
                                           0, //9
                                           0, //10
                                           0, //11
                                           0, //12
                                           0, //13
                                           1, //14
                                           0, //15
                                           0  //16
                };

                // This changes the current directory of the whole process and is not restored
                // afterwards. From here on, an AccessViolationException is reported as a missing
                // library in comPath.
                Environment.CurrentDirectory = comPath;
                Application = new Application();
                // The LockApp result is put in Login only until the Login call below replaces it.
                // The lock stays held until Wyloguj or Odblokuj.
                Login = Application.LockApp(256, 5000, null, null, null, null);
                zablokowano = true;

                Logger.DefaultLogger.Log("logowanie...");
                Login = Application.Login(user, haslo, firma, o[0], o[1], o[2], o[3], o[4], o[5],
                        o[6], o[7], o[8], o[9], o[10], o[11], o[12], o[13], o[14], o[15], o[16],
                        System.Reflection.Missing.Value);

                Logger.DefaultLogger.Log("logowanie2...");

                // Reading Configuration.State goes through the new login. If it throws, the catch
                // blocks still unlock and return false.
                FirmStateEnum state = Login.Application.Configuration.State;
                Logger.DefaultLogger.Log($"Login: {"2021.0.1.594"}/{state.ToString()}");

                return new Dictionary<bool, string>() { { true, "" } };
            }
            catch(AccessViolationException ave)
            {
                Logger.DefaultLogger.Log($"błąd: Brak biblioteki w {comPath} : {ave.Message}");
                if (zablokowano) Odblokuj();
                return new Dictionary<bool, string>() { { false, $"Brak biblioteki w {comPath}" } };
            }
            catch(Exception ex)
            {
                Logger.DefaultLogger.Log("error: " + ex.Message);
                if (zablokowano) Odblokuj();
                return new Dictionary<bool, string>() { { false, ex.Message } };
            }
        }

        /// <summary>
        /// Unlock errors are only logged, so the caller still returns the original login error.
        /// </summary>
        private void Odblokuj()
        {
            try
            {
                Application.UnlockApp();
            }
            catch (Exception ex)
            {
                Logger.DefaultLogger.Log("error unlock: " + ex.Message);
            }
        }

        /// <summary>
        /// Logs out first and unlocks second. If LoginOut throws, the remaining steps are skipped,
        /// and Login and Application keep their values.
        /// </summary>
        public void Wyloguj()
        {
            try
            {
                Login.Application.LoginOut();
                Login = null;
                Application.UnlockApp();
                Application = null;
                Logger.DefaultLogger.Log("Wylogowanie");
            }
            catch(AccessViolationException ave)
            {
                Logger.DefaultLogger.Log($"błąd Logout: {ave.Message}");
            }
            catch (Exception ex)
            {
                Logger.DefaultLogger.Log("error logout: " + ex.Message);
            }
        }
    }

    /// <summary>
    /// Creates one IAdoSession per instance in the constructor from the given login. A null login
    /// fails there, and subclasses reach the session through Sesja.
    /// </summary>
    public class Session
    {
        protected ILogin Login { get; private set; }
        protected IAdoSession Sesja { get; private set; }

        public Session(ILogin login)
        {
            Login = login;
            Sesja = Login.CreateSession();
        }
    }
}
