namespace GardeNia.Schema
{
    /*
         "pictogram" : {
            "content64Encoded" : "lfkezlfkzeflf",
            "extension"        : "png"
        }
    */
    public class Pictogram
    {
        public string Content64Encoded { get; set; }
        public string Extension { get; set; }
    }
}
