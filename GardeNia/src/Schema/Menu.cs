using System;

namespace GardeNia.Schema
{
    /*
[
    {
        "id" : "MITREC",
        "class" : "Folder",
        "name" : "READ 953 Folder"
    },
    {
        "id" : "MITREC",
        "class" : "Object",
        "name" : "with Query"
    }
]
    */


    public class Menu
    {
        public string Id { get; set; }
        public string Class { get; set; }
        public string Name { get; set; }
    }
}
