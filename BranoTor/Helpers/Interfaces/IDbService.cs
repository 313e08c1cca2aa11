/*
 * Declares one method that hands out a sqlite-net asynchronous connection.
 */
using SQLite;

namespace BranoTor.Helpers.Interfaces
{
    public interface IDbService
    {
        SQLiteAsyncConnection GetConnection();
    }
}
