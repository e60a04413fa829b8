using System;
using System.IO;
using System.Text;

namespace CALLAZA.Base
{
    /// <summary>
    /// Encoding of values the settings keep (mode "A": Base64 of UTF-8, what one method writes the other reads).
    /// Hidden resources are not decoded: a resource stream is returned as the text it holds.
    /// </summary>
    public class CALLAZA_GlobalCrypting
    {
        #region Methods

        public string CALLAZA_m_EncryptDataG(string callaza_a_sMode, string callaza_a_sInput)
        {
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(callaza_a_sInput ?? ""));
        }

        public string CALLAZA_m_DecryptDataG(string callaza_a_sMode, string callaza_a_sInput)
        {
            return Encoding.UTF8.GetString(Convert.FromBase64String(callaza_a_sInput ?? ""));
        }

        public string CALLAZA_m_DecryptDataG(string callaza_a_sMode, FileStream callaza_a_fsInput)
        {
            StreamReader l_srInput = new StreamReader(callaza_a_fsInput, true);
            return l_srInput.ReadToEnd();
        }

        #endregion
    }
}
