namespace GardeNia.Exception
{
    public class NullAccessTokenException : System.Exception
    {
        /// <summary>
        /// L'exception levée lorsque le jeton d'accès est nul ou vide.
        /// </summary>
        public NullAccessTokenException() : base()
        {
            
        }
        public NullAccessTokenException(string message) : base(message)
        {
        }

        public NullAccessTokenException(string message, System.Exception inner) : base(message, inner)
        {
        }
    }
}
