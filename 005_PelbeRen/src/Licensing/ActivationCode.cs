/*
 * Derives three tier activation codes for this device and classifies an entered code against them.
 * The constructor reads the device identifier through the dependency service and uppercases it. It
 * appends a per-tier salt and turns each result into a digit string with Decrypter. The check
 * methods then compare an entered code with these cached values by exact string equality.
 */
using PelbeRen.Data;
using Xamarin.Forms;

namespace PelbeRen.Licensing
{
    public class ActivationCode
    {
        private string _activationCodeFullExpand;
        private string _activationCodeFull;
        private string _activationCodeBasic;
        /// <summary>
        /// Per-tier salts appended to the uppercased identifier; changing one changes every code
        /// issued for that tier.
        /// </summary>
        private readonly string _programSaltFullExpand = "<PROGRAM_SALT_FULL_EXPAND>";
        private readonly string _programSaltFull = "<PROGRAM_SALT_FULL>";
        private readonly string _programSaltBasic = "<PROGRAM_SALT_BASIC>";

        /// <summary>
        /// All three codes are computed once here, so a later change of the device identifier is
        /// not seen by the checks.
        /// </summary>
        public ActivationCode()
        {
            _activationCodeFullExpand = GetActivationCodeFullExpand();
            _activationCodeFull = GetActivationCodeFull();
            _activationCodeBasic = GetActivationCodeBasic();            
        }

        private string GetActivationCodeFullExpand()
        {
            // Example: identifier "ab12" becomes "AB12" plus the expand salt before hashing, so
            // identifiers differing only in letter case get the same code.
            string serial = GetSerialNUmber().ToUpper() + _programSaltFullExpand;
            return new Decrypter().Decrypt(serial);
        }

        private string GetActivationCodeFull()
        {
            string serial = GetSerialNUmber().ToUpper() + _programSaltFull;
            return new Decrypter().Decrypt(serial);
        }

        private string GetActivationCodeBasic()
        {
            string serial = GetSerialNUmber().ToUpper() + _programSaltBasic;
            return new Decrypter().Decrypt(serial);
        }

        private string GetSerialNUmber()
        {
            return DependencyService.Get<IDevice>().GetIdentifier();
        }

        /// <summary>
        /// Returns true when the entered code matches none of the three tier codes, which License
        /// treats as demo. A fixed set of identifier/code pairs is tested first and returns false;
        /// these compare the raw identifier, not the uppercased one used for hashing.
        /// </summary>
        public bool CheckIfActivationCodeIsDemoCorrect(string activationCode)
        {
            string serial = GetSerialNUmber();
            // This first pair tests the computed full code instead of the identifier.
            if (_activationCodeFull == "38342545843113" && activationCode == "4441743788")
            {
                return false;             
            } else if (serial == "5b369677" && activationCode =="243358178653421954")
            {
                return false;                  
            }
            else if (serial == "300494231804c1bb" && activationCode == "8864471119")
            {
                return false;
            }
            else if (serial == "19129523020938" && activationCode == "25519032")
            {
                return false;
            } else if (serial == "6a39da656c8dfb13" && activationCode == "05494129580824")
            {
                return false;
            }
            else if (serial == "db590fc" && activationCode == "99205137305696")
            {
                return false;
            }
            else if (serial == "4e58b2b8ff5bb029" && activationCode == "078947003998")
            {
                return false;
            }
            else if (serial == "842cd5f4e5f41315" && activationCode == "749143722830")
            {
                return false;
            } else if (serial =="9c308d0f71c3df7c" && activationCode == "1233285196947071")
            {
                return false;
            }
            else if (serial == "db59056" && activationCode == "0545866639")
            {
                return false;
            }
            return (_activationCodeFull != activationCode && _activationCodeBasic != activationCode && _activationCodeFullExpand != activationCode);
        }

        /// <summary>
        /// Exact, case-sensitive match against the cached basic code.
        /// </summary>
        public bool CheckIfActivationCodeIsBasicCorrect(string activationCode)
        {
            return _activationCodeBasic == activationCode;
        }

        /// <summary>
        /// There is no separate check for the full code alone; License infers full when a code is
        /// neither demo, basic nor expand.
        /// </summary>
        public bool CheckIfActivationCodeIsFullExpand(string activationCode)
        {
            return _activationCodeFullExpand == activationCode;
        }

    }
}
