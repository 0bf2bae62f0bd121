/*
 * Makes sure the application's folder under the user's Documents folder exists, and makes file
 * names usable by replacing reserved characters with underscores.
 */
using System;
using System.Windows;
using System.IO;

namespace Common.Utilities
{
    public class MyDocumentsFolderHelper
    {
        /// <summary>
        /// 程序默认存储位置 C:\Users\<名称>\Documents\<应用程序名称>
        /// </summary>
        public static bool CheckDorsarixDocumentsFolder()
        {
            string myDocumentsFolder;

            myDocumentsFolder = Environment.GetFolderPath(Environment.SpecialFolder.Personal);

            // The folder is the Personal path plus SystemInfo.SoftwareChineseName. True means it
            // already existed or was just created.
            if (Directory.Exists(myDocumentsFolder + "\\" + SystemInfo.SoftwareChineseName))
                return true;
            else
            {
                try
                {
                    Directory.CreateDirectory(myDocumentsFolder + "\\" + SystemInfo.SoftwareChineseName);

                    return true;
                }
                catch (System.Exception)
                {
                    // Any failure to create the folder is returned as false instead of thrown.
                    return false;
                }
            }
        }

        public static string ConvertToValidateFilename(string filename)
        {
            string[] instring = { "/", "\\", "*", "?", "\"", "<", ">", "|", ":", "+", "|" , "'" };
            string s = filename;

            // Each listed character is replaced in turn, so "a:b?.txt" becomes "a_b_.txt".
            for (int i = 0; i < instring.Length; i++)
                s = s.Replace(instring[i], "_");

            return s;
        }
    }
}
