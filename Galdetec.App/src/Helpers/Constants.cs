/*
 * Gathers the app's fixed configuration in one place: the local database file name, sign-in
 * endpoints and parameters, environment and maintenance selections, API paths, tracker intervals,
 * attachment file-type filters, Google Maps URL templates and, in the nested Literals class,
 * resource keys. Nearly everything is const, so its value is compiled into each caller. The
 * TimeSpan intervals, two ints, the key list and LocalServerUrl are static readonly and are set
 * once, when the type is first initialized. UseLocalServer and Server read LocalServerUrl to
 * rewrite a production URL onto a local server while keeping its path and query.
 * GoogleMapsHelper.GetMapUrl runs the static map template through Server before filling it.
 */
using System;
namespace Galdetec.App.Helpers
{
    public class Constants
    {
        #region Constructor
        /// <summary>
        /// Every member is const or static, so an instance holds no state and this constructor has
        /// nothing to set up.
        /// </summary>
        public Constants()
        {

        }
        #endregion

        #region PROD variables
        // database constants
        public const string DatabaseFilename = "GaldetecMobileApp.db3";

        //IS3 parametrization
        public const string IS3_SCOPES = "openid profile offline_access mobile_api";
        /// <summary>
        /// Asks the authorize endpoint for both an authorization code and an ID token in one
        /// response, which is the OpenID Connect hybrid flow; the offline_access scope above is the
        /// OpenID Connect request for a refresh token.
        /// </summary>
        public const string IS3_RESPONSE_TYPE = "code id_token";
        /// <summary>
        /// The identity server sends its response back to this custom-scheme URI, and under OAuth
        /// it must match a redirect URI registered for the client or the authorize request is
        /// refused.
        /// </summary>
        public const string IS3_REDIRECT_URI = "intent://app.example/redirect";

        public const string RESET_PWD_CHANGED = "ResetPassword/PasswordChanged";
        public const string MAIL_SENT = "MailSent";

        //ENVIROMENTS
        public const string DEV = "DEV";

        public const string PRE = "PRE";

        public const string PRO = "PRO";

        public const string TEST = "TEST";

        //Maintenance KEYS
        public const string Maintenance_DEV = "Galdetec_Maintenance_DEV";

        public const string Maintenance_PRE = "Galdetec_Maintenance_PRE";

        public const string Maintenance_PRO = "Galdetec_Maintenance_PRO";

        //Maintenance Push Notifications Topics
        public const string Maintenance_TOPIC_DEV = "MAINTENANCE_TOPIC_DEV";

        public const string Maintenance_TOPIC_PRE = "MAINTENANCE_TOPIC_PRE";

        /// <summary>
        /// The PRO topic is "PUSH_MAINTENANCE", not "MAINTENANCE_TOPIC_PRO", so topic names cannot
        /// be built by adding an environment suffix to a common prefix.
        /// </summary>
        public const string Maintenance_TOPIC_PRO = "PUSH_MAINTENANCE";

        #region API_KEYS_PRO
        /// <summary>
        /// Ends in '/', so the relative API paths below can be appended directly. Passed through
        /// Server it becomes LocalServerUrl alone: the '/' found after the host is the last
        /// character, so the substring after it is empty.
        /// </summary>
        public const string ApiBaseUrl = "https://mobileapi.example/";
        public const string IS3_AUTHORITY = "https://login.example/identity/connect/authorize";
        public const string IS3_LOGIN = "https://login.example/identity/login";
        public const string IS3_CLIENT_ID = "YOUR_CLIENT_ID";
        public const string IS3_CLIENT_SECRET = "YOUR_CLIENT_SECRET";
        /// <summary>
        /// Shares its host with IS3_AUTHORITY and IS3_LOGIN, so through Server all three keep their
        /// "identity/..." paths on the same local server.
        /// </summary>
        public const string IS3_AUTHORITY_TOKEN = "https://login.example/identity/connect/token";
        public const string IS3_BASIC_CLIENT_ID = "YOUR_CLIENT_ID";

        #endregion

        // Maintenance parametrization

        public const string Environment = PRO;


        /// <summary>
        /// Like Environment, this picks the PRO entry, and so does MAINTENANCE_TOPIC below. The
        /// three are separate constants with no link between them, so choosing DEV or PRE means
        /// changing each one, or the maintenance key and topic will name a different environment
        /// than Environment does.
        /// </summary>
        public const string MAINTENANCE_KEY = Maintenance_PRO;

        public const string MAINTENANCE_TOPIC = Maintenance_TOPIC_PRO;

        #endregion


        #region TEST variables

        // Method names
        public const string EXPENSE_IMAGE_URI = "Api/Expense";
        /// <summary>
        /// Relative paths with no leading '/'. Appended to ApiBaseUrl, which ends in '/', they form
        /// full addresses without a doubled or missing slash.
        /// </summary>
        public const string ATTACH_IMAGE_URI = "Api/Expense/AttachImage";
        public const string ADD_JUSTIFICANT_IMAGE_URI = "Api/Payment/Conciliation";
        public const string REAL_TIME_RECONCILIATION_IMAGE_URI = "Api/Expense/RealTimeReconciliation";

        #endregion


        #region APP CENTER KEYS

        public const string APPCENTER_APPID_ANDROID = "YOUR_APPCENTER_ANDROID_APP_ID";
        public const string APPCENTER_APPID_IOS = "YOUR_APPCENTER_IOS_APP_ID";

        #endregion
        #region Register Device

        public const string CLIENT_ID = "YOUR_DEVICE_REGISTRATION_CLIENT_ID";
        public const string ACCOUNT_TOKEN = "YOUR_ACCOUNT_TOKEN";

        #endregion

        //Api PUBLIC KEY (request hash)
        public static readonly string[] API_PUBLIC_KEYS = new string[]
        {
            "sha256/baFDnWRoKI6f3YPAPUWJp08YJZQRTx2GFjcBObgUdwY=","sha256/5kJvNEMw0KjrCAu7eXY5HZdvyCS13BbA0VJG1RSP91w=", "sha256/r/mIkG3eEpVdm+u/ko/cwxzOMo1bk4TyHIlByibiA5E="
        };

        // Background sync time span
        public static readonly TimeSpan ExpenseTrackerInterval = TimeSpan.FromSeconds(15);
        /// <summary>
        /// Twice ExpenseTrackerInterval: 30 seconds against 15.
        /// </summary>
        public static readonly TimeSpan BackgroundExpenseTrackerInterval = TimeSpan.FromSeconds(30);
        public static readonly TimeSpan ReportTrackerInterval = TimeSpan.FromSeconds(30);
        /// <summary>
        /// Eight minutes, far slower than the 30-second report and reports-to-review intervals.
        /// </summary>
        public static readonly TimeSpan AprovedReportTrackerInterval = TimeSpan.FromMinutes(8);
        public static readonly TimeSpan ReportsToReviewTrackerInterval = TimeSpan.FromSeconds(30);
        public static readonly TimeSpan MasterTrackerInterval = TimeSpan.FromMinutes(3);
        public static readonly TimeSpan NotificationTrackerInterval = TimeSpan.FromMinutes(2);
        /// <summary>
        /// 720 seconds is 12 minutes, the longest of the tracker intervals here.
        /// </summary>
        public static readonly TimeSpan MaintenanceTrackerInterval = TimeSpan.FromSeconds(720);
        public static readonly TimeSpan AdvanceTrackerInterval = TimeSpan.FromSeconds(30);
        public static readonly TimeSpan LimitTimeWaitingBPOData = TimeSpan.FromHours(6);
        public static readonly TimeSpan LimitTimeToResendToAppCenter = TimeSpan.FromHours(1);

        /// <summary>
        /// A composite format string with one placeholder: string.Format(USER_IS_SYNCHRONIZED,
        /// "abc") gives "abcSynchronized", one distinct key per formatted value.
        /// </summary>
        public const string USER_IS_SYNCHRONIZED = "{0}Synchronized";

        // Reports To Review
        public static readonly int MaxReportsToReviewTracker = 30;
        /// <summary>
        /// static readonly rather than const, so the value is read at run time and cannot appear
        /// where a constant expression is required, such as a switch case or an attribute argument.
        /// </summary>
        public static readonly int ReportsToReviewOnDemand = 5;

        //MaintenancePage
        public const string MAINTENANCE_PAGE_TITLE = "Maintenance Page";

        //Certificate Pinning
        public const string CERT_PUBLIC_KEY = "3082010A0282010100DD419A3F2CEA3F5BCFD25C5004780904D4DD0DF94A4C88B4026AD0333CCA16CCFA62130D1E6F8DD6DD9C9B1CD2661158F507A06878074F4A17A9E9AC522ADD731ED09BB1407E8DCACECFF717AE3C2B73A17C911A80215C8C31535EAB40A14F76039AC4B2B798FB52EB52D106725A920F8F0F00C91AE1BBA14CE6C5979FBFA31B973E7A81CB4D8A49D2337248673A4CB8B97DB2942DCEEC0F7BAFEBCBD287F3367A4E3B535938815FFC2E7EF7250B7263E74D62214E25CC03D281128243D1A9F0AE1F92D472657F9F2003EF1370B5F02416ADB218765C69DDE980151842BEA4E341A527260B1E7469EAF8738D7B91E4AE9B45C5A8213ED65D269F4026E4C7074D0203010001";

        //Appcenter Certificate
        public const string RAW_DATA = "YOUR_BASE64_PFX_CERTIFICATE";

        public const string PASS_PHRASE = "YOUR_CERTIFICATE_PASSPHRASE";


        #region PDF attachments
        public const string JSON_EXTENSION = "json";
        /// <summary>
        /// Decimal 4,000,000, not 4 × 1024 × 1024 (4,194,304).
        /// </summary>
        public const int MAXIMUM_PDF_SIZE = 4000000;
        /// <summary>
        /// Upper case, unlike JSON_EXTENSION, so a case-sensitive comparison with a lower-case
        /// "pdf" will not match.
        /// </summary>
        public const string PDF_EXTENSION = "PDF";
        public const string ANDROID_PDF_FILETYPE = "application/pdf";
        public const string ANDROID_IMAGES_FILETYPE = "image/*";
        /// <summary>
        /// iOS pickers take uniform type identifiers instead of MIME types.
        /// </summary>
        public const string IOS_PDF_FILETYPE = "com.adobe.pdf";
        public const string IOS_IMAGES_FILETYPE = "public.image";
        #endregion

        #region GoogleMaps
        public const string GOOGLE_MAPS_API_KEY = "YOUR_GOOGLE_MAPS_API_KEY";
        /// <summary>
        /// Placeholders in order are API key, user input, language and session token. string.Format
        /// inserts the input as given, so any spaces or '&amp;' in it must already be URL-encoded
        /// or they will alter the query.
        /// </summary>
        public const string GOOGLE_PLACES_API_AUTOCOMPLETE_PATH = "https://maps.googleapis.com/maps/api/place/autocomplete/json?key={0}&input={1}&language={2}&sessiontoken={3}";
        /// <summary>
        /// {2} follows the destination with no separator, so whatever fills it must supply its own
        /// leading "&amp;", for example for extra parameters, or be empty; the API key is {3}.
        /// </summary>
        public const string GOOGLE_DIRECTIONS_API_PATH = "https://maps.googleapis.com/maps/api/directions/json?origin={0}&destination={1}{2}&key={3}";
        /// <summary>
        /// A fixed 420x500 image at scale 2. {0} is the map center and {1} an encoded polyline
        /// drawn with weight 3. Through Server with a local server set, the result is
        /// LocalServerUrl + "maps/api/staticmap?" with the query and placeholders kept.
        /// </summary>
        public const string GOOGLE_MAPS_STATIC_MAP_API_PATH = "https://maps.googleapis.com/maps/api/staticmap?center={0}&size=420x500&scale=2&path=weight:3|enc:{1}&key={2}";
        #endregion

        public const int MaxDelegationsToShow = 50;

        #region Local server
        /// <summary>
        /// GALDETEC_SERVER_URL (e.g. "http://127.0.0.1:5080/", ending in '/') points every server
        /// call at one local server; unset, the production URLs stand.
        /// </summary>
        public static readonly string LocalServerUrl = System.Environment.GetEnvironmentVariable("GALDETEC_SERVER_URL");

        /// <summary>
        /// True for any non-empty value. LocalServerUrl is static readonly, so the environment
        /// variable is read only once, at type initialization, and setting it afterwards changes
        /// nothing.
        /// </summary>
        public static bool UseLocalServer => !string.IsNullOrEmpty(LocalServerUrl);

        /// <summary>
        /// Keeps only the path (and query, for URL templates) of productionUrl on the local server,
        /// e.g. "https://login.example/identity/connect/token" gives "http://127.0.0.1:5080/identity/connect/token".
        /// </summary>
        public static string Server(string productionUrl) =>
            UseLocalServer ? LocalServerUrl + productionUrl.Substring(productionUrl.IndexOf('/', productionUrl.IndexOf("//") + 2) + 1) : productionUrl;
        #endregion

        /// <summary>
        /// Literal keys for LiteralsHelper.GetLiteral.
        /// </summary>
        public static class Literals
        {
            /// <summary>
            /// Each value equals its own name. When LiteralsHelper.GetLiteral finds no resource for
            /// a key it returns the key unchanged, so a missing translation appears on screen as
            /// this text.
            /// </summary>
            public const string AdvanceResumePage_HelpModalBody = "AdvanceResumePage_HelpModalBody";
            public const string AlertMessage_ExpenseUploadFailed = "AlertMessage_ExpenseUploadFailed";
            public const string AlertMessage_ReportUploadFailed = "AlertMessage_ReportUploadFailed";
            public const string CommonMobileApp_Comments = "CommonMobileApp_Comments";
            public const string CommonMobileApp_Edit = "CommonMobileApp_Edit";
            public const string CommonMobileApp_Undo = "CommonMobileApp_Undo";
            public const string EditReportPage_EditHeader = "EditReportPage_EditHeader";
            public const string ExpensePage_InfoErrorLecturaDigitalExpense = "ExpensePage_InfoErrorLecturaDigitalExpense";
            public const string ExpensePage_InfoErrorLecturaOCR = "ExpensePage_InfoErrorLecturaOCR";
            public const string ExpensePage_InfoNeedMetadata = "ExpensePage_InfoNeedMetadata";
            public const string ForgetPasswordPage_Accept = "ForgetPasswordPage_Accept";
            public const string ImageSourceSelectorModal_Manually = "ImageSourceSelectorModal_Manually";
            public const string ImageSourceSelectorModal_PickPicture = "ImageSourceSelectorModal_PickPicture";
            public const string ImageSourceSelectorModal_TakePicture = "ImageSourceSelectorModal_TakePicture";
            public const string InternationalVAT_InfoDefaultRate = "InternationalVAT_InfoDefaultRate";
            public const string InternationalVAT_InfoNotDefaultRate = "InternationalVAT_InfoNotDefaultRate";
            public const string InternationalVAT_InfoRate = "InternationalVAT_InfoRate";
            public const string ManualExpensePage_SaveRecords = "ManualExpensePage_SaveRecords";
            public const string ModalButton_Understood = "ModalButton_Understood";
            public const string Modal_BlockTipFields_BodyContentInfo = "Modal_BlockTipFields_BodyContentInfo";
            public const string Modal_DigitalExpensesInfoBody = "Modal_DigitalExpensesInfoBody";
            public const string Modal_DigitalExpensesInfoTitle = "Modal_DigitalExpensesInfoTitle";
            public const string Modal_PdfTooBigBody = "Modal_PdfTooBigBody";
            public const string Modal_PdfTooBigTitle = "Modal_PdfTooBigTitle";
            public const string NewReportPage_EditHeader = "NewReportPage_EditHeader";
            public const string PerDiemWizardPage_ModalPercentageBody = "PerDiemWizardPage_ModalPercentageBody";
            public const string PerDiemWizardPage_ModalPercentageTitle = "PerDiemWizardPage_ModalPercentageTitle";
            public const string RatingMessage = "RatingMessage";
            public const string RatingMessage2 = "RatingMessage2";
            public const string RatingMessage3 = "RatingMessage3";
            public const string RatingMessageTitle = "RatingMessageTitle";
            public const string RatingMessageTitle2 = "RatingMessageTitle2";
            public const string ReportPage_Aproval = "ReportPage_Aproval";
            public const string ReportPage_CardTransactionsPendingModalBody = "ReportPage_CardTransactionsPendingModalBody";
            public const string ReportPage_CardTransactionsPendingModalTitle = "ReportPage_CardTransactionsPendingModalTitle";
            public const string ReportPage_ExchangeRateRequired = "ReportPage_ExchangeRateRequired";
            public const string ReportPage_Reject = "ReportPage_Reject";
            public const string ReportPage_RequestAproval = "ReportPage_RequestAproval";
            public const string ReportPage_RequestAprovalEmail = "ReportPage_RequestAprovalEmail";
            public const string ReportPage_RequestError = "ReportPage_RequestError";
            public const string ReportPage_RequesterDigitalSignatureRequired = "ReportPage_RequesterDigitalSignatureRequired";
            public const string ReportPage_ShowReportsSamePeriod = "ReportPage_ShowReportsSamePeriod";
            public const string ReportPage_SubmitReportSubTitle = "ReportPage_SubmitReportSubTitle";
            public const string ReportPage_SubmitReportSubTitle2 = "ReportPage_SubmitReportSubTitle2";
            public const string ReportPage_SubmitReportTitle = "ReportPage_SubmitReportTitle";
            public const string ReportPage_ViewPendingExpensesToBeConfirmed = "ReportPage_ViewPendingExpensesToBeConfirmed";
            public const string ReportProblemPage_Comment = "ReportProblemPage_Comment";
            public const string ReportProblemPage_PageTitle2 = "ReportProblemPage_PageTitle2";
            public const string ReportProblemPage_PageTitle3 = "ReportProblemPage_PageTitle3";
            public const string ReportProblemPage_ProblemTitle = "ReportProblemPage_ProblemTitle";
            public const string ReportProblemPage_Send = "ReportProblemPage_Send";
            public const string ReportProblemPage_Thank = "ReportProblemPage_Thank";
            public const string ReportProblemPage_ThankSubTitle = "ReportProblemPage_ThankSubTitle";
            public const string ReportProblemPage_ThankSubTitle2 = "ReportProblemPage_ThankSubTitle2";
            public const string ReportToReviewPage_ReviewerDigitalSignatureRequired = "ReportToReviewPage_ReviewerDigitalSignatureRequired";
            public const string SaveCardTransactionModal_AddLater = "SaveCardTransactionModal_AddLater";
            public const string SaveCardTransactionModal_Body = "SaveCardTransactionModal_Body";
            public const string SaveCardTransactionModal_JustifyNow = "SaveCardTransactionModal_JustifyNow";
            public const string SaveCardTransactionModal_SaveWithoutJustifying = "SaveCardTransactionModal_SaveWithoutJustifying";
            public const string SaveCardTransactionModal_Title = "SaveCardTransactionModal_Title";
            public const string SaveCardTransaction_AddComments = "SaveCardTransaction_AddComments";
            public const string SavedExpensePage_ErrorOnSaveImage = "SavedExpensePage_ErrorOnSaveImage";
            public const string SubmitFeedBack_SubTitle = "SubmitFeedBack_SubTitle";
            public const string SubmitFeedBack_SubTitle2 = "SubmitFeedBack_SubTitle2";
            public const string SubmitFeedBack_Title = "SubmitFeedBack_Title";
            public const string SubmitFeedBack_Title2 = "SubmitFeedBack_Title2";
        }

    }
}
