/*
 * Identifiers returned for a created or updated contact, read by
 * AccountService.CreateOrUpdateContact.
 */
namespace BranoTor.Models.Response
{
    public class CreateOrUpdateContactResponse
    {
        public string AccountId { get; set; }
        public string ContactNumber { get; set; }
        public string ContactId { get; set; }
    }
}
