using System;
using System.Linq;
using System.Net;
using System.Text.Encodings.Web;

namespace GardeNia.Schema.Database
{
    /*
     "HMSDate": "2025-02-26 13:49:12",
     "Title": "GMA Doc",
     "Date": "20250226",
     "Status": "Deposited",
     "SpaceName": "V3DOX123",
     "Info": "",
     "Warning": "",
     * "Size"    : 235
     "Link": {
     "Url": "https:\/\/ged.example\/#\/files\/1024"
    }
     */
    public class HistoryEntry
    {
        public string Date { get; set; }
        public string FileName { get; set; }
        public string FileDate { get; set; }
        public string Status { get; set; }
        public string Chest { get; set; }
        public string[] Destination { get; set; }
        public object DepositOrClassed { get; set; }
        public int FileSize { get; set; }
        public string Url { get; set; }
        public string Icon { get; set; }
        public string Info { get; set; }
        public string Warning { get; set; }
        public int Size {  get; set; }


        public HistoryEntry(string date, string fileName, string fileDate, string status, string chest, string [] destination, int size, string url, string icon, string? info = null, string? warning = null)
        {
            Date = date;
            FileName = fileName;
            FileDate = fileDate;
            Status = status;
            Chest = chest;
            Destination = destination;
            Size = size;
            Icon = icon;
            Url = url;
            Info = info;
            Warning = warning;
        }

        public string ToHtmlTr()
        {
            var destination = "";
            var destinationTxt = WebUtility.HtmlEncode(string.Join(" ,",Destination));
            var chest = WebUtility.HtmlEncode(Chest);
            var url = JavaScriptEncoder.Default.Encode(Url ?? "");
            var info = "";
            var warning = "";
            var icon = "";
            var size = Math.Max(1, Math.Round(Size/1024.0, 0)).ToString("N0");
            if(Info != null)
            {
                info = $"<span class='info'><img class='ico' src='./assets/info.png'/>{WebUtility.HtmlEncode(Info)}</span>";
            }
            if(Warning != null)
            {
                warning = $"<span class='warning'><img class='ico' src='./assets/Warning.png'/>{WebUtility.HtmlEncode(Warning)}</span>";
            }
            if(Icon != null)
            {
                icon = $"src='data:image/png;base64,{WebUtility.HtmlEncode(Icon)}'";
            }
            if(Chest != null)
            {
                destination = $"<span><img class='chest-icon' {icon}/>{chest} {destinationTxt}</span>";
            }
            

            return $@"<tr onclick='postMessage(""{url}"")'>
    <td class='Date text-center'>
        <span>{WebUtility.HtmlEncode(Date)}</span>
    </td>
    <td class='FileName'>
        <span>{WebUtility.HtmlEncode(FileName)}</span>
    </td>  
    <td class='FileDate text-center'>
        <span>{WebUtility.HtmlEncode(FileDate)}</span>
    </td>    
    <td class='Status text-center'>
        <span>{WebUtility.HtmlEncode(Status)}</span>
    </td>
    <td class='SpaceName'>
        <span>{chest}</span>
    </td>
    <td class='Deposit'>
        {destination}{info}{warning}
    </td>
    <td class='Size text-end'>
        <span>{size}</span>
    </td>
</tr>";

        }
    }
}
