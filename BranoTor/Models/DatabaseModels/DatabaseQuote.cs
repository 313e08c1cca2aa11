using System;
using SQLite;
using BranoTor.Models.Constants;
using BranoTor.Models.Data;

namespace BranoTor.Models.DatabaseModels
{
    /// <summary>
    /// A submitted quote as kept on the phone, per user, with the server task to poll and its status
    /// (Pending until the poll completes or fails).
    /// </summary>
    [Table("Quotes")]
    public class DatabaseQuote
    {
        public DatabaseQuote()
        {
        }

        public DatabaseQuote(Cart cart, string username)
        {
            Username = username;
            Status = QuoteConstants.Pending;
            CreatedDate = DateTime.Now;
            PackageName = cart.Package?.Name;
            ClientName = cart.Quote?.Contact?.FullName;
        }

        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }

        [Indexed]
        public string Username { get; set; }

        public string TaskId { get; set; }

        public string Status { get; set; }

        public DateTime CreatedDate { get; set; }

        public string PackageName { get; set; }

        public string ClientName { get; set; }
    }
}
