/*
 * Stores, reads, deletes and updates DatabaseQuote rows through sqlite-net's async API, and
 * CreateQuoteTableAsync must run first, as App does at start. Every call asks the database service
 * for its connection again.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using BranoTor.Helpers.Interfaces;
using BranoTor.Models.DatabaseModels;
using SQLite;

namespace BranoTor.Helpers.Implementations
{
    /// <summary>
    /// Keeps submitted quotes in the phone's SQLite database, through the platform's connection.
    /// </summary>
    public class QuoteDbHelper : IQuoteDbHelper
    {
        private readonly IDbService _dbService;

        public QuoteDbHelper(IDbService dbService)
        {
            _dbService = dbService;
        }

        private SQLiteAsyncConnection Connection => _dbService.GetConnection();

        public async Task<bool> CreateQuoteTableAsync()
        {
            // sqlite-net creates the table when it is missing and adds new columns to an existing
            // one without dropping data. The method returns true unless the call throws.
            await Connection.CreateTableAsync<DatabaseQuote>();
            return true;
        }

        public async Task<bool> SaveQuote(DatabaseQuote quote)
        {
            return await Connection.InsertAsync(quote) == 1;
        }

        public async Task<DatabaseQuote> GetQuote(int quoteId)
        {
            // Looks up the row by primary key; no match gives null.
            return await Connection.FindAsync<DatabaseQuote>(quoteId);
        }

        public async Task<bool> DeleteQuote(DatabaseQuote databaseQuote)
        {
            return await Connection.DeleteAsync(databaseQuote) == 1;
        }

        public async Task<IEnumerable<DatabaseQuote>> GetAllQuotes()
        {
            return await Connection.Table<DatabaseQuote>().ToListAsync();
        }

        public async Task<IEnumerable<DatabaseQuote>> GetAllQuotesByUsername(string username)
        {
            return await Connection.Table<DatabaseQuote>().Where(quote => quote.Username == username).ToListAsync();
        }

        public async Task<bool> UpdateQuoteStatus(DatabaseQuote databaseQuote)
        {
            // The raw SQL names the table, so that name must match the table DatabaseQuote maps
            // to. Only Status changes, and an Id with no row gives false.
            return await Connection.ExecuteAsync("UPDATE Quotes SET Status = ? WHERE Id = ?", databaseQuote.Status, databaseQuote.Id) == 1;
        }
    }
}
