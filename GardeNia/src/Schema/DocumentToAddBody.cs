/*
 * Builds the body for adding a document, either from given fields or from a file on disk. From a
 * file, the title comes from the file name, the author from the current user and the dates from
 * the last write time. The bytes are base64-encoded into a File object. The two file-based
 * constructors differ only in the workbook given to Accounting, which is empty in the one-argument
 * form.
 */
using System;
using System.IO;

namespace GardeNia.Schema
{
    internal class DocumentToAddBody
    {

        public string Title { get; set; }

        public string Author { get; set; }

        public string Date { get; set; }

        public string Comment { get; set; }

        public Accounting Accounting { get; set; }

        /// <summary>
        /// A public field rather than a property, left null by the field-based constructor.
        /// </summary>
        public File File;

        public DocumentToAddBody(string title, string author, string date, string comment, Accounting accounting)
        {
            Title = title;
            Author = author;
            Comment = comment;
            Accounting = accounting;
            Date = date;
        }

        public DocumentToAddBody(string filePath, string workbook)
        {
            // System.IO.File is written in full because the bare name File resolves to the
            // document's own File type, which is built below from a name and base64 text.
            DateTime dateCreate = System.IO.File.GetLastWriteTime(filePath);

            Title = Path.GetFileNameWithoutExtension(filePath);
            Author = Environment.UserName;
            Date = $"{dateCreate.Year:0000}{dateCreate.Month:00}{dateCreate.Day:00}";
            Comment = "Added with GMADrop";
            // The year-month comes from the current time, while the accounted-on day comes from
            // the file's last write time.
            Accounting = new Accounting(DateTime.Now, workbook, dateCreate);
            FileStream fileStream = new FileStream(filePath, FileMode.Open, FileAccess.Read);
            // The whole file is held in memory, and base64 grows it by a third: every 3 bytes
            // become 4 characters.
            byte[] content = new byte[fileStream.Length];
            fileStream.Read(content, 0, content.Length);
            File = new File(Path.GetFileName(filePath), Convert.ToBase64String(content));
            fileStream.Close();
        }

        public DocumentToAddBody(string filePath)
        {
            DateTime dateCreate = System.IO.File.GetLastWriteTime(filePath);

            Title = Path.GetFileNameWithoutExtension(filePath);
            Author = Environment.UserName;
            Date = $"{dateCreate.Year:0000}{dateCreate.Month:00}{dateCreate.Day:00}";
            Comment = "Added with GMADrop";
            Accounting = new Accounting(DateTime.Now, "", dateCreate);
            FileStream fileStream = new FileStream(filePath, FileMode.Open, FileAccess.Read);
            byte[] content = new byte[fileStream.Length];
            fileStream.Read(content, 0, content.Length);
            File = new File(Path.GetFileName(filePath), Convert.ToBase64String(content));
            fileStream.Close();
        }


    }
}
