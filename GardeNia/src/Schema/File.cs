namespace GardeNia.Schema
{
    internal class File
    {
        public string Name { get; set; }
        public string Content64Encoded { get; set; }

        public File(string name, string content64Encoded)
        {
            Name = name;
            Content64Encoded = content64Encoded;
        }
    }
}
