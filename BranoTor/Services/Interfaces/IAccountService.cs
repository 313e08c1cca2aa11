/*
 * Declares asynchronous account and contact operations, each taking a request object and an API
 * key string. The lookups return lists. The create-or-update calls return a single response object
 * that covers both actions.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using BranoTor.Models.Data;
using BranoTor.Models.Request;
using BranoTor.Models.Response;

namespace BranoTor.Services.Interfaces
{
    public interface IAccountService
    {
        Task<List<AccountDetail>> GetAccountDetail(GetAccountDetailRequest getAccountDetailRequest, string apiKey);

        Task<List<Account>> GetAccounts(GetAccountRequest getAccountRequest, string apiKey);

        Task<CreateOrUpdateAccountResponse> CreateOrUpdateAccount(CreateOrUpdateAccountRequest createOrUpdateAccountRequest, string apiKey);

        Task<List<Contact>> GetContacts(GetContactsRequest getContactsRequest, string apiKey);

        Task<CreateOrUpdateContactResponse> CreateOrUpdateContact(CreateOrUpdateContactRequest createOrUpdateContactRequest, string apiKey);
    }
}
