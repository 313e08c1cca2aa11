/*
 * Declares asynchronous storage operations for DatabaseQuote records: table creation, save, fetch,
 * delete and status update.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using BranoTor.Models.DatabaseModels;

namespace BranoTor.Helpers.Interfaces
{
    public interface IQuoteDbHelper
    {
        Task<bool> CreateQuoteTableAsync();

        Task<bool> SaveQuote(DatabaseQuote quote);

        /// <summary>
        /// Takes an integer id; the other lookups return sequences rather than single records.
        /// </summary>
        Task<DatabaseQuote> GetQuote(int quoteId);

        Task<bool> DeleteQuote(DatabaseQuote databaseQuote);

        Task<IEnumerable<DatabaseQuote>> GetAllQuotes();

        Task<IEnumerable<DatabaseQuote>> GetAllQuotesByUsername(string username);

        Task<bool> UpdateQuoteStatus(DatabaseQuote databaseQuote);
    }
}
