/*
 * Plain data holder for a birth date and place, with no logic.
 */
namespace GardeNia.Schema
{
    public class Birth
    {
        public string Date { get; set; }
        public int ZipCode { get; set; }
        public string City { get; set; }
        public string Country { get; set; }
    }
}
