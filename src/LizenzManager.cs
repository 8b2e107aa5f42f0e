/*
 * Decides whether the program runs licensed, in trial mode or not at all. It is licensed when the
 * stored settings key equals a six-digit key derived from the first network adapter with a
 * non-empty physical address. Otherwise a trial is counted from a start time written to the
 * registry on first use. A licensed or trial result is cached in a static field, so later calls
 * skip the checks unless ignoreBuffer is true.
 */
using Microsoft.Win32;
using System;
using System.Windows.Forms;
using System.Net.NetworkInformation;

namespace PMRBoxAdapter
{
    internal class LizenzManager
    {
        /// <summary>
        /// Only licensed and trial are ever cached, so an invalid result is checked again on every
        /// call.
        /// </summary>
        private static LicenseState m_bBufferLizense = LicenseState.invalid;
        private static string m_strKeyName = @"HKEY_CURRENT_USER\TempValue";
        public enum LicenseState { licensed, trail, invalid }

        public static LicenseState checkLizense(bool ignoreBuffer)
        {
            if (!ignoreBuffer)
                if (m_bBufferLizense == LicenseState.licensed || m_bBufferLizense == LicenseState.trail)
                    return m_bBufferLizense;

            if (PMRBoxAdapter.Properties.Settings.Default.LicenseKey == getDeviceKey())
            {
                m_bBufferLizense = LicenseState.licensed;
                return LicenseState.licensed;
            }
            else
            {
                if (checkTrailMode())
                {
                    m_bBufferLizense = LicenseState.trail;
                    return LicenseState.trail;
                }
                else
                    return LicenseState.invalid;
            }
        }

        public static int getTrailCount()
        {
            string strTemp = (string)Registry.GetValue(m_strKeyName, "Bin", null);
            if (strTemp == null)
                return -1;
            // Bin holds elapsed days as text, written by checkTrailMode. For example, 3.6 days
            // rounds to 4, leaving 21 - 4 = 17.
            double dblCount = Math.Round(Convert.ToDouble(strTemp), 0);

            return 21 - (int)dblCount;
        }

        private static bool checkTrailMode()
        {
            string strTemp = (string)Registry.GetValue(m_strKeyName, "Temp", null);
            if (strTemp == null)
            {
                // With no stored start time, the current time becomes the start and is saved in
                // the current culture's text format, which DateTime.Parse reads back.
                strTemp = DateTime.Now.ToString();
                Registry.SetValue(m_strKeyName, "Temp", strTemp);
            }
            try
            {
                // If the stored start cannot be parsed, the trial counts as invalid.
                Registry.SetValue(m_strKeyName, "Bin", (DateTime.Now - DateTime.Parse(strTemp)).TotalDays.ToString());
            }
            catch (Exception)
            { return false; }

            return getTrailCount() > 0;
        }

        public static Boolean checkLizenseKey(string strKey)
        {
            if (strKey == getDeviceKey())
                return true;
            else
                return false;
        }

        public static string getDeviceToken()
        {
            string strMac = string.Empty;
            foreach (NetworkInterface adapter in NetworkInterface.GetAllNetworkInterfaces())
            {
                strMac = adapter.GetPhysicalAddress().ToString();
                if (strMac != string.Empty)
                {
                    break;
                }
            }
            // The address is read as one hexadecimal number, and its last six decimal digits
            // become the token.
            long lTemp = Convert.ToInt64(strMac, 16);
            strMac = lTemp.ToString();
            strMac = strMac.Substring(strMac.Length - 6);
            return strMac;
        }

        private static string getDeviceKey()
        {
            string strMac = getDeviceToken();
            long lTemp = Convert.ToInt64(strMac);

            lTemp = lTemp * 773;

            strMac = lTemp.ToString();
            // For example, token 123456 times 773 gives 95431488; its first digit 9 plus last
            // digit 8 plus 3 is 20, so the product is 1908629760 and the key is "190862".
            lTemp = lTemp * (Convert.ToInt64(strMac[0].ToString()) + Convert.ToInt64(strMac[strMac.Length - 1].ToString()) + 3);

            return lTemp.ToString().Substring(0, 6);
        }
    }
}
