namespace GardeNia.Schema
{
    /*
[
    {
        "label"    : "Folder name",
        "pictogram": "ico/emailico.png",
        "menuId"   : "MITSEM",
        "subMenus" : [
            {
                "label"     : "Mon super lien",
                "pictogram" : "ico/califico.png",
                "link"      : "http://blog.example/#/post/link"
            }
        ]
    }
]
    */
    public class Hub
    {
        public string Label { get; set; }
        public Pictogram Pictogram { get; set; }
        public string MenuId { get; set; }
        public Hub[] SubMenus { get; set; }
        public string Link { get; set; }
    }
}
