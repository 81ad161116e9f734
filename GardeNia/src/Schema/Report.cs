using System.Linq;
using static GardeNia.Logging.LogHandler;

namespace GardeNia.Schema
{
    public class Report
    {
        public string HmsDate { get; set; }
        public string Title { get; set; }
        public string Date { get; set; }
        public string Status { get; set; }
        public string SpaceName { get; set; }
        public string[] Destination { get; set; }
        public string Info { get; set; }
        public string Icon { get; set; }
        public string Warning { get; set; }
        public int Size { get; set; }
        public Link Link { get; set; }

        public void Print()
        {
            Log("[ INFO ] Report data:");
            Log("            HmsDate     : " + HmsDate);
            Log("            Title       : " + Title);
            Log("            Date        : " + Date);
            Log("            Status      : " + Status);
            Log("            SpaceName   : " + SpaceName);
            Log("            Destination : " + string.Join(", ", Destination));
            Log("            Info        : " + Info);
            Log("            Warning     : " + Warning);
            Log($"            Size        : {Size}");
            Log("            Link.Url    : " + Link.Url);
        }
    }
}
