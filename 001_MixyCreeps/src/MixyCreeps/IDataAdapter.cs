/*
 * Shared contract for saved-data adapters: a data path, plus copying values from another adapter.
 */
namespace MixyCreeps
{
    /// <summary>
    /// Generic interface of the data adapter
    /// </summary>
    public interface IDataAdapter
    {
        string DataPath { get; set; }

        void SetFromPreviousVersion<T>(T adapter) where T : IDataAdapter;
    }
}
