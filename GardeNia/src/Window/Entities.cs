/*
 * IVue implementers report their EVue value; EVue lists Welcome, Settings, History, About and
 * Null.
 */
namespace GardeNia.Window
{
    public interface IVue
    {
        public EVue GetEVue();
    }
}

namespace GardeNia
{
    public enum EVue
    {
        Welcome,
        Settings,
        History,
        About,
        Null
    }
}
