/*
 * Calls the account and voogle endpoints through the injected IHttpService. Each URL starts with a
 * base URL that the constructor reads from shared preferences under baseurl. Every method sets the
 * shared _url field and passes it straight into its request. Replies come wrapped in HttpResponse.
 * The create-or-update methods unwrap the first entry of the first list item and give null when
 * the reply or its Data is empty.
 */
using HttpService;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BranoTor.Helpers.Interfaces;
using BranoTor.Models.Data;
using BranoTor.Models.Request;
using BranoTor.Models.Response;
using BranoTor.Services.Interfaces;

namespace BranoTor.Services.Implementations
{
    public class AccountService : IAccountService
    {
        protected readonly IHttpService _httpService;
        /// <summary>
        /// Read only once, in the constructor, so a later change to the stored baseurl preference
        /// does not reach an existing instance.
        /// </summary>
        protected readonly string _baseUrl;
        /// <summary>
        /// Reassigned by every method before its request, so it only holds the URL of the most
        /// recent call.
        /// </summary>
        protected string _url;

        public AccountService(IHttpService httpService, ISharedPreferenceHelper sharedPreferenceHelper)
        {
            _httpService = httpService;
            _baseUrl = sharedPreferenceHelper.GetObj<string>("baseurl");
        }

        public async Task<List<AccountDetail>> GetAccountDetail(GetAccountDetailRequest getAccountDetailRequest, string apiKey)
        {
            _url = _baseUrl + "/accountservice/api/v1/account/customer/";
            // Same customer URL as CreateOrUpdateAccount, but with a different request body and
            // reply shape.
            var accountDetailResponse = await _httpService.PostAsync<HttpResponse<List<GetAccountDetailResponse>>>(_url, getAccountDetailRequest, apiKey);
            // Reads index 0 of Data directly, so an empty list raises an out-of-range exception
            // instead of returning null as the create-or-update methods do.
            return accountDetailResponse.Data[0].AccountLoadResponse;
        }

        public async Task<List<Contact>> GetContacts(GetContactsRequest getContactsRequest, string apiKey)
        {
            _url = _baseUrl + "/accountservice/api/v1/account/contact/";
            // This is the only call here that passes serializer settings, and they ignore null
            // values.
            var contactsResponse = await _httpService.GetAsync<HttpResponse<List<Contact>>>(_url, getContactsRequest, apiKey, new JsonSerializerSettings { NullValueHandling = NullValueHandling.Ignore });
            return contactsResponse.Data;
        }

        public async Task<CreateOrUpdateContactResponse> CreateOrUpdateContact(CreateOrUpdateContactRequest createOrUpdateContactRequest, string apiKey)
        {
            _url = _baseUrl + "/accountservice/api/v1/account/contactload/";
            var createOrUpdateContactResponse = await _httpService.PostAsync<HttpResponse<List<ContactLoadResponse>>>(_url, createOrUpdateContactRequest, apiKey);
            // A null reply or an empty Data list yields null. Example: if Data holds one
            // ContactLoadResponse whose list has two contacts, the first of those two is returned.
            if(createOrUpdateContactResponse != null && createOrUpdateContactResponse.Data.Any())
            {
                return createOrUpdateContactResponse.Data.FirstOrDefault().ContactLoadResponses.FirstOrDefault();
            }

            return null;
        }

        public async Task<List<Account>> GetAccounts(GetAccountRequest getAccountRequest, string apiKey)
        {
            // Accounts are looked up on the voogle service rather than the account service, with
            // the request object sent on a GET.
            _url = _baseUrl + "/voogleservice/api/v1/voogle/";
            var accountsResponse = await _httpService.GetAsync<HttpResponse<List<Account>>>(_url, getAccountRequest, apiKey);
            return accountsResponse.Data;
        }

        public async Task<CreateOrUpdateAccountResponse> CreateOrUpdateAccount(CreateOrUpdateAccountRequest createOrUpdateAccountRequest, string apiKey)
        {
            _url = _baseUrl + "/accountservice/api/v1/account/customer/";
            var createOrUpdateAccountResponse = await _httpService.PostAsync<HttpResponse<List<AccountLoadResponse>>>(_url, createOrUpdateAccountRequest, apiKey);
            // Same unwrapping as CreateOrUpdateContact: a null reply or empty Data gives null,
            // otherwise the first AccountLoadCustomerResponse entry of the first item is returned.
            if(createOrUpdateAccountResponse != null && createOrUpdateAccountResponse.Data.Any())
            {
                return createOrUpdateAccountResponse.Data.FirstOrDefault().AccountLoadResponses.FirstOrDefault();
            }

            return null;
        }
    }
}
