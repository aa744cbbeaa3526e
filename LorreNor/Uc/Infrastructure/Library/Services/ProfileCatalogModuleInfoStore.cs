/*
 * Supplies module catalog XML by reading the whole text of the file whose path was set through
 * StoreLocation, so StoreLocation has to be set first.
 */
using System.IO;
using Microsoft.Practices.CompositeUI.Utility;
using LorreNor.Uc.Infrastructure.Interface.Services;

namespace LorreNor.Uc.Infrastructure.Library.Services
{
    public class ProfileCatalogModuleInfoStore : IModuleInfoStore
    {
        private string catalogFilePath;

        #region Implementation of IModuleInfoStore

        string IModuleInfoStore.StoreLocation
        {
            get { return catalogFilePath; }
            set
            {
                // Null or empty locations are rejected, so a path, once set, is never empty.
                Guard.ArgumentNotNullOrEmptyString(value, "StoreLocation");
                catalogFilePath = value;
            }
        }

        string IModuleInfoStore.GetModuleListXml()
        {
            string moduleCatalog;
            // Any read failure, including a missing file or a path that was never set, yields null
            // rather than an exception.
            try
            {
                moduleCatalog = File.ReadAllText(catalogFilePath);
            }
            catch
            {
                moduleCatalog = null;
            }
            return moduleCatalog;
        }
        #endregion
    }
}
