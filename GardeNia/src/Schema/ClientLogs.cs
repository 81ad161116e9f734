/*
 * Data holder with a single Save flag and no behaviour.
 */
namespace GardeNia.Schema
{
    internal class ClientLogs
    {
        public bool Save { get; set; }
    }
}
