/*
 * Contract for a named module that saves and loads its own state.
 */
namespace TeldaVik.Storage {

    public interface IStorable {
        string ModuleName { get; }
        bool saveToStorage(string folderOrDatabase);
        bool loadFromStorage(string folderOrDatabase);
    }
}
