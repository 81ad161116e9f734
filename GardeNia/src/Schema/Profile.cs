namespace GardeNia.Schema
{
    /*
{
    "status"       : "active",
    "name"         : "Doe",
    "firstName"    : "John",
    "birthName"    : "Doe",  
    "sex"          : 'male',  
    "birth"        : {
                           "date" : "20130712",           
                           "city" : "Sampletown",
                           "county"  : "fzile",
                           "pays"  : "france"    
                        }, 
    "privateSpaceId"  : "lt-008-P",
    "IDFile"       :  "IDFILE x00010" 
}
    */

    public class Profile
    {
        public enum SexEnum { male, female }
        public string Status { get; set; }
        public string Name { get; set; }
        public string FirstName { get; set; }
        public string BirthName { get; set; }
        public string Sex { get; set; }
        public string PrivateSpaceId { get; set; }
        public object IDFile { get; set; }
        public Birth Birth { get; set; } = new();
    }
}
