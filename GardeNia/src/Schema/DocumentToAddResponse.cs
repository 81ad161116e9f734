namespace GardeNia.Schema
{
    //{
    //    "HMSDate": "2025-02-26 13:49:12",
    //    "Title": "GMA Doc",
    //    "Date": "20250226",
    //    "Status": "Deposited",
    //    "SpaceName": "V3DOX123",
    //    "Info": "",
    //    "Warning": "",
    //    "Size"    : 235
    //    "Link": {
    //        "Url": "https:\/\/ged.example\/#\/files\/1024"
    //    }
    //}

    //[REPORT_ID|ACCOUNT_ID|FOLDER_ID|FOLDER_NAME]
    /*
[
  "id|Account:8|Folder:1024|pote 420 7 février",
  "id|Account:8|Folder:1024|pote 420 7 février",
]
    */
    public class DocumentToAddResponse
    {
        public string[] ReportId { get; set; }
        public Report Report { get; set; }
    }
}
