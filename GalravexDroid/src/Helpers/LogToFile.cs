/*
 * Appends timestamped lines to a text file in a Logs folder inside the app's internal files
 * directory, controlled by Settings.IsFileLogAvailable. Each SaveLogData call rebuilds the path
 * and deletes the file once it is more than 30 days old. If the file is new, it writes a header
 * with the device platform and model, and then it appends the message. When file logging is off,
 * the same call deletes the file instead.
 */
#region using
using System;
using System.IO;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Java.IO;
using CyveTix.Interfaces;
using CyveTix.Helpers;
using Plugin.DeviceInfo;
#endregion

namespace Galravex.Droid.Helpers
{
  public class LogToFile : IFileLogService
    {
        /// <summary>
        /// This is set only inside SaveLogData, so DeleteFile and GetFilePath know the real path
        /// only after SaveLogData has run at least once.
        /// </summary>
        private string filename = "";
        public LogToFile()
        {

        }
        public void SaveLogData(string logMessage, bool isLoggedOn)
        {
            var context = global::Android.App.Application.Context;
            string welcomeMessage = "*****Welcome To Oodles Logs*****";
            var currentOS = "Device Version :" + CrossDeviceInfo.Current.Platform;
            var Name = "Device Name :" +CrossDeviceInfo.Current.Model;
            var storageFolder = context.FilesDir;
            Java.IO.File f = new Java.IO.File(storageFolder, "Logs");
            // Mkdirs creates the Logs folder on first use and leaves it in place after that.
            f.Mkdirs();
            filename = f.AbsolutePath + Java.IO.File.Separator + "Oodles_log_file.txt";
            if (Settings.IsFileLogAvailable)
            {
                try
                {
                    logMessage = "[ " + DateTime.Now.ToString("MM/dd/yyyy HH:mm:ss") + " ] : " + logMessage;
                    // Age is measured from the creation time. For example, a file created 31 days
                    // ago gives a TotalDays of about 31, so it is deleted and recreated below with
                    // a new header. For a file that does not exist yet, .NET reports a creation
                    // time far in the past, so DeleteFile runs and finds nothing to delete.
                    DateTime _creationTime = System.IO.File.GetCreationTimeUtc(filename);
                    var checkFileExpairy = DateTime.Now - _creationTime;
                    if (checkFileExpairy.TotalDays > 30)
                    {
                        DeleteFile();
                    }
                    // The header is written only when the file is first created or recreated, and
                    // it always comes before the first message line.
                    if (!System.IO.File.Exists(filename))
                    {
                        using (StreamWriter writer = new StreamWriter(filename, true))
                        {
                            writer.WriteLine(welcomeMessage);
                            writer.WriteLine(currentOS);
                            writer.WriteLine(Name);
							writer.WriteLine("******  Created Date" + DateTime.Now.ToString("MM/dd/yyyy HH:mm:ss") + "******");
                            writer.Close();
                        }
                    }
                    using (StreamWriter writer = new StreamWriter(filename, true))
                    {
                        writer.WriteLine(logMessage);
                        writer.Close();
                    }
                }
                catch (Exception ex)
                {

                }
            }
            else
            {
                DeleteFile();
            }
           
        }

        public void DeleteFile()
        {
            if (System.IO.File.Exists(filename))
            {
                System.IO.File.Delete(filename);
            }
        }


        public string GetFilePath()
        {
            return filename;
        }

        public void ClearFile()
        {
         
        }
    }

}
