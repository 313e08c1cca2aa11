/*
 * Backs the client details page, where the user confirms a contact's identity and contact details
 * before a quote is finalised. Navigation parameters fill the cart, mode, contact and root page,
 * and the picker setters copy choices into the shared Contact and switch field locks and title
 * lists. Tapping continue validates the Contact, creates or updates the account and contact
 * through the account service depending on the root page, and moves on to the quote page with the
 * cart and captured photos. Photos are kept twice: paths in Images for display and camera results
 * in _imageFileStore for the next page.
 */
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using System;
using System.Net;
using BranoTor.Helpers.Interfaces;
using System.Collections.Generic;
using BranoTor.Constants;
using BranoTor.Models.Data;
using System.Collections.ObjectModel;
using BranoTor.Enums;
using System.Linq;
using Tangent.Controls;
using System.Threading.Tasks;
using System.Text.RegularExpressions;
using BranoTor.Models.Helpers.Interfaces;
using BranoTor.Models.Request;
using BranoTor.Models.Response;
using BranoTor.Services.Interfaces;
using HttpService;

namespace BranoTor.ViewModels
{
	public class ClientDetailsPageViewModel : ViewModelBase
	{
		private string _selectedIdType;
		private string _selectedGender;
		private string _selectedTitle;
		/// <summary>
		/// Holds the camera result of each supported capture, in capture order; it is handed to
		/// QuotePage under the "Media" key, while Images only holds paths for display.
		/// </summary>
		private readonly List<CameraResult> _imageFileStore;
		private readonly ICameraHelper _cameraHelper;
		private readonly IValidationHelper _validationHelper;
		private readonly IAccountService _accountService;
		#region -----Properties -----
		private string _rootPage;
		public string RootPage
		{
			get => _rootPage;
			set
			{
				if (string.Equals(_rootPage, value, StringComparison.Ordinal))
					return;
				_rootPage = value;
				OnPropertyChanged();
			}
		}

		private Contact _contact;

		public Contact Contact
		{
			get => _contact;
			set
			{
				if (Equals(_contact, value))
					return;
				_contact = value;
				// Re-raises the IdNumberChanged command property so bindings that use it fetch a
				// fresh command for the new Contact.
				OnPropertyChanged(nameof(IdNumberChanged));
				OnPropertyChanged();
			}
		}
		private Mode _mode;
		public Mode Mode
		{
			get => _mode;
			set
			{
				if (_mode == value) return;
				_mode = value;
				OnPropertyChanged();
			}
		}

		private bool _isLocked;
		public bool IsLocked
		{
			get => _isLocked;
			set
			{
				if (_isLocked == value) return;
				_isLocked = value;
				OnPropertyChanged();
			}
		}
		private bool _idNumberIsLocked;
		public bool IdNumberIsLocked
		{
			get => _idNumberIsLocked;
			set
			{
				if (_idNumberIsLocked == value) return;
				_idNumberIsLocked = value;
				OnPropertyChanged();
			}
		}
		/// <summary>
		/// True only when SelectedIdType is exactly "Passport".
		/// </summary>
		private bool _isPassport;
		public bool IsPassport
		{
			get => _isPassport;
			set
			{
				if (_isPassport == value) return;
				_isPassport = value;
				OnPropertyChanged();
			}
		}
		private Cart _cart;
		public Cart Cart
		{
			get => _cart;
			set
			{
				if (Equals(_cart, value))
					return;
				_cart = value;
				OnPropertyChanged();
			}
		}
		private ObservableCollection<GridImage> _images;

		public ObservableCollection<GridImage> Images
		{
			get => _images;
			set
			{
				if (Equals(_images, value))
					return;
				_images = value;
				OnPropertyChanged();
			}
		}
		/// <summary>
		/// Hex colour of the ID field: "#FF0000" until IdNumberChanged accepts the number, then
		/// "#008000".
		/// </summary>
		private string _idControlColour;

		public string IdControlColour
		{
			get => _idControlColour;
			set
			{
				if (string.Equals(_idControlColour, value, StringComparison.Ordinal))
					return;
				_idControlColour = value;
				OnPropertyChanged();
			}
		}
		public string SelectedIdType
		{
			get => _selectedIdType;

			set
			{
				if (string.Equals(_selectedIdType, value, StringComparison.Ordinal))
					return;
				// The Contact updates below run only on a real change, because the equality check
				// above returns first.
				SetProperty(ref _selectedIdType, value);
				if (Contact != null)
				{
					Contact.IdType = _selectedIdType;
					IsPassport = _selectedIdType == "Passport";

					// Mode must already be set for the locks to be right, which is why
					// OnNavigatingTo reads "Mode" before "Contact".
					HandleIdTypeChanged(Mode, Contact);
				}
				OnPropertyChanged(nameof(IdNumberChanged));
			}
		}
		public string SelectedGender
		{
			get => _selectedGender;

			set
			{
				if (string.Equals(_selectedGender, value, StringComparison.Ordinal))
					return;
				SetProperty(ref _selectedGender, value);
				if (Contact != null)
				{
					Contact.Gender = _selectedGender;

					// Only "Male" and "Female" switch the title list; null or any other value
					// keeps the current Titles.
					if (_selectedGender == "Male")
					{
						Titles = ContactConstants.GetMaleTitles();
					}
					else if (_selectedGender == "Female")
					{
						Titles = ContactConstants.GetFemaleTitles();
					}
				}
			}
		}
		public string SelectedTitle
		{
			get => _selectedTitle;
			set
			{
				if (string.Equals(_selectedTitle, value, StringComparison.Ordinal))
					return;
				SetProperty(ref _selectedTitle, value);
				if (Contact != null)
				{
					// A null selection never clears Contact.Title; the field is set back to the
					// contact's stored title instead, and SetProperty raises the change again.
					if (_selectedTitle != null)
					{
						Contact.Title = _selectedTitle;
					}
					else
					{
						SetProperty(ref _selectedTitle, Contact.Title);
					}
				}
			}
		}
		private string[] _countries;
		public string[] Countries
		{
			get => _countries;
			set
			{
				if (Equals(_countries, value))
					return;
				_countries = value;
				OnPropertyChanged();
			}
		}
		private string[] _jobTitles;
		public string[] JobTitles
		{
			get => _jobTitles;
			set
			{
				if (Equals(_jobTitles, value))
					return;
				_jobTitles = value;
				OnPropertyChanged();
			}
		}
		private string[] _titles;
		public string[] Titles
		{
			get => _titles;
			set
			{
				if (Equals(_titles, value))
					return;
				_titles = value;
				OnPropertyChanged();
			}
		}
		private CreateOrUpdateContactResponse _contactInformation;
		public CreateOrUpdateContactResponse ContactInformation
		{
			get => _contactInformation;
			set
			{
				if (Equals(_contactInformation, value))
					return;
				_contactInformation = value;
				OnPropertyChanged();
			}
		}
		private CreateOrUpdateAccountResponse _accountContactInformation;
		public CreateOrUpdateAccountResponse AccountContactInformation
		{
			get => _accountContactInformation;
			set
			{
				if (Equals(_accountContactInformation, value))
					return;
				_accountContactInformation = value;
				OnPropertyChanged();
			}
		}
		#endregion
		#region -----Constructors -----
		public ClientDetailsPageViewModel(INavigationService navigationService, IPageDialogService pageDialogService, ISharedPreferenceHelper sharedPreferenceHelper, ICameraHelper cameraHelper, IValidationHelper validationHelper, IAccountService accountService) : base(navigationService, pageDialogService, sharedPreferenceHelper)
		{
			_cameraHelper = cameraHelper;
			_validationHelper = validationHelper;
			_accountService = accountService;

			Title = "Confirm Details";
			Contact = new Contact();
			Images = new ObservableCollection<GridImage>();
			IdControlColour = "#FF0000"; // Start off Colour of ID field as red

			// Both lists are sorted alphabetically once here and are not rebuilt later.
			Countries = ContactConstants.GetCountries().OrderBy(country => country).ToArray();
			JobTitles = ContactConstants.GetJobTitles().OrderBy(jobTitle => jobTitle).ToArray();
			Titles = new string[] { };

			_imageFileStore = new List<CameraResult>();
			// Set after Contact exists so the setter copies "Male" into it and loads the male
			// titles in place of the empty array above.
			SelectedGender = "Male";

		}
		#endregion
		#region -----Public Methods -----
		/// <summary>
		/// A new command is built on every read. Validation runs before the loader starts, so bad
		/// input only shows an alert, and the finally block calls EndLoader on every path.
		/// </summary>
		public DelegateCommand ContinueWithQuoteTapped
		{
			get
			{
				return new DelegateCommand(async () =>
				{
					try
					{
						if (Contact != null)
							Contact.JobTitle = "MANAGER";
						if (Cart?.Quote != null) Cart.Quote.Mode = Mode;
						ValidateContact();
						StartLoader("Processing Quote...");
						await ContinueWithQuoteAsync(RootPage, Cart, Contact);
						var navigationParameters = new NavigationParameters
						{
							{"Cart", Cart},
							{"FinalQuote", true},
							{"Media", _imageFileStore}
						};
						await _navigationService.NavigateAsync("QuotePage", navigationParameters);
					}
					catch (ArgumentException ex)
					{
						await _pageDialogService.DisplayAlertAsync("Error", ex.Message, "Ok");
					}
					catch (HttpServiceException hex)
					{
						// Service failures show the text HandleErrorCode gives for their status
						// code; any other exception below uses the text for a fixed
						// HttpStatusCode.Ambiguous.
						var errorMsg = BranoTor.Services.Constants.ServiceConstants.HandleErrorCode(hex.StatusCode);
						await _pageDialogService.DisplayAlertAsync("Error", errorMsg, "Ok");
					}
					catch (Exception)
					{
						var errorMsg = BranoTor.Services.Constants.ServiceConstants.HandleErrorCode(HttpStatusCode.Ambiguous);
						await _pageDialogService.DisplayAlertAsync("Error", errorMsg, "Ok");
					}
					finally
					{
						EndLoader();
					}

				}, () => CanExecute());
			}
		}
		/// <summary>
		/// Take a photo and add it to the images list to be displayed in a Gallery.
		/// </summary>
		public DelegateCommand TakePhotoCommand
		{
			get
			{
				return new DelegateCommand(async () =>
					{
						// CapturePhoto returns null when the camera is not supported, "" when
						// nothing usable came back or an error was already shown, and otherwise
						// the file path.
						var photo = await CapturePhoto();

						if (photo != null)
						{
							// An empty path, such as after a cancelled capture or an error, adds
							// nothing and shows no second alert.
							if (!string.IsNullOrWhiteSpace(photo))
								Images.Add(new GridImage(photo));
						}
						else
							await _pageDialogService.DisplayAlertAsync("Error", "Camera failed to initialised or is not supported", "Ok");
					}
				);
			}
		}
		/// <summary>
		/// Validate ID, Get Date of Birth and Gender from ID
		/// </summary>
		public DelegateCommand<string> IdNumberChanged
		{
			get
			{
				return new DelegateCommand<string>(text =>
				{
					// For ID numbers the helper decides validity and derives date of birth and
					// gender; for other ID types the field turns green at once.
					if (SelectedIdType == "ID Number")
					{
						if (_validationHelper.IsValidIdNumber(text))
						{
							IdControlColour = "#008000";
							Contact.DateOfBirth = _validationHelper.GetDateOfBirthFromId(text);
							SelectedGender = _validationHelper.GetGenderFromId(text);
						}
						else
						{
							IdControlColour = "#FF0000";
							// Setting the birth date to now makes the 18-year check in
							// ValidateIdFields fail, and a null gender clears Contact.Gender
							// through the SelectedGender setter, so an invalid number cannot pass
							// validation.
							Contact.DateOfBirth = DateTime.Now;
							SelectedGender = null;
						}
					}
					else
						IdControlColour = "#008000";
				});
			}
		}
		#endregion
		/// <summary>
		/// Existing contacts lock every field. New contacts with an ID number lock the other fields
		/// but leave the number editable, and new passport contacts unlock everything. Any other
		/// combination leaves both flags as they were.
		/// </summary>
		public void HandleIdTypeChanged(Mode mode, Contact contact)
		{
			if (mode == Mode.Existing)
			{
				IsLocked = true;
				IdNumberIsLocked = true;
			}
			else if (mode == Mode.New && contact.IdType == "ID Number")
			{
				IsLocked = true;
				IdNumberIsLocked = false;
			}
			else if (mode == Mode.New && contact.IdType == "Passport")
			{
				IsLocked = false;
				IdNumberIsLocked = false;
			}
		}
		/// <summary>
		/// Capture a photo with the Camera and set a FileImageSource to an Image control.
		/// </summary>
		public async Task<string> CapturePhoto()
		{
			try
			{
				var filePath = "";
				var photo = await _cameraHelper.CapturePhotoAsync(new Plugin.Media.Abstractions.StoreCameraMediaOptions()
				{
					Directory = "SmartConfigurator",
					Name = $"image-sc-{DateTime.Now.ToString("ddMMyyyyHHmmss")}",
					CompressionQuality = 50,
					DefaultCamera = Plugin.Media.Abstractions.CameraDevice.Rear,
					PhotoSize = Plugin.Media.Abstractions.PhotoSize.Medium,

				});
				// The block is entered for a supported result with both a file and a path, or for
				// any unsupported result. Otherwise filePath keeps its "" value.
				if (photo != null && (photo.File != null && photo.Path != null || !photo.IsSupported))
				{
					if (photo.IsSupported)
					{
						filePath = photo.Path;
						_imageFileStore.Add(photo);
					}
					else
						filePath = null;
				}
				return filePath;
			}
			catch (Exception ex)
			{
				await _pageDialogService.DisplayAlertAsync("Error", ex.Message, "Ok");
			}

			return "";
		}
		/// <summary>
		/// Throws ArgumentException with a message for the user at the first failed rule. The
		/// command catches it and shows it as an alert.
		/// </summary>
		public void ValidateContact()
		{
			if (Contact == null)
				throw new ArgumentException($"The contact is not set. Please try again.");
			if (string.IsNullOrWhiteSpace(Contact.IdType))
				throw new ArgumentException($"Please fill in Type of ID");

			ValidateIdFields();
			ValidateCommonFields();
			ValidatePassportFields();
		}
		//ID number must be valid, minimum age of 18
		public void ValidateIdFields()
		{
			// The gender and age checks below apply to passports as well, not only to ID numbers.
			if (Contact.IdType == "ID Number" && !_validationHelper.IsValidIdNumber(Contact.IdNumber))
				throw new ArgumentException($"ID Number is invalid");
			if (string.IsNullOrWhiteSpace(Contact.Gender))
				throw new ArgumentException($"Please fill in Gender");
			// Age is counted in 365-day years, so the limit is 18 × 365 = 6570 days since
			// DateOfBirth.
			if ((DateTime.Now - Contact.DateOfBirth).TotalDays / 365 < 18)// invalid age
				throw new ArgumentException($"Please select Valid Date of Birth, contact must be at least 18");
		}
		//passport fields
		public void ValidatePassportFields()
		{
			if (Contact.IdType == "Passport")
			{
				if (string.IsNullOrWhiteSpace(Contact.IdCountry))
					throw new ArgumentException($"Please fill in Country");
				if (Contact.IdExpiry <= DateTime.Now)
					throw new ArgumentException($"Please fill in Passport Expiry");
			}
		}
		//fields that are common for  ID  and passport each contact mode
		public void ValidateCommonFields()
		{
			if (string.IsNullOrWhiteSpace(Contact.IdNumber))
				throw new ArgumentException($"Please fill in ID/Passport Number");
			if (string.IsNullOrWhiteSpace(Contact.Title))
				throw new ArgumentException($"Please fill in Title");
			if (string.IsNullOrWhiteSpace(Contact.FirstName))
				throw new ArgumentException($"Please fill in First Name");
			if (string.IsNullOrWhiteSpace(Contact.LastName))
				throw new ArgumentException($"Please fill in LastName");
			if (string.IsNullOrWhiteSpace(Contact.JobTitle))
				throw new ArgumentException($"Please fill in Job Title");
			if (string.IsNullOrWhiteSpace(Contact.CellularPhone))
				throw new ArgumentException($"Please fill in Mobile Number");
			// The number is sanitised before the pattern check, so the pattern sees the cleaned
			// value and the cleaned value is stored back on the Contact.
			Contact.CellularPhone = SanitizeNumber(Contact.CellularPhone);
			if (string.IsNullOrWhiteSpace(Contact.EmailAddress))
				throw new ArgumentException($"Please fill in Email Address");
			// Accepts "+27" or "0", then a digit from 6 to 8, then eight more digits; for example
			// "0821234567" is 0, 8 and eight digits, ten characters in all.
			if (!Regex.Match(Contact.CellularPhone, @"^[+]{1}[2]{1}[7]{1}[6-8]{1}[0-9]{1}[0-9]{7}$|^[0]{1}[6-8]{1}[0-9]{1}[0-9]{7}$").Success)
				throw new ArgumentException($"Mobile number is not valid");
			if (!Regex.Match(Contact.EmailAddress, @"^\w+([-+.']\w+)*@\w+([-.]\w+)*\.\w+([-.]\w+)*$").Success)
				throw new ArgumentException($"Email address is not valid");
		}	
		/// <summary>
		/// CreateOrUpdate Contact & Account. Add Contact to Cart Quote. 
		/// </summary>
		public async Task ContinueWithQuoteAsync(string rootPage, Cart cart, Contact contact)
		{
			CreateOrUpdateContactResponse contactCreateOrUpdateResponse = null;
			// "SelectContactPage" only saves the contact. "SearchForClientPage" creates the
			// account first and then saves the contact with the new account ids. Any other root
			// page calls no service and leaves ContactInformation null.
			if (rootPage == "SelectContactPage")
			{
				contactCreateOrUpdateResponse = await CreateOrUpdateContact(contact);
			}
			else if(rootPage == "SearchForClientPage")
			{
				// A fresh Account replaces any account already on the quote before the service is
				// called.
				cart.Quote.Account = new Account()
				{
					AccountDetail = new AccountDetail()
				};		
				var createOrUpdateAccountResponse = await CreateOrUpdateAccount(contact, cart);
				if (createOrUpdateAccountResponse != null)
				{
					cart.Quote.Account.AccountDetail.AccountId = createOrUpdateAccountResponse.AccountId;
					cart.Quote.Account.AccountDetail.AccountNumber = createOrUpdateAccountResponse.AccountNumber;
					cart.Quote.Account.AccountDetail.AddressSpcId = createOrUpdateAccountResponse.AddressSpecId;
					cart.Quote.Account.AccountDetail.ContactNumber = createOrUpdateAccountResponse.ContactNumber;
					cart.Quote.Account.AccountDetail.BillingAccountNumber = createOrUpdateAccountResponse.ServiceAccountNumber;
					cart.Quote.Account.AccountDetail.BillingAccountId = createOrUpdateAccountResponse.BillingAccountId;
					cart.Quote.Account.AccountDetail.ServiceAccountId = createOrUpdateAccountResponse.ServiceAccountId;
					cart.Quote.Account.AccountDetail.ServiceAccountNumber = createOrUpdateAccountResponse.ServiceAccountNumber;
					cart.Quote.Account.AccountDetail.ContactId = createOrUpdateAccountResponse.ContactId;

					contact.AccountId = createOrUpdateAccountResponse.AccountId;
					contact.AccountNumber = createOrUpdateAccountResponse.AccountNumber;

					// The contact is saved only after AccountId and AccountNumber are copied onto
					// it, so the contact request carries the new account.
					contactCreateOrUpdateResponse = await CreateOrUpdateContact(contact);
				}
			}
			// Runs for every root page, so the quote always ends up holding this contact, even
			// when nothing was saved.
			cart.Quote.Contact = contact;
			ContactInformation = contactCreateOrUpdateResponse;

			if (ContactInformation != null)
			{
				// The quote's contact number is taken from the saved contact's ContactId, and only
				// when a response came back.
				Cart.Quote.ContactNumber = ContactInformation.ContactId;
			}
		}
		public async Task<CreateOrUpdateContactResponse> CreateOrUpdateContact(Contact contact)
		{
			var loaderText = "";
			// The loader text depends only on Mode; the request is the same for both cases.
			if (Mode == Mode.New)
				loaderText = "Creating Contact...";
			else
				loaderText = "Updating Contact...";
			SetLoaderText(loaderText);
			var apiKey = GetApiKey();

			var createOrUpdateContactRequest = new CreateOrUpdateContactRequest
			{
				AccountId = contact.AccountId,
				AccountNumber = contact.AccountNumber,
				ContactNumber = contact.ContactNumber,
				CellularPhone = contact.CellularPhone,
				Email = contact.EmailAddress,
				FirstName = contact.FirstName,
				IdCountry = contact.IdCountry,
				IdNumber = contact.IdNumber,
				IdType = contact.IdType,
				LastName = contact.LastName,
				Title = contact.Title,
				Gender = contact.Gender,
				JobTitle = contact.JobTitle
			};

			return await _accountService.CreateOrUpdateContact(createOrUpdateContactRequest, apiKey);
		}
		public async Task<CreateOrUpdateAccountResponse> CreateOrUpdateAccount(Contact contact,Cart cart)
		{
			var loaderText = "";

			// When reached through ContinueWithQuoteAsync, the root page is "SearchForClientPage",
			// so the loader shows "Creating Account...".
			if (RootPage == "SearchForClientPage")
				loaderText = "Creating Account...";
			else
				loaderText = "Updating Account...";
			SetLoaderText(loaderText);
			var apiKey = GetApiKey();

			var createOrUpdateAccountRequest = new CreateOrUpdateAccountRequest
			{
				Name = contact.FullName,
				RegistrationNumber = contact.IdNumber,
				PhoneNumber = contact.CellularPhone,
				EmailAddress = contact.EmailAddress,
				AddressPostalCode = cart.Quote.Address.PostalCodeBox,
				AddressPostalStreet = $"{cart.Quote.Address.StreetNumber} {cart.Quote.Address.Street}",
				AddressPostalCity = cart.Quote.Address.Town,
				AddressPostalProvince = cart.Quote.Address.Province,
				AddressPostalCountry = cart.Quote.Address.Country,
				AddressPhysicalName = cart.Quote.Address.DocId
			};

			return await _accountService.CreateOrUpdateAccount(createOrUpdateAccountRequest, apiKey);
		}
		#region -----Overrides -----
		/// <summary>
		/// Each key is optional, and a missing key keeps the current value. Cart and Mode are read
		/// before Contact, so the ID-type handling set off by SelectedIdType sees the incoming
		/// mode.
		/// </summary>
		public override void OnNavigatingTo(NavigationParameters parameters)
		{
			if (parameters.ContainsKey("Cart"))
				Cart = parameters["Cart"] as Cart;

			if (parameters.ContainsKey("Mode"))
				Mode = (Mode)parameters["Mode"];

			if (parameters.ContainsKey("Contact"))
			{
				Contact = parameters["Contact"] as Contact;
				// The title is read before gender and ID type are applied, and assigned last,
				// after Titles has been switched to the list for the contact's gender.
				var title = Contact?.Title;
				if (Contact != null)
				{
					SelectedGender = Contact.Gender;
					SelectedIdType = Contact.IdType;
					SelectedTitle = title;
				}
			}
			if (parameters.ContainsKey("RootPage"))
				RootPage = parameters["RootPage"] as string;
		}
		/// <summary>
		///Reset TouchCount on page navigated to prevent multiple taps.
		/// </summary>
		public override void OnNavigatedTo(NavigationParameters parameters)
		{
			TouchCount = 0;
		}
		#endregion 
	}
}
