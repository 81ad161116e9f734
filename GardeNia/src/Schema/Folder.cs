namespace GardeNia.Schema
{
    /*
    {
                            "id": "97722",
                            "name": "bob",
                            "level": "1",
                            "archiveDate": null,
                            "keywords": [],
                            "home": null,
                            "about": "Dépôt de documents.",
                            "modificationDate": "2024-05-08 09:48:24",
                            "class": "Folder",
                            "parent": "955"
                        }
    */
    public class Folder
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public string Level { get; set; }
        public string ArchiveDate { get; set; }
        public object[] Keywords { get; set; }
        public string Home { get; set; }
        public string About { get; set; }
        public string ModificationDate { get; set; }
        public string Class { get; set; }
        public string Parent { get; set; }
    }
}
