/*
 * Contract for a cache that saves and reloads itself by file name.
 */
namespace TeldaVik.Caching
{
    public interface PersistableCache
    {
        bool canPersist { get; set; }
        string path{ get; set; }
        void saveSerialized(string filename = "_default_");
        void loadSerialized(string filename = "_default_");
    }
}
