/*
 * Shows a cart's name and cost totals and, from the Continue command, either passes the cart on to
 * the account search or submits it as a final quote. OnNavigatingTo fills Cart, FinalQuote and
 * ImageFileStore from navigation parameters, and these decide what Continue does. A final
 * submission runs SubmitQuote, which calls CreateQuote to complete the cart's quote, attach the
 * images and send it to the quote service. SubmitQuote then saves the quote locally with the task
 * id the service returned. The loader that SubmitQuote starts is ended by Continue's finally block
 * whatever the outcome.
 */
using HttpService;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using BranoTor.Constants;
using BranoTor.Helpers.Interfaces;
using BranoTor.Models.Data;
using BranoTor.Models.DatabaseModels;
using BranoTor.Services.Constants;
using BranoTor.Services.Interfaces;

namespace BranoTor.ViewModels
{
    public class QuotePageViewModel : ViewModelBase
    {
        /// <summary>
        /// Used only by SubmitQuote, to store the submitted quote on the device after the service
        /// has accepted it.
        /// </summary>
        readonly IQuoteDbHelper _quoteDbHelper;
        /// <summary>
        /// Used only by CreateQuote; its result is the task id that SubmitQuote stores.
        /// </summary>
        readonly IQuoteService _quoteService;

        Cart _cart;
        public Cart Cart
        {
            get { return _cart; }
            set
            {
                // Setting a value equal to the current one raises no change notification.
                if (Equals(_cart, value))
                    return;
                _cart = value;
                OnPropertyChanged();
            }
        }

        string _cartName;
        public string CartName
        {
            get { return _cartName; }
            set
            {
                if (string.Equals(_cartName, value))
                    return;
                _cartName = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Stays at the constructor's zero unless OnNavigatingTo receives a cart that has a
        /// Package.
        /// </summary>
        decimal _totalMonthlyCost;
        public decimal TotalMonthlyCost
        {
            get { return _totalMonthlyCost; }
            set
            {
                // Decimal equality ignores scale, so going from 5.0M to 5.00M counts as no change
                // and raises nothing.
                if (Equals(_totalMonthlyCost, value))
                    return;
                _totalMonthlyCost = value;
                OnPropertyChanged();
            }
        }

        decimal _totalOnceOffCost;
        public decimal TotalOnceOffCost
        {
            get { return _totalOnceOffCost; }
            set
            {
                if (Equals(_totalOnceOffCost, value))
                    return;
                _totalOnceOffCost = value;
                OnPropertyChanged();
            }
        }

        bool _finalQuote;
        /// <summary>
        /// Chooses the Continue branch: true submits the quote, false moves on to the account
        /// search. It keeps its value when a navigation carries no FinalQuote parameter.
        /// </summary>
        public bool FinalQuote
        {
            get { return _finalQuote; }
            set
            {
                if (_finalQuote == value)
                    return;
                _finalQuote = value;
                OnPropertyChanged();
            }
        }

        List<CameraResult> _imageFileStore;
        /// <summary>
        /// Photos from the Media parameter; CreateQuote turns each entry's Path into the attachment
        /// name and extension and its File into the attachment data.
        /// </summary>
        public List<CameraResult> ImageFileStore
        {
            get { return _imageFileStore; }
            set
            {
                if (Equals(_imageFileStore, value))
                    return;
                _imageFileStore = value;
                OnPropertyChanged();
            }
        }

        public DelegateCommand Continue =>
            new DelegateCommand(async () =>
            {
                try
                {
                    // Stays empty on the submission branch; only the search branch adds the cart.
                    NavigationParameters navParams = new NavigationParameters();
                    var navigationPath = "";
                    // When the user cancels the submission alert, navigationPath stays empty and
                    // the page stays as it is.
                    if (FinalQuote)
                    {
                        if (await _pageDialogService.DisplayAlertAsync("Quote Submission", "Please note that you are about to submit your quote. You will not be able to make any changes to the created quote after this point in the process", "Continue", "Cancel"))
                        {
                            await SubmitQuote(Cart);
                            // The leading slash makes Prism navigate absolutely, replacing the
                            // page stack, so the submitted quote cannot be reached with Back; the
                            // page name in front comes from shared preferences under
                            // "navigationpage".
                            navigationPath = $"/{_sharedPreferenceHelper.GetObj<string>("navigationpage")}{NavigationPaths.SalesOrderSubmittedPage}";
                        }
                    }
                    else
                    {
                        navParams.Add("Cart", Cart);
                        navigationPath = NavigationPaths.SearchForClientPage;
                    }
                    if (navigationPath != "")
                        await _navigationService.NavigateAsync(navigationPath, navParams);
                }
                catch (HttpServiceException e)
                {
                    string message = ServiceConstants.HandleErrorCode(e.StatusCode);
                    await _pageDialogService.DisplayAlertAsync("Error", message, "Ok");
                }
                catch (Exception)
                {
                    // A server that cannot be reached gets the general error rather than a crash.
                    await _pageDialogService.DisplayAlertAsync("Error", ServiceConstants.HandleErrorCode(System.Net.HttpStatusCode.Ambiguous), "Ok");
                }
                finally
                {
                    // SubmitQuote starts the loader; it must not stay over the page after an error.
                    EndLoader();
                }
            }, CanExecute);

        public QuotePageViewModel(INavigationService navigationService, IPageDialogService pageDialogService, ISharedPreferenceHelper sharedPreferenceHelper, IQuoteDbHelper quoteDbHelper, IQuoteService quoteService) : base(navigationService, pageDialogService, sharedPreferenceHelper)
        {
            _quoteDbHelper = quoteDbHelper;
            _quoteService = quoteService;
            Title = "Cart";
            TotalMonthlyCost = 0.00M;
            TotalOnceOffCost = 0.00M;
        }

        /// <summary>
        /// The quote is created on the server first, so a failed creation throws before anything is
        /// saved locally. The local record takes the cart argument and the "username" from shared
        /// preferences, while CreateQuote works on the Cart property.
        /// </summary>
        public async Task SubmitQuote(Cart cart)
        {
            StartLoader("Finalizing quote submission...");
            var taskId = await CreateQuote();

            var quote = new DatabaseQuote(cart, _sharedPreferenceHelper.GetObj<string>("username"));
            quote.TaskId = taskId;
            await _quoteDbHelper.SaveQuote(quote);
        }
        /// <summary>
        /// Completes Cart.Quote and sends it with the API key, returning the service's task id.
        /// When Cart.Quote is null no field is set and the null quote is passed to the service as
        /// it is.
        /// </summary>
        public async Task<string> CreateQuote()
        {
            SetLoaderText("Creating Quote...");
            string apiPassword = GetApiKey();
            if (Cart.Quote != null)
            {
                Cart.Quote.IncludeAllAddOns(Cart.VoipAddOn, Cart.UpsAddOn, Cart.LteAddOn, Cart.ShowMaxAddOn, Cart.Package, Cart.InterimPackage);
                // These read Account.AccountDetail, which the account search put on the quote; if
                // either is null a NullReferenceException reaches Continue's general error alert.
                Cart.Quote.ServiceCustomerNumber = Cart.Quote.Account.AccountDetail.ServiceAccountNumber;
                Cart.Quote.BillingCustomerNumber = Cart.Quote.Account.AccountDetail.BillingAccountNumber;
                Cart.Quote.OwnerCustomerNumber = Cart.Quote.Account.AccountDetail.AccountNumber;
                Cart.Quote.Comments = "SC2";
                Cart.Quote.CreateQuoteComment = "Created from Mirirex Fibre Mobile App";
                Cart.Quote.QueueName = "Smart Configurator Queue";
                Cart.Quote.ConvertFlag = "Y";

                // Without a Media parameter the quote's Attachments are left as they were.
                if (ImageFileStore != null)
                {
                    List<MobileSales.Models.Data.Attachment> attachments = new List<MobileSales.Models.Data.Attachment>();
                    ImageFileStore.ForEach(image =>
                    {
                        var attachment = new MobileSales.Models.Data.Attachment
                        {
                            Filename = GetFilename(image.Path),
                            Extension = GetFileExtension(image.Path),
                            Buffer = System.Web.HttpUtility.UrlEncode(GetFileData(image.File))
                        };
                        attachments.Add(attachment);
                    });
                    // An empty ImageFileStore gives no attachments, and Attachments keeps its
                    // earlier value.
                    if (attachments.Any())
                    {
                        // Sent as a JSON array of objects with Filename, Extension and Buffer.
                        Cart.Quote.Attachments = Newtonsoft.Json.JsonConvert.SerializeObject(attachments);
                    }
                }
            }
            return await _quoteService.CreateQuote(Cart.Quote, apiPassword);
        }
        /// <summary>
        /// Reads the whole media stream into one array sized by its Length and returns it as
        /// base64; the using block disposes the stream.
        /// </summary>
        public string GetFileData(Plugin.Media.Abstractions.MediaFile mediaFile)
        {
            string base64 = "";
            using (Stream stream = mediaFile.GetStream())
            {
                byte[] bytes = new byte[stream.Length];
                stream.Read(bytes, 0, (int)stream.Length);
                base64 = Convert.ToBase64String(bytes);
            }
            return base64;
        }
        public string GetFilename(string path)
        {
            return System.IO.Path.GetFileNameWithoutExtension(path);
        }
        public string GetFileExtension(string path)
        {
            // Drops the dot: ".jpg" becomes "jpg", and a path without an extension gives an empty
            // string.
            return System.IO.Path.GetExtension(path).Replace(".", "");
        }
        /// <summary>
        /// Missing parameters leave earlier values in place. The cart is read first because the
        /// name, totals and InterimPackage default all depend on it.
        /// </summary>
        public override void OnNavigatingTo(NavigationParameters parameters)
        {
            if (parameters.ContainsKey("Cart"))
            {
                Cart = parameters["Cart"] as Cart;
            }
            if (Cart != null && Cart.Package != null)
            {
                // With ProviderName "A" and ContractTerm "B" the name reads "A: B".
                CartName = Cart.Package.ProviderName + ": " + Cart.Package.ContractTerm;
                TotalMonthlyCost = Cart.TotalMonthlyCost();
                TotalOnceOffCost = Cart.TotalOnceOffCost();
            }
            if (Cart != null && Cart.InterimPackage == null)
            {
                // Gives the cart an unselected interim package, so CreateQuote hands
                // IncludeAllAddOns a package object rather than null.
                Cart.InterimPackage = new InterimPackage { IsSelected = false };
            }
            if (parameters.ContainsKey("FinalQuote"))
            {
                // Convert.ToBoolean takes a bool as it is and parses a string such as "true".
                FinalQuote = Convert.ToBoolean(parameters["FinalQuote"]);
            }
            if (parameters.ContainsKey("Media"))
            {
                // The as-cast leaves ImageFileStore null when the parameter is not a
                // List<CameraResult>.
                ImageFileStore = parameters["Media"] as List<CameraResult>;
            }
        }
    }
}
