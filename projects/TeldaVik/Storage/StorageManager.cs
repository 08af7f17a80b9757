/*
 * Holds one shared list of storable modules and passes save or load calls to each, in registration
 * order, all with the same application-data folder. Callers get the instance via getInstance and
 * register modules before saving or loading.
 */
using System.Collections.Generic;

using TeldaVik.Utils;

namespace TeldaVik.Storage {

    public class StorageManager {
        protected List<IStorable> _modules;

        protected static StorageManager _storageManager;

        protected StorageManager() {

            _modules = new List<IStorable>();

        }

        public static StorageManager getInstance() {
            if (_storageManager == null) {
                _storageManager = new StorageManager ();
            }
            return _storageManager;
        }

        /// <summary>
        /// moduleName is ignored, and registering the same module twice makes it save and load
        /// twice.
        /// </summary>
        public bool register(IStorable module, string moduleName) {
            _modules.Add(module);
            return true;
        }

        public bool saveToStorage() {

            string folder = SpecialFolder.appDataFolder("net", "TeldaVik");
            bool success = true;

            foreach (IStorable module in _modules) {
                // &= does not short-circuit, so later modules still run after a failure; the
                // result is true only if all succeed, or if none are registered.
                success &= module.saveToStorage(folder);
            }

            return success;
        }

        public bool loadFromStorage() {

            string folder = SpecialFolder.appDataFolder("net", "TeldaVik");
            bool success = true;

            foreach (IStorable module in _modules) {
                success &= module.loadFromStorage(folder);
            }

            return success;
        }

    }
}
