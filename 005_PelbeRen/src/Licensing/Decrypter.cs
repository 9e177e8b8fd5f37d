/*
 * Turns a string into a digit-only code taken from its MD5 hash.
 */
using System.Security.Cryptography;
using System.Text;

namespace PelbeRen.Licensing
{
    class Decrypter
    {
        public string Decrypt(string input)
        {
            return GetMd5HashOnlyNumbers(input);  
        }

        private string GetMd5HashOnlyNumbers (string input)
        {
            // A null input yields a fixed two-digit result instead of a hash.
            if (input == null)
            {
                return "11"; 
            }
            var sb = new StringBuilder();
            try
            {
                byte[] hash = MD5.Create().ComputeHash(Encoding.Default.GetBytes(input));
                for (var i = 0; i < hash.Length; i++)
                {
                    try
                    {
                        // The parse throws for any byte whose hex form contains a–f, and that byte
                        // is skipped: 0x37 appends "37", 0x3a appends nothing. The output varies
                        // from 0 to 32 digits.
                        int.Parse(hash[i].ToString("x2"));
                        sb.Append(hash[i].ToString("x2"));
                    }
                    catch { }
                }                
            }
            catch {
                
            }
            return sb.ToString();
        }
    }
}
