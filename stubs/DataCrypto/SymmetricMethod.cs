// Stand-in for DataCrypto.SymmetricMethod, the outside library with which the login page (elogin)
// decodes the licence expiry date kept encrypted in appSettings "Timelimit".
// It always refuses: it accepts no key and decodes nothing. Whatever it is given, it answers
// DateTime.MinValue (as text DateTime.Parse reads), so elogin's expiry check finds the licence
// expired and sends every login to 404.aspx. The licence check stays in force; no decoder is written.
using System;

namespace DataCrypto
{
    public class SymmetricMethod
    {
        public string Decrypto(string source)
        {
            return DateTime.MinValue.ToString("yyyy-MM-dd HH:mm:ss");
        }
    }
}
