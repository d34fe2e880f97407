using System;
using System.Runtime.InteropServices;
using System.Text;

namespace ValdeZo.OnlineUpdate
{
    class CommonFunctions
    {
        [DllImport("kernel32", SetLastError=true, CharSet=CharSet.Unicode)]
        static extern bool WritePrivateProfileString(
                   string sectionName,
                   string keyName,
                   string keyValue,
                   string filePath);

        [DllImport("kernel32", SetLastError=true, CharSet=CharSet.Unicode)]
        static extern int GetPrivateProfileString(
            string sectionName,
            string keyName,
            string defaultReturnString,
            StringBuilder returnString,
            int returnStringLength,
            string filePath);

        [DllImport("kernel32")]
        static extern int GetPrivateProfileSectionNames(byte[] lpszReturnBuffer, int nSize, string lpFileName);

        public void WriteProfile(string sectionName, string keyName, string keyValue, string filePath)
        {
            WritePrivateProfileString(sectionName, keyName, keyValue, filePath);
        }

        public void GetProfile(String sectionName, String keyName, String defaultReturnString, StringBuilder returnString, int returnStringLength, String filePath)
        {
            GetPrivateProfileString(sectionName, keyName, defaultReturnString, returnString, returnStringLength, filePath);
        }

        public void GetAllSection(Byte[] lpszReturnBuffer, int nSize, string lpFileName)
        {
		 GetPrivateProfileSectionNames(lpszReturnBuffer, nSize, lpFileName);
        }

        public string readvaluefromini(string appname, string inikey, string inipath)
        {
            string result = "none";
            try
            {
                StringBuilder value = new StringBuilder(255);
                this.GetProfile(appname, inikey, "none", value, 255, inipath);
                result = value.ToString();
            }
            catch (Exception)
            {
                result = "none";
            }
            return result;
        }
    }
}
