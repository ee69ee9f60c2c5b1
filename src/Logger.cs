/*
 * Keeps a tab-separated mail event log in event.log beside the executing assembly. WriteLog
 * appends one line per mail, GetLog reads all lines back, ClearLog deletes the file and
 * WriteLogAsFile copies it elsewhere. Each reaches the file through the cached FileName property,
 * and only copying reports errors, in a message box.
 */
using System;
using System.Collections;
using System.Linq;
using System.IO;
using System.Reflection;
using System.Windows.Forms;

namespace MailManAddin
{
    public sealed class Logger
    {
        private static string _filename = string.Empty;

        public const string TAB = "\t";

        public static void WriteLog(string userSentMail, string recievers, string subject, string matchedRules)
        {
            StreamWriter objWriter = null;

            // TAB sits between fields, giving six columns: date, time, sender, receivers, subject
            // and matched rules.
            string[] str = {DateTime.Now.ToShortDateString(), TAB,
						  DateTime.Now.ToShortTimeString(), TAB,
						  userSentMail, TAB,
						  recievers, TAB,
						  subject, TAB,
						  matchedRules };

            try
            {
                // Append mode creates the file on the first write and adds to it afterwards.
                objWriter = new StreamWriter(FileName, true);
                objWriter.WriteLine(string.Concat(str));
                objWriter.Flush();
                objWriter.Close();
            }
            catch
            {
                try
                {
                    // If the constructor threw, objWriter is still null, and this inner catch
                    // absorbs that exception too, so WriteLog never throws.
                    objWriter.Close();
                }
                catch
                {
                }
            }
        }

        public static string[] GetLog()
        {
            ArrayList arlstRet = new ArrayList();

            StreamReader objReader = null;

            try
            {
                objReader = new StreamReader(FileName);

                // Peek returns -1 at end of stream. A missing file yields an empty array, and a
                // read failure returns the lines gathered so far.
                while (objReader.Peek() >= 0)
                    arlstRet.Add(objReader.ReadLine());

                objReader.Close();
            }
            catch
            {
                try
                {
                    objReader.Close();
                }
                catch
                {
                }
            }

            return (string[])arlstRet.ToArray(typeof(String));
        }

        public static void ClearLog()
        {
            try
            {
                File.Delete(FileName);
            }
            catch
            {
            }
        }

        public static void WriteLogAsFile(string filename)
        {
            try
            {
                File.Copy(FileName, filename, true);
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message, "Save File As");
            }
        }

        private static string FileName
        {
            get
            {
                // The path is built once, on first use.
                if (_filename.Equals(string.Empty))
                {
                    Assembly curAsm = Assembly.GetExecutingAssembly();

                    _filename = Path.Combine(Path.GetDirectoryName(curAsm.Location), "event.log");
                }

                return _filename;
            }
        }
    }
}
