/*
 * Works out which license tier the stored activation code grants, returning a Polish display title
 * and recording the tier in TempSettings.NoviLic. GetLicenseType tests demo, then basic, then
 * expand. Each test method also writes NoviLic as a side effect, so the final value depends on
 * call order. A fixed test code, or a 30-day trial based on the creation time of a DAT directory
 * on external storage, can raise the result to the test tier.
 */
using Android.OS;
using PelbeRen.Configuration;
using System;
using System.IO;
using Xamarin.Forms;

namespace PelbeRen.Licensing
{
    public class License
    {
        /// <summary>
        /// Resolved through the dependency service on every access, so each check uses whatever
        /// ActivationCode instance is registered there.
        /// </summary>
        private ActivationCode _activationCode { get { return DependencyService.Get<ActivationCode>(); } }

        public string GetLicenseType()
        {
            string title = "Demonstracyjna";
            TempSettings.NoviLic = NoviLicense.DEMO;
            string codeActivation = ParametersContainer.Instance.ActivationCode.Value.ToString();            
            if (!IsDemo())
            {
                // This branch sets no NoviLic itself because IsBasic has already written BASIC.
                if (IsBasic())
                {
                    title = "Podstawowa";
                }
                else if (IsExpand())
                {
                    title = "Rozszerzona";
                    TempSettings.NoviLic = NoviLicense.EXPAND;
                }
                else
                {
                    // Any code that is not demo, basic or expand is reported as full, including
                    // the fixed identifier/code pairs that IsDemo rejects.
                    title = "Pełna";
                    TempSettings.NoviLic = NoviLicense.FULL;
                }               
            }
            // The test code is accepted with either a comma or a dot and overrides any tier found
            // above.
            if (codeActivation == "44,44" || codeActivation == "44.44")
            {
                TempSettings.NoviLic = NoviLicense.TEST;
                return "Testowa";
            }
            // On a first run without the directory, it is created and test is granted. Later runs
            // grant test while fewer than 30 whole days have passed: 29 days gives test, 30 gives
            // demo. Any exception leaves the demo title.
            if (title == "Demonstracyjna")
            {
                try
                {
                    var path = Path.Combine(Android.OS.Environment.ExternalStorageDirectory.AbsolutePath.ToString(), "DAT");
                    if (Directory.Exists(path))
                    {
                        System.DateTime cd = new DirectoryInfo(path).CreationTime;
                        if ((System.DateTime.Now - cd).Days < 30)
                        {
                            TempSettings.NoviLic = NoviLicense.TEST;
                            title = "Testowa";
                        }
                    }
                    else
                    {
                        Directory.CreateDirectory(path);
                        TempSettings.NoviLic = NoviLicense.TEST;
                        title = "Testowa";
                    }
                }
                catch
                {

                }
            }
            return title;
        }

        public bool IsDemo()
        {
            // Each check repeats the test-code short-circuit, so a test code returns false from
            // all three and sets NoviLic to TEST.
            string activationCode = ParametersContainer.Instance.ActivationCode.Value.ToString();
            if (activationCode == "44,44" || activationCode == "44.44")
            {
                TempSettings.NoviLic = NoviLicense.TEST;
                return false;
            }
            bool isDemo = _activationCode.CheckIfActivationCodeIsDemoCorrect(activationCode);
            if (isDemo)
            {
                TempSettings.NoviLic = NoviLicense.DEMO;
            }
            return isDemo;
        }

        public bool IsBasic()
        {
            string activationCode = ParametersContainer.Instance.ActivationCode.Value.ToString();
            if (activationCode == "44,44" || activationCode == "44.44")
            {
                TempSettings.NoviLic = NoviLicense.TEST;
                return false;
            }
            bool isBasic = _activationCode.CheckIfActivationCodeIsBasicCorrect(activationCode);
            if (isBasic)
            {
                TempSettings.NoviLic = NoviLicense.BASIC;
            }
            return isBasic;
        }

        public bool IsExpand()
        {
            string activationCode = ParametersContainer.Instance.ActivationCode.Value.ToString();
            if (activationCode == "44,44" || activationCode == "44.44")
            {
                TempSettings.NoviLic = NoviLicense.TEST;
                return false;
            }
            bool isFull = _activationCode.CheckIfActivationCodeIsFullExpand(activationCode);
            if (isFull)
            {
                TempSettings.NoviLic = NoviLicense.EXPAND;                
            }
            return isFull;
        }

    }
}
