namespace GardeNia.Exception;

public class EncryptionException : global::System.Exception
{
    public EncryptionException(string message) : base(message) { }
}
