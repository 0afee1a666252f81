using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;

namespace PlugInUtilities
{
    /// <summary>
    /// The utility class, has many helper methods that are used throught the PlugIn
    /// </summary>
    public class CUtilities
	{
        public enum WindowStyle
        {
            Norm = 0,
            Max,
            Min,
            Hid
        }

        /// <summary>
        /// A method to start an external application or open a mail link
        /// </summary>
        /// <param name="strPath2exe"></param>
        /// <param name="args"></param>
        /// <param name="style"></param>
        /// <param name="bWaitEnd"></param>
        /// <param name="eMail"></param>
        public static void StartApplication(string strPath2exe, string args, WindowStyle style, bool bWaitEnd, bool eMail)
        {
            try
            {
                ProcessStartInfo processInfo;
                if (eMail == true)
                {
                    if (strPath2exe.Contains("mailto:")==true)
                        processInfo = new ProcessStartInfo(strPath2exe);
                    else
                        processInfo = new ProcessStartInfo("mailto:" + strPath2exe);
                }
                else
                    processInfo = new ProcessStartInfo(strPath2exe);
                if (args != string.Empty)
                    processInfo.Arguments = args;
                switch (style)
                {
                    case WindowStyle.Max:
                        processInfo.WindowStyle = ProcessWindowStyle.Maximized;
                        break;
                    case WindowStyle.Min:
                        processInfo.WindowStyle = ProcessWindowStyle.Minimized;
                        break;
                    case WindowStyle.Hid:
                        processInfo.WindowStyle = ProcessWindowStyle.Hidden;
                        break;
                    default:
                        processInfo.WindowStyle = ProcessWindowStyle.Normal;
                        break;
                }

                processInfo.UseShellExecute = true;

                Process runProsses = Process.Start(processInfo);

                if (runProsses != null)
                {
                    if (bWaitEnd == true)
                        runProsses.WaitForExit();
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// A method to find another running instance of the PlugIn
        /// </summary>
        /// <returns>the other running process, or null when there is none</returns>
        public static Process RunningInstance()
        {
            Process current = Process.GetCurrentProcess();
            Process[] processes = Process.GetProcessesByName(current.ProcessName);

            //Loop through the running processes in with the same name
            for (int i = 0; i < processes.Length; i++)
            {
                if (i < processes.Length && processes[i] != null && processes[i].Id != current.Id)
                {
                    //now we are not looking at the current process we need to check for the main modules in each
                    if (current.MainModule != null && processes[i].MainModule != null)
                    {
                        //Finally, check to see if this is our plugin process being started
                        if (Path.GetFileName(processes[i].MainModule.FileName) == Path.GetFileName(current.MainModule.FileName))
                        {
                            return processes[i];
                        }
                    }
                }
            }

            //not found
            return null;
        }

        /// <summary>
        /// This method will run first to stop the PlugIn from running when other instances are running
        /// </summary>
        /// <returns></returns>
		public static bool TestStartUpConditionsMet()
		{
			if (RunningInstance() != null)
				return false;
			return Watcher.WatchDog.IsRunning("Ralneren.exe");
		}

        /// <summary>
        /// Accessor to get the initial tab distance from string
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static int GetTabDistanceFromString(string str)
        {
            int nVal;
            int.TryParse(str, out nVal);
            return nVal;
        }

        /// <summary>
        /// Convert initial help from 'true' string to boolean value
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static bool GetBoolFromString(string str)
        {
            if (str != string.Empty)
            {
                if (string.Compare(str, "True", true) == 0)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Accessor to get the font size from string
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static int GetFontSizeFromString(string str)
        {
            int nVal;
            int.TryParse(str, out nVal);
            return nVal;
        }

        /// <summary>
        /// Accessor to get the font colour from string
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static Color GetColorFromString(string str)
        {
            Color Val = ColorTranslator.FromHtml(str);
            return Val;
        }

        /// <summary>
        /// Accessor to get the font style/ies from string
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static FontStyle GetFontStyleFromString(string str)
        {
            FontStyle Val = FontStyle.Regular;
            switch (str.ToLower().Trim())
            {
                case "bold":
                    Val = FontStyle.Bold;
                    break;
                case "italic":
                    Val = FontStyle.Italic;
                    break;
                case "strikeout":
                    Val = FontStyle.Strikeout;
                    break;
                case "underline":
                    Val = FontStyle.Underline;
                    break;
            }

            if (str.Contains("|"))
            {
                string[] str1;
                str1 = str.Split("|".ToCharArray());
                foreach (string item in str1)
                {
                    Val |= GetFontStyleFromString(item);
                }
            }

            return Val;
        }

        /// <summary>
        /// Accessor to get the initial start tab from string
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static Tabs GetStartTabFromString(string str)
        {
            Tabs Val = Tabs.Search;
            switch (str.ToLower())
            {
                case "detail":
                    Val = Tabs.Detail;
                    break;
                case "manuf":
                    Val = Tabs.Manuf;
                    break;
            }

            return Val;
        }


        private static string GetDatabasePathManually(string Manufacturer)
        {
			string path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "RalneRen PlugIns", Manufacturer, "Catalogue.dxb");

            if (!File.Exists(path))
            {
                throw new FileNotFoundException("Database file not found.");
            }
            return path;
        }

        private static string GetDatabasePathDLX(string Manufacturer)
        {
            return GetDatabasePathManually(Manufacturer);
        }

        /// <summary>
        /// This method is called to set the path where the database file is located
        /// </summary>
        /// <param name="strExePath"></param>
        /// <param name="strManufName"></param>
        /// <returns></returns>
        public static string SetDBPath(string strExePath, string strManufName)
        {
            return GetDatabasePathManually(strManufName);
        }

        /// <summary>
        /// An error function that appends error information to a log file
        /// </summary>
        /// <param name="fileName">The name of the phyisical file where the error was generated</param>
        /// <param name="method">The method where the error was generated</param>
        /// <param name="errorMsg">The error message that was generated</param>
        public static void WritePlugInErrorInformation(string fileName, string method, string errorMsg)
        {
            WritePlugInErrorInformation(fileName, method, errorMsg, string.Empty);
        }

        /// <summary>
        /// An error function that appends error information to a log file
        /// </summary>
        /// <param name="fileName">The name of the phyisical file where the error was generated</param>
        /// <param name="method">The method where the error was generated</param>
        /// <param name="errorMsg">The error message that was generated</param>
        /// <param name="stackTrace">The stack trace that shows where the error was generated</param>
        public static void WritePlugInErrorInformation(string fileName, string method, string errorMsg, string stackTrace)
        {

            string filePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "Dialux");

            //check the directory exists, if not create it
            if (!Directory.Exists(filePath))
                Directory.CreateDirectory(filePath);

            //concat the file name
            filePath = Path.Combine(filePath, "RalneRen PlugIn Error Information.txt");


            StringBuilder strBuild = new StringBuilder();
            strBuild.AppendLine("\n\n\n#########################################################################################################################\n");
            strBuild.Append("PlugIn Log for ");
            strBuild.AppendLine(Application.ProductName);
            strBuild.AppendLine();
            strBuild.AppendFormat("Date: {0} Time {1}", DateTime.Today.ToString("dd/MM/yyyy"), DateTime.Now.ToLongTimeString());
            strBuild.AppendLine();
            strBuild.AppendLine("Log Version 2.0");
            strBuild.AppendLine();
            strBuild.Append("Error in: ");
            strBuild.AppendLine(fileName);
            strBuild.Append("Method: ");
            strBuild.AppendLine(method);
            strBuild.AppendLine();
            strBuild.AppendLine("Message: -----------------------------------------------------------------------");
            strBuild.AppendLine(errorMsg);
            strBuild.AppendLine();
            //if the stack trace is empty don't add it to the error stuff
            if (stackTrace != string.Empty)
            {
                strBuild.AppendLine("Stack Trace: -------------------------------------------------------------------");
                strBuild.AppendLine(stackTrace);
                strBuild.AppendLine();
            }

            try
            {
                File.AppendAllText(filePath, strBuild.ToString());
            }
            catch
            {
                // fall through as there is nothing more that can be done.
            }
        }

        /// <summary>
        /// A method to find a control on a form
        /// </summary>
        /// <param name="root"></param>
        /// <param name="name"></param>
        /// <returns></returns>
        public static Control FindControl(Control root, string name)
        {
            //check to see if the root is the required control
            if (root.Name != null && root.Name == name)
                return root;

            //recursively loop through the form controls
            foreach (Control item in root.Controls)
            {
                Control result = FindControl(item, name);
                if (result != null)
                    return result;
            }
            return null;
        }
	}
}
