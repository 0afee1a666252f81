namespace DBStructureComparer
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Text;
    using System.IO;
    using System.Windows.Forms;
    /// <summary>
    /// Elements in the Log are always: KeyValuePair<string,Color>
    /// Where the string is the content to log and the color is the color.
    /// 
    /// Based on the color other methods can be implemented, i.e.:
    /// Color == Red means an unusual thing happens.
    /// This will then be indicated in external logging tools i.e. with a red mark.
    /// </summary>
    public class Log : List<KeyValuePair<string, Color>>
    {
        /// <summary>
        /// Repeats a string count-times. If c is empty, the result will be empty as well.
        /// </summary>
        /// <param name="c"></param>
        /// <param name="count"></param>
        /// <returns></returns>
        private string Repeat(string c, int count)
        {
            var result = string.Empty;
            for (int i = 0; i < count; i++)
            {
                result+=c;
            }
            return result;
        }

        /// <summary>
        /// Adds a new subparagraph begin to the log.
        /// </summary>
        /// <param name="content"></param>
        public void AddSubParagraphBegin(string content)
        {
            string buf = Repeat(" ",2)+content+" \\/ ";
            //Total char count of a subparagraph line is 100.
            this.Add(new KeyValuePair<string, Color>(buf+Repeat("-",100-buf.Length), Color.Black));
        }

        /// <summary>
        /// Adds a new subparagraph end to the log.
        /// </summary>
        /// <param name="content"></param>
        public void AddSubParagraphEnd(string content)
        {
            string buf = Repeat(" ", 2) + content + " /\\ ";
            //Total char count of a subparagraph line is 100.
            this.Add(new KeyValuePair<string, Color>(buf+Repeat("-", 100-buf.Length)+"\n", Color.Black));
        }

        /// <summary>
        /// Adds the content to the log with Color.Black
        /// </summary>
        /// <param name="content"></param>
        public void Add(string content)
        {
            this.Add(new KeyValuePair<string, Color>(Repeat(" ",4)+content, Color.Black));
        }

        /// <summary>
        /// Adds the content to the log with the given color.
        /// </summary>
        /// <param name="content"></param>
        public void Add(string content, Color c)
        {
            this.Add(new KeyValuePair<string, Color>(Repeat(" ", 4) + content, c));
        }

        /// <summary>
        /// Adds the content to the log either with Color.Red or with Color.Green.
        /// </summary>
        /// <param name="content"></param>
        public void Add(string content, bool isError)
        {
            if (isError)
                this.Add(content, Color.Red);
            else
                this.Add(content, Color.Green);
        }

        /// <summary>
        /// Adds raw plain content at the current position.
        /// </summary>
        /// <param name="content"></param>
        public void AddPlain(string content)
        {
            this.Add(new KeyValuePair<string, Color>(content, Color.Black));
        }
        
        /// <summary>
        /// Adds a new paragraph to the log.
        /// Useful for structuring the log.
        /// </summary>
        /// <param name="content"></param>
        public void AddParagraph(string content)
        {
            StringBuilder buf = new StringBuilder();
            buf.AppendLine();
            buf.AppendLine();
            buf.AppendLine(Repeat("#", 80));
            buf.AppendLine(content);
            buf.Append(Repeat("#", 80));

            this.Add(new KeyValuePair<string, Color>(buf.ToString(), Color.Black));
        }

        /// <summary>
        /// Prepares the file path.
        /// overwrite=false:=>
        /// If the given path exists the file will be generated with a running number in the end.
        /// 
        /// Example:
        /// C:\file.txt exists:
        /// C:\file1.txt
        /// C:\file1.txt exists:
        /// C:\file2.txt
        /// 
        /// overwrite=true:=>
        /// Delete the dest file.
        /// </summary>
        /// <param name="path"></param>
        /// <param name="overwrite"></param>
        /// <returns></returns>
        private string PreparePath(string path, bool overwrite)
        {
            string dest = path;
            if (File.Exists(dest)) //Log was already saved once.
            {
                if (overwrite)
                    File.Delete(dest);
                else
                {
                    var i = 1;
                    while (File.Exists(dest))
                    {
                        dest = Path.Combine(Path.GetDirectoryName(path), Path.GetFileNameWithoutExtension(path) + i + Path.GetExtension(path));
                        i++;
                    }
                }
            }
            return dest;
        }

        /// <summary>
        /// Writes the saved content to a plain text file at the given path.
        /// Check the return value to see if it was a success.
        /// Path will be changed depending on the search for a valid log file name.
        /// </summary>
        /// <returns>false => If the generation of the log failed.</returns>
        public bool SaveToTextFile(ref string path, bool overwrite)
        {
            string dest = this.PreparePath(path, overwrite);
            if (Directory.Exists(Path.GetDirectoryName(Path.GetFullPath(path)))) //Only if the directory exists..
            {
                using (StreamWriter writer = File.CreateText(dest))
                {
                    foreach (var v in this)
                    {
                        writer.WriteLine(v.Key);
                    }
                    writer.Close();
                }
            }
            if (File.Exists(dest))
            {
                path = dest;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Saves the content with a color and markup to a Rtf file.
        /// Path will be changed to the path that was used for saving.
        /// Check the return value to see if the save process was fruitfull.
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public bool SaveToRtfFile(ref string path, bool overwrite)
        {
            string dest = this.PreparePath(path, overwrite);
            if (Directory.Exists(Path.GetDirectoryName(Path.GetFullPath(path)))) //Checks if the directory path to the log exists.
            {
                RichTextBox rtbox = new RichTextBox();
                foreach (var v in this)
                {
                    rtbox.AppendText(v.Key + "\n");
                    int found = rtbox.Find(v.Key, RichTextBoxFinds.Reverse);
                    if (found >= 0) rtbox.Select(found, v.Key.Length); // Mono's Find does not select
                    rtbox.SelectionColor = v.Value;
                    
                }
                rtbox.SaveFile(dest);
                rtbox.Dispose();
            }
            if (File.Exists(dest))
            {
                path = dest;
                return true;
            }
            return false;
        }
    }
}
