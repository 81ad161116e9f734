using System.IO;
using static GardeNia.Logging.LogHandler;


namespace GardeNia.Schema
{
    internal class DocumentToAddBodyWithoutAccounting
    {

        /*
[
    { 
        "title"               : "My super document",
        "author"              : "The Doctor",  
        "date"                : "20250225",  
        "comment"             : "This is a very descriptive comment",
        "file"                : {
        "name"                : "supterdocument.pdf",
        "content64Encoded"    : "JVBERi0xLjcNJeLjz9MNCjEwMiAwIG9iag0KPDwvRmlsdGVyL0ZsYXRlRGVjb2RlL0ZpcnN0IDIwNi9MZW5ndGggNjYzL04gMTU+Pg",
        }
    }
]
        */


        public File File;
        public string Title { get; set; }
        public string Author { get; set; }
        public string Date { get; set; }
        public string Comment { get; set; }
        public bool TestOnlyIfExist { get; set; }

        public DocumentToAddBodyWithoutAccounting(string title, string author, string date, string comment, bool testOnlyIfExist)
        {
            Title = title;
            Author = author;
            Comment = comment;
            Date = date;
            TestOnlyIfExist = testOnlyIfExist;
        }

        public DocumentToAddBodyWithoutAccounting(string filePath, bool testOnlyIfExist = false)
        {
            var lastWriteTime = System.IO.File.GetLastWriteTime(filePath);

            Title = Path.GetFileNameWithoutExtension(filePath);
            Author = Environment.UserName;
            Date = $"{lastWriteTime.Year:0000}{lastWriteTime.Month:00}{lastWriteTime.Day:00}";
            Comment = "Added with GMADrop";
            TestOnlyIfExist = testOnlyIfExist;


            var sr = new FileStream(filePath, FileMode.Open, FileAccess.Read);
            byte[] allBytes = new byte[sr.Length];
            sr.Read(allBytes, 0, allBytes.Length);
            File = new File(Path.GetFileName(filePath), Convert.ToBase64String(allBytes));



            sr.Close();
        }

    }
}
