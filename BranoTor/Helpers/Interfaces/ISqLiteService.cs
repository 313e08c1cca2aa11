/*
 * Mirrors members of sqlite-net's SQLiteAsyncConnection, whose insert, update and delete calls
 * return counts of affected rows.
 */
using SQLite;
using System.Threading.Tasks;

namespace BranoTor.Helpers.Interfaces
{
    public interface ISqLiteService
    {
        AsyncTableQuery<T> Table<T>() where T : new();

        Task<int> InsertAsync(object item);

        Task<int> UpdateAsync(object item);

        Task<int> DeleteAsync(object item);

        /// <summary>
        /// CreateFlags.None is the default, so callers may omit the argument.
        /// </summary>
        Task<CreateTablesResult> CreateTableAsync<T>(CreateFlags createFlags = CreateFlags.None) where T : new();
    }
}
