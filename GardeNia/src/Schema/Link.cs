namespace GardeNia.Schema
{
    /*
    {
    "url": "https://server.example/pages/backoffice.php?menu=MITR_FOLDER&postActions=write&settings=1&idFolder=943"
}
    */
    public class Link
    {
        public string Url { get; set; }
    }
}
