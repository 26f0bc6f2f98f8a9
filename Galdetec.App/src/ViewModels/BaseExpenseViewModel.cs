/*
 * Drives an expense or mileage detail screen. It holds the expense being edited, the active
 * profile, and picker lists for categories, subcategories, payment types, projects and reports,
 * each with a string-bound selection that resolves to an entity by name. Choosing a category sets
 * off a cascade: the category is resolved, the subcategory is cleared, and subcategories, custom
 * fields and VAT rates are reloaded before CheckCategoryAmount applies any fixed amount and
 * provider label. Derived classes supply parameter loading, category filtering, bin visibility and
 * some hooks, and call the Load and Fill helpers to populate the pickers. The Get helpers read the
 * selections back for saving and fall back to the stored expense values, while PersistExpense,
 * DeleteExpense and the report helpers write changes and refresh report totals.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows.Input;
using Galdetec.App.Components;
using Galdetec.App.Core.Synchronization;
using Galdetec.App.Data.Repositories.Interfaces;
using Galdetec.App.DTO;
using Galdetec.App.DTO.Enum;
using Galdetec.App.Enum;
using Galdetec.App.Helpers;
using Galdetec.App.Managers.Interfaces;
using Galdetec.App.ViewModels.DynamicFields;
using Galdetec.App.ViewModels.NavigationParameters;
using Galdetec.App.Views;
using Microsoft.AppCenter.Analytics;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Galdetec.App.ViewModels
{
    /// <summary>
    /// Abstract base holding the state, picker logic and save helpers shared by the expense detail
    /// screens. Derived classes provide parameter loading, category and subcategory filtering, bin
    /// visibility and the real-time payment-type choice through its abstract members.
    /// </summary>
    public abstract class BaseExpenseViewModel : GaldetecBaseViewModel
    {
        /// <summary>
        /// Protected so derived classes can query categories directly. It is also exposed read-only
        /// through CategoryRepository.
        /// </summary>
        protected readonly ICategoryRepository _categoryRepository;
        private readonly IPaymentTypeRepository _paymentTypeRepository;
        private readonly IReportRepository _reportRepository;
        private readonly IReportToReviewRepository _reportToReviewRepository;
        private readonly IProjectRepository _projectRepository;
        /// <summary>
        /// Builds each custom-field view model. It is used only from BuildNewDynamicFieldViewModel.
        /// </summary>
        private readonly IDynamicFieldViewModelFactory _dynamicFieldViewModelFactory;

        /// <summary>
        /// The managers are protected so derived classes save and query through the same instances
        /// used here. The repositories above stay private, apart from the three exposed as
        /// properties.
        /// </summary>
        protected readonly IReportManager _reportManager;
        protected readonly IReportToReviewManager _reportToReviewManager;
        protected readonly IDynamicFieldManager _dynamicFieldManager;
        protected readonly ICategoryManager _categoryManager;
        protected readonly IPaymentTypeManager _paymentTypeManager;
        protected readonly IExpenseManager _expenseManager;
        protected readonly IMileageManager _mileageManager;
        protected readonly IDynamicFieldValueManager _dynamicFieldValueManager;
        protected readonly IDynamicFieldViewModelManager _dynamicFieldViewModelManager;

        /// <summary>
        /// Read-only accessors over three of the injected repositories, for callers outside the
        /// class that need the same data sources.
        /// </summary>
        public ICategoryRepository CategoryRepository => _categoryRepository;
        public IPaymentTypeRepository PaymentTypeRepository => _paymentTypeRepository;
        public IProjectRepository ProjectRepository => _projectRepository;

        /// <summary>
        /// Code below treats this as either an Expense or a Mileage. Several methods cast it to
        /// Expense to reach OriginAmmount, ImagePath or to save it, and PersistExpense branches on
        /// both types.
        /// </summary>
        private SummarizedExpense expenseData;

        public SummarizedExpense ExpenseData
        {
            get => expenseData;

            set
            {
                // Setting the expense also refreshes the flags derived from it: read-only OCR
                // fields, editable OCR fields and multi-capture.
                if (Equals(expenseData, value)) return;
                expenseData = value;
                OnPropertyChanged(nameof(ReadOnlyOCRFields));
                OnPropertyChanged(nameof(EditableOCRFields));
                OnPropertyChanged(nameof(CanMultiCapture));
                OnPropertyChanged(nameof(ExpenseData));
            }
        }

        /// <summary>
        /// Combined with the profile's CanEditExpense to lock the amount for failed or
        /// revision-pending expenses. An attached image without edit permission keeps the captured
        /// amount fixed.
        /// </summary>
        private bool hasImage;

        public bool HasImage
        {
            get => hasImage;

            set
            {
                if (hasImage == value) return;
                hasImage = value;
                OnPropertyChanged(nameof(HasImage));
            }
        }

        /// <summary>
        /// CleanPaymentTypes and SelectedPaymentMethodChange read this without a null check, so
        /// they need a loaded profile. Most visibility getters treat a null profile as hidden.
        /// </summary>
        private Profile userProfile;

        protected Profile UserProfile
        {
            get => userProfile;
            set
            {
                // Visibility, VAT and title bindings all depend on the profile, so they are raised
                // together.
                if (Equals(userProfile, value)) return;
                userProfile = value;
                OnPropertyChanged(nameof(CanMultiCapture));
                OnPropertyChanged(nameof(CustomVATsEnabled));
                OnPropertyChanged(nameof(CustomVATsActive));
                OnPropertyChanged(nameof(ProviderVisible));
                OnPropertyChanged(nameof(CategoryVisible));
                OnPropertyChanged(nameof(SubCategoryVisible));
                OnPropertyChanged(nameof(NotesVisible));
                OnPropertyChanged(nameof(CommentsTitle));
                OnPropertyChanged(nameof(UserProfile));
            }
        }

        /// <summary>
        /// Set once in the constructor from the injected profile manager. It is passed as the
        /// current user to the category, project and custom-field queries.
        /// </summary>
        private int currentUserId;

        protected int CurrentUserId
        {
            get => currentUserId;

            set
            {
                if (currentUserId == value) return;
                currentUserId = value;
                OnPropertyChanged(nameof(CurrentUserId));
            }
        }

        /// <summary>
        /// Identifies the expense whose custom-field values are loaded, and is stamped on each
        /// field view model built. GetFieldToShow compares it with a field's ExternalId to decide
        /// whether an existing view model can be reused.
        /// </summary>
        private string expenseExternalId;

        public string ExpenseExternalId
        {
            get => expenseExternalId;

            set
            {
                if (string.Equals(expenseExternalId, value, StringComparison.Ordinal)) return;
                expenseExternalId = value;
                OnPropertyChanged(nameof(ExpenseExternalId));
            }
        }

        private ICommand attachmentsCommand;

        public ICommand AttachmentsCommand
        {
            get => attachmentsCommand;

            set
            {
                if (Equals(attachmentsCommand, value)) return;
                attachmentsCommand = value;
                OnPropertyChanged(nameof(AttachmentsCommand));
            }
        }

        /// <summary>
        /// Looked up once, when the instance is created. It does not follow later literal changes
        /// unless it is assigned again.
        /// </summary>
        private string emptySelectedValue = LiteralsHelper.GetLiteral("ManualExpensePage_Select");

        public string EmptySelectedValue
        {
            get => emptySelectedValue;

            set
            {
                if (string.Equals(emptySelectedValue, value, StringComparison.Ordinal)) return;
                emptySelectedValue = value;
                OnPropertyChanged(nameof(EmptySelectedValue));
            }
        }

        /// <summary>
        /// Text of the -1 entry placed first in each picker built here. The selection setters treat
        /// a value equal to it as empty, the same as null or an empty string.
        /// </summary>
        private string noSelectedValue = LiteralsHelper.GetLiteral("Picker_NoSelection");

        public string NoSelectedValue
        {
            get => noSelectedValue;

            set
            {
                if (string.Equals(noSelectedValue, value, StringComparison.Ordinal)) return;
                noSelectedValue = value;
                OnPropertyChanged(nameof(NoSelectedValue));
            }
        }

        /// <summary>
        /// Bank-movement and reconciled expenses keep their captured values read-only, except on
        /// the first load.
        /// </summary>
        protected bool ReadOnlyOCRFields =>
            ExpenseData is Expense expense && (expense.IsBankMovement || expense.IsReconciled);

        /// <summary>
        /// On the first load everything is writable. After that, writability is the inverse of
        /// ReadOnlyOCRFields. While this is false, SetAmmount and CheckCategoryAmount do nothing.
        /// </summary>
        protected bool EditableOCRFields => IsFirstTime || !ReadOnlyOCRFields;

        /// <summary>
        /// Bin visibility is delegated to the derived class through CanShowBin.
        /// </summary>
        public bool CanDelete => CanShowBin();

        /// <summary>
        /// Multi-capture is shown when the profile allows it, or when the expense already has
        /// images attached.
        /// </summary>
        public bool CanMultiCapture => UserProfile != null && UserProfile.MultiCapture ||
                                       ExpenseData != null && ExpenseData.AttachedImages.Any();

        /// <summary>
        /// With no parameters, the expense is editable.
        /// </summary>
        public bool CanEdit => ExpenseParameters?.CanEdit ?? true;

        /// <summary>
        /// Picker entries for categories. When built by FillCategoriesPicker the list starts with
        /// the -1 no-selection entry and leaves out integration-only categories, which stay in
        /// Categories.
        /// </summary>
        private ObservableCollection<ExtendedPickerModel> categoriesStr;

        public ObservableCollection<ExtendedPickerModel> CategoriesStr
        {
            get => categoriesStr;

            set
            {
                if (Equals(CategoriesStr, value)) return;
                categoriesStr = value;
                OnPropertyChanged(nameof(CategoriesStr));
            }
        }

        /// <summary>
        /// Holds the category name chosen in the picker. The entity is resolved by name, so two
        /// categories with the same name resolve to the first one in Categories.
        /// </summary>
        private string _selectedCategory;

        public string SelectedCategoryStr
        {
            get => _selectedCategory;

            set
            {
                if (string.Equals(_selectedCategory, value, StringComparison.Ordinal)) return;

                // Snapshot the expense, category and subcategory before anything changes.
                // CheckCategoryAmount compares the provider text against the previous selection,
                // and needs the old values to do it.
                var antExpense = ExpenseData;
                var antSelectedCategory = SelectedCategory;
                var antSelectedSubCategory = SelectedSubCategory;

                _selectedCategory = value;
                OnPropertyChanged(nameof(SelectedCategoryStr));

                // A value equal to the no-selection text counts as empty, so picking the -1 entry
                // clears SelectedCategory.
                IsEmptySelectedCategory = string.IsNullOrEmpty(value) || value.Equals(NoSelectedValue);
                // Matches by Name against Categories, which also holds integration-only entries. A
                // name that is not in the list gives null, and the no-category branch below runs
                // even though IsEmptySelectedCategory stays false.
                SelectedCategory = !IsEmptySelectedCategory
                    ? Categories.FirstOrDefault(x => x.Name == value)
                    : null;
                // Clearing the subcategory string runs its setter, which nulls
                // SelectedSubCategory. This must happen before the subcategory list is reloaded,
                // so that no subcategory from the old category survives.
                SelectedSubCategoryStr = string.Empty;
                // Derived classes override SetCurrency; the base version does nothing. It runs
                // after the subcategory is cleared and before the subcategory list is reloaded.
                SetCurrency();

                // On review screens the reviewed user's subcategories for this category are
                // loaded. A null or false review flag takes the current-user path instead.
                if (ExpenseParameters != null && ExpenseParameters.IsReview.HasValue && ExpenseParameters.IsReview.Value)
                    LoadSubCategoriesToReview(SelectedCategory, ExpenseParameters.UserId);
                else
                    LoadSubCategories(SelectedCategory);

                if (SelectedCategory != null)
                {
                    // Custom fields are loaded for the category itself only when it has no
                    // subcategories of its own. Otherwise they are emptied until a subcategory is
                    // picked, which then loads its own fields.
                    if (SubCategories == null || !SubCategories.Any(i =>
                        i.IdParentCategory == SelectedCategory.Id))
                    {
                        // The external id is passed only when non-empty; an empty id is sent as
                        // null.
                        LoadDynamicFields(
                            !string.IsNullOrEmpty(ExpenseExternalId) ? ExpenseExternalId : null,
                            SelectedCategory.Id);
                    }
                    else
                    {
                        DynamicFields = new ObservableCollection<DynamicFieldViewModel>();
                    }

                    // VAT rates are keyed by the category id. The base LoadCustomVATRates is empty
                    // and derived classes fill it in.
                    LoadCustomVATRates(SelectedCategory.Id);
                    // The currency can be changed only when the category carries no fixed amount
                    // and the expense comes from neither a bank movement nor a reconciliation.
                    IsCurrencyEditable = !ReadOnlyOCRFields && SelectedCategory.Ammount == decimal.Zero;
                    // Receives the pre-change category and subcategory, so it can tell provider
                    // text that was filled automatically from text the user typed.
                    CheckCategoryAmount(antExpense, SelectedCategory, SelectedSubCategory, antSelectedCategory,
                        antSelectedSubCategory);
                }
                else
                {
                    // The previous category forced an amount, either fixed or self-limited. Put
                    // back the amount and currency the expense originally had, so the forced value
                    // does not stay behind.
                    if (antSelectedCategory != null &&
                        (antSelectedCategory.Ammount != decimal.Zero || antSelectedCategory.SelfLimitedAmount != decimal.Zero))
                    {
                        // Reads the origin values from the pre-change snapshot, which must be an
                        // Expense for the cast to succeed.
                        SetAmmount(((Expense)antExpense).OriginAmmount);
                        SetCurrency(((Expense)antExpense).OriginCurrencyId);
                    }

                    // With no category, only the fields linked to category 0 are loaded, and VAT
                    // rates are loaded for 0 as well.
                    LoadDynamicFields(
                        !string.IsNullOrEmpty(ExpenseExternalId) ? ExpenseExternalId : null,
                        0);
                    LoadCustomVATRates(0);

                    // Summarized expenses never allow amount editing. Bank-movement or reconciled
                    // expenses, and failed or waiting-for-revision ones, stay locked when the user
                    // may not edit expenses and an image is attached.
                    if (ExpenseData.State != ExpenseStateEnum.Summarized)
                    {
                        // && binds tighter than ||, so this reads: read-only OCR fields, or
                        // (FailOnSync and no edit permission and an image). For example, a
                        // FailOnSync expense with an image and CanEditExpense false is locked,
                        // while the same expense without an image is editable.
                        if (ReadOnlyOCRFields || ExpenseData.State == ExpenseStateEnum.FailOnSync &&
                            !UserProfile.CanEditExpense && HasImage)
                            IsAmmountEditable = false;
                        else if (ExpenseData.State == ExpenseStateEnum.WaitingForOCRDataRevision ||
                                 ExpenseData.State == ExpenseStateEnum.WaitingForDataRevision)
                        {
                            if (!UserProfile.CanEditExpense && HasImage)
                                IsAmmountEditable = false;
                            else
                                IsAmmountEditable = true;
                        }
                        else
                            IsAmmountEditable = true;
                    }
                    else
                        IsAmmountEditable = false;
                }
            }
        }

        /// <summary>
        /// Runs after a category or subcategory selection changes, and does nothing while
        /// EditableOCRFields is false. It first clears provider text that still equals the previous
        /// automatic label. It then applies a fixed amount from the subcategory or the category and
        /// locks the field. If neither has one, it restores the origin amount where the previous
        /// choice forced one and recomputes amount editability from the expense state. The amount
        /// checks read the SelectedSubCategory and SelectedCategory properties rather than the
        /// parameters, and both callers pass those same values. currentSelectedCategory must not be
        /// null, because its Name is read unconditionally.
        /// </summary>
        protected void CheckCategoryAmount(SummarizedExpense expense, Category currentSelectedCategory,
            Category currentSelectedSubCategory,
            Category antSelectedCategory,
            Category antSelectedSubCategory)
        {
            if (EditableOCRFields)
            {
                if (expense != null && !string.IsNullOrEmpty(expense.Provider))
                {
                    // With both a previous category and a previous subcategory, the label to match
                    // is the combined form. With only a previous category, the label is just its
                    // name.
                    if (antSelectedCategory != null && antSelectedSubCategory != null)
                    {
                        // Provider text that was filled automatically has the form "Category -
                        // Sub", for example "Travel - Taxi". It is cleared only if it still
                        // matches the previous selection, so text the user typed is kept.
                        if (expense.Provider.Equals(antSelectedCategory.Name + " - " + antSelectedSubCategory.Name))
                        {
                            ExpenseData.Provider = string.Empty;
                            OnPropertyChanged(nameof(ExpenseData));
                        }
                    }
                    else if (antSelectedCategory != null)
                    {
                        // A null previous name is compared as empty. The provider is non-empty
                        // here, so it cannot match.
                        if (expense.Provider.Equals(antSelectedCategory.Name ?? ""))
                        {
                            ExpenseData.Provider = string.Empty;
                            OnPropertyChanged(nameof(ExpenseData));
                        }
                    }
                }

                // Build the label the provider gets when a fixed amount applies: "Travel", or
                // "Travel - Taxi" when a subcategory is selected.
                var currentSelectedCategoryStr = currentSelectedCategory.Name ?? "";

                if (currentSelectedSubCategory != null)
                    currentSelectedCategoryStr += " - " + currentSelectedSubCategory.Name;

                // Stays empty when there was no previous category.
                var lastSelectedCategoryStr = "";

                if (antSelectedCategory != null)
                {
                    lastSelectedCategoryStr = antSelectedCategory.Name ?? "";

                    if (antSelectedSubCategory != null)
                        lastSelectedCategoryStr += " - " + antSelectedSubCategory.Name;
                }

                // A fixed amount on the subcategory takes precedence over one on the category.
                // Either one locks the amount field.
                if (SelectedSubCategory != null && SelectedSubCategory.Ammount != decimal.Zero &&
                    !ReadOnlyOCRFields)
                {
                    // For example, a subcategory whose Ammount is 15 sets AmmountStr to "15.00"
                    // (with the culture's separator) and locks the field.
                    SetAmmount(SelectedSubCategory.Ammount);
                    IsAmmountEditable = false;

                    // Overwrite the provider only when it is empty, holds the previous automatic
                    // label, or equals a category name. A merchant name the user entered is left
                    // alone.
                    if (string.IsNullOrEmpty(ExpenseData.Provider) ||
                        expense.Provider.Equals(lastSelectedCategoryStr))
                    {
                        ExpenseData.Provider = currentSelectedCategoryStr;
                        OnPropertyChanged(nameof(ExpenseData));
                    }
                    else if (Categories.Any(x => x.Name == ExpenseData.Provider))
                    {
                        ExpenseData.Provider = currentSelectedCategoryStr;
                        OnPropertyChanged(nameof(ExpenseData));
                    }
                }
                else if (SelectedCategory.Ammount != decimal.Zero && !ReadOnlyOCRFields)
                {
                    // The category-level branch checks only for an empty provider or one equal to
                    // a category name. Unlike the subcategory branch, it does not match the
                    // previous combined label.
                    SetAmmount(SelectedCategory.Ammount);
                    IsAmmountEditable = false;

                    if (string.IsNullOrEmpty(ExpenseData.Provider))
                    {
                        ExpenseData.Provider = currentSelectedCategoryStr;
                        OnPropertyChanged(nameof(ExpenseData));
                    }
                    else if (Categories.Any(x => x.Name == ExpenseData.Provider))
                    {
                        ExpenseData.Provider = currentSelectedCategoryStr;
                        OnPropertyChanged(nameof(ExpenseData));
                    }
                }
                else
                {
                    // With no fixed amount anywhere, a provider that is exactly a category name
                    // counts as an automatic label and is cleared. A combined "Category - Sub"
                    // text is not a category name, so it is kept unless the earlier check removed
                    // it.
                    if (!string.IsNullOrEmpty(ExpenseData.Provider))
                        if (Categories.Any(x => x.Name == ExpenseData.Provider))
                        {
                            ExpenseData.Provider = string.Empty;
                            OnPropertyChanged(nameof(ExpenseData));
                        }

                    // Origin values are restored when either the previous category or the previous
                    // subcategory forced a fixed or self-limited amount. For example, moving from
                    // a subcategory with Ammount 15 to one with none puts back the expense's
                    // OriginAmmount and OriginCurrencyId.
                    if (antSelectedCategory != null && (antSelectedCategory.Ammount != decimal.Zero ||
                                                        antSelectedCategory.SelfLimitedAmount != decimal.Zero) ||
                        antSelectedSubCategory != null && (antSelectedSubCategory.Ammount != decimal.Zero ||
                                                           antSelectedSubCategory.SelfLimitedAmount != decimal.Zero))
                    {
                        SetAmmount(((Expense)expense).OriginAmmount);
                        SetCurrency(((Expense)expense).OriginCurrencyId);
                    }

                    // This differs from the category setter in that expenses summarized out of a
                    // report period are also locked here.
                    if (ExpenseData.State != ExpenseStateEnum.Summarized &&
                        ExpenseData.State != ExpenseStateEnum.SummarizedExpenseOutOfReportPeriod)
                    {
                        if (ReadOnlyOCRFields || ExpenseData.State == ExpenseStateEnum.FailOnSync &&
                            !UserProfile.CanEditExpense && HasImage)
                            IsAmmountEditable = false;
                        else if (ExpenseData.State == ExpenseStateEnum.WaitingForOCRDataRevision ||
                                 ExpenseData.State == ExpenseStateEnum.WaitingForDataRevision)
                        {
                            if (!UserProfile.CanEditExpense && HasImage)
                                IsAmmountEditable = false;
                            else
                                IsAmmountEditable = true;
                        }
                        else
                            IsAmmountEditable = true;
                    }
                    else
                        IsAmmountEditable = false;
                }
            }
        }

        /// <summary>
        /// Writes only the display string AmmountStr. The numeric amount is read back later through
        /// GetAmountDecimal, and a null amount empties the field.
        /// </summary>
        protected void SetAmmount(decimal? ammount)
        {
            // While the OCR fields are read-only and this is not the first load, the amount is
            // never touched.
            if (EditableOCRFields)
            {
                // Formatted with two decimals in the app culture, so 12.5 shows as "12.50" (or
                // "12,50" in a comma-decimal culture).
                if (ammount != null)
                    AmmountStr = ammount.Value.ToString("0.00", ProfileManager.GetCultureInfo());
                else
                    AmmountStr = null;

                // The AmmountStr setter already raises this when the text changes. This extra
                // raise also fires when the text stays the same.
                OnPropertyChanged(nameof(AmmountStr));
            }
        }

        /// <summary>
        /// Every category loaded for the current picker, integration-only ones included.
        /// SelectedCategoryStr and GetCategoryStr resolve names and ids against it.
        /// </summary>
        private IList<Category> categories;

        public IList<Category> Categories
        {
            get => categories;

            set
            {
                if (Equals(Categories, value)) return;
                categories = value;
                OnPropertyChanged(nameof(Categories));
            }
        }

        /// <summary>
        /// Resolved from SelectedCategoryStr. A null value with IsEmptySelectedCategory false means
        /// a name was chosen that matched no loaded category.
        /// </summary>
        private Category selectedCategory;

        public Category SelectedCategory
        {
            get => selectedCategory;

            set
            {
                if (Equals(selectedCategory, value)) return;
                selectedCategory = value;
                OnPropertyChanged(nameof(SelectedCategory));
            }
        }

        /// <summary>
        /// HasCategories feeds CategoryVisible together with the profile flag, so its setter raises
        /// that property as well.
        /// </summary>
        private bool hasCategories;

        public bool HasCategories
        {
            get => hasCategories;

            set
            {
                if (hasCategories == value) return;
                hasCategories = value;
                OnPropertyChanged(nameof(CategoryVisible));
                OnPropertyChanged(nameof(HasCategories));
            }
        }

        private string categoryTitle;

        public string CategoryTitle
        {
            get => categoryTitle;

            set
            {
                if (string.Equals(categoryTitle, value, StringComparison.Ordinal)) return;
                categoryTitle = value;
                OnPropertyChanged(nameof(CategoryTitle));
            }
        }

        /// <summary>
        /// True when the picker holds nothing or the no-selection entry. GetSelectedCategoryId and
        /// GetSelectedCategoryStr use this flag, not SelectedCategory, to decide whether a category
        /// was chosen.
        /// </summary>
        private bool isEmptySelectedCategory;

        public bool IsEmptySelectedCategory
        {
            get => isEmptySelectedCategory;

            set
            {
                if (isEmptySelectedCategory == value) return;
                isEmptySelectedCategory = value;
                OnPropertyChanged(nameof(IsEmptySelectedCategory));
            }
        }

        private ObservableCollection<ExtendedPickerModel> subCategoriesStr;

        public ObservableCollection<ExtendedPickerModel> SubCategoriesStr
        {
            get => subCategoriesStr;

            set
            {
                if (Equals(SubCategoriesStr, value)) return;
                subCategoriesStr = value;
                OnPropertyChanged(nameof(SubCategoriesStr));
            }
        }

        private string _selectedSubCategory;

        public string SelectedSubCategoryStr
        {
            get => _selectedSubCategory;

            set
            {
                if (string.Equals(_selectedSubCategory, value, StringComparison.Ordinal)) return;

                // The same snapshot as in the category setter. The category does not change here,
                // so the previous category equals the current one.
                var lastSelectedCategory = SelectedCategory;
                var lastSelectedSubCategory = SelectedSubCategory;

                _selectedSubCategory = value;
                OnPropertyChanged(nameof(SelectedSubCategoryStr));

                // The no-selection text and empty values both count as no subcategory.
                IsEmptySelectedSubCategory = string.IsNullOrEmpty(value) || value.Equals(NoSelectedValue);
                // Looked up by name in SubCategories, which must not be null whenever a non-empty
                // name is set.
                SelectedSubCategory = !IsEmptySelectedSubCategory
                    ? SubCategories.FirstOrDefault(x => x.Name == value)
                    : null;
                // A cleared or unmatched subcategory leaves the currency, VAT rates and amount as
                // they were.
                if (SelectedSubCategory != null)
                {
                    SetCurrency();
                    // Subcategory fields replace the category's. Clearing the subcategory does not
                    // reload them.
                    LoadDynamicFields(ExpenseExternalId, SelectedSubCategory.Id);
                    LoadCustomVATRates(SelectedSubCategory.Id);
                    CheckCategoryAmount(ExpenseData, SelectedCategory, SelectedSubCategory, lastSelectedCategory,
                        lastSelectedSubCategory);
                }
            }
        }

        /// <summary>
        /// A flat list of subcategories across parents. FillSubCategoriesPicker appends to it, and
        /// the category setter checks IdParentCategory to see whether the chosen category owns any
        /// of them.
        /// </summary>
        private IList<Category> subCategories;

        public IList<Category> SubCategories
        {
            get => subCategories;

            set
            {
                if (Equals(SubCategories, value)) return;
                subCategories = value;
                OnPropertyChanged(nameof(SubCategories));
            }
        }

        /// <summary>
        /// Resolved from SelectedSubCategoryStr. GetSelectedCategoryId prefers its id over the
        /// category's whenever the subcategory is marked as chosen.
        /// </summary>
        private Category selectedSubCategory;

        public Category SelectedSubCategory
        {
            get => selectedSubCategory;

            set
            {
                if (Equals(selectedSubCategory, value)) return;
                selectedSubCategory = value;
                OnPropertyChanged(nameof(SelectedSubCategory));
            }
        }

        /// <summary>
        /// HasSubCategories combines with the profile's category flag in SubCategoryVisible.
        /// LoadSubCategories(Category) sets it false when the chosen category has no subcategories.
        /// </summary>
        private bool hasSubCategories;

        public bool HasSubCategories
        {
            get => hasSubCategories;

            set
            {
                if (hasSubCategories == value) return;
                hasSubCategories = value;
                OnPropertyChanged(nameof(SubCategoryVisible));
                OnPropertyChanged(nameof(HasSubCategories));
            }
        }

        private string subCategoryTitle;

        public string SubCategoryTitle
        {
            get => subCategoryTitle;

            set
            {
                if (string.Equals(subCategoryTitle, value, StringComparison.Ordinal)) return;
                subCategoryTitle = value;
                OnPropertyChanged(nameof(SubCategoryTitle));
            }
        }

        private bool isEmptySelectedSubCategory;

        public bool IsEmptySelectedSubCategory
        {
            get => isEmptySelectedSubCategory;

            set
            {
                if (isEmptySelectedSubCategory == value) return;
                isEmptySelectedSubCategory = value;
                OnPropertyChanged(nameof(IsEmptySelectedSubCategory));
            }
        }

        private ObservableCollection<ExtendedPickerModel> paymentMethodsPickerModel;

        public ObservableCollection<ExtendedPickerModel> PaymentMethodsPickerModel
        {
            get => paymentMethodsPickerModel;

            set
            {
                if (Equals(PaymentMethodsPickerModel, value)) return;
                paymentMethodsPickerModel = value;
                OnPropertyChanged(nameof(PaymentMethodsPickerModel));
            }
        }

        /// <summary>
        /// Display text only. Setting it does not change SelectedPaymentMethod, because the
        /// selection is driven through SelectedPaymentMethodInt.
        /// </summary>
        private string selectedPaymentMethodStr;

        public string SelectedPaymentMethodStr
        {
            get => selectedPaymentMethodStr;
            set
            {
                if (string.Equals(selectedPaymentMethodStr, value, StringComparison.Ordinal)) return;
                selectedPaymentMethodStr = value;
                OnPropertyChanged(nameof(SelectedPaymentMethodStr));
            }
        }

        private int _selectedPaymentMethodInt;

        public int SelectedPaymentMethodInt
        {
            get => _selectedPaymentMethodInt;
            set
            {
                if (_selectedPaymentMethodInt == value) return;
                // The comparison above uses the old value. The backing field is assigned inside
                // SelectedPaymentMethodChange, before this notification is raised.
                SelectedPaymentMethodChange(value);
                OnPropertyChanged(nameof(SelectedPaymentMethodInt));
            }
        }

        /// <summary>
        /// Every loaded payment type, including removed, integration-only and offline ones kept out
        /// of the picker, so ids stored on expenses still resolve.
        /// </summary>
        private IList<PaymentType> paymentMethods;

        public IList<PaymentType> PaymentMethods
        {
            get => paymentMethods;

            set
            {
                if (Equals(PaymentMethods, value)) return;
                paymentMethods = value;
                OnPropertyChanged(nameof(PaymentMethods));
            }
        }

        /// <summary>
        /// Resolved by id in SelectedPaymentMethodChange. GetSelectedPaymentTypeId,
        /// GetSelectedPaymentTypeStr and GetIsRepayable read from it.
        /// </summary>
        private PaymentType selectedPaymentMethod;

        public PaymentType SelectedPaymentMethod
        {
            get => selectedPaymentMethod;

            set
            {
                if (Equals(selectedPaymentMethod, value)) return;
                selectedPaymentMethod = value;
                OnPropertyChanged(nameof(SelectedPaymentMethod));
            }
        }

        private string paymentMethodTitle;

        public string PaymentMethodTitle
        {
            get => paymentMethodTitle;

            set
            {
                if (string.Equals(paymentMethodTitle, value, StringComparison.Ordinal)) return;
                paymentMethodTitle = value;
                OnPropertyChanged(nameof(PaymentMethodTitle));
            }
        }

        private bool isEmptyPaymentMehtod;

        public bool IsEmptyPaymentMehtod
        {
            get => isEmptyPaymentMehtod;

            set
            {
                if (isEmptyPaymentMehtod == value) return;
                isEmptyPaymentMehtod = value;
                OnPropertyChanged(nameof(IsEmptyPaymentMehtod));
            }
        }

        private bool hasPaymentMethods;

        public bool HasPaymentMethods
        {
            get => hasPaymentMethods;

            set
            {
                if (hasPaymentMethods == value) return;
                hasPaymentMethods = value;
                OnPropertyChanged(nameof(HasPaymentMethods));
            }
        }

        /// <summary>
        /// Computed in CleanPaymentTypes from the profile flag and whether any types were loaded.
        /// </summary>
        private bool paymentTypeVisible;

        public bool PaymentTypeVisible
        {
            get => paymentTypeVisible;

            set
            {
                if (paymentTypeVisible == value) return;
                paymentTypeVisible = value;
                OnPropertyChanged(nameof(PaymentTypeVisible));
            }
        }

        private ObservableCollection<ExtendedPickerModel> projectsStr;

        public ObservableCollection<ExtendedPickerModel> ProjectsStr
        {
            get => projectsStr;

            set
            {
                if (Equals(ProjectsStr, value)) return;
                projectsStr = value;
                OnPropertyChanged(nameof(ProjectsStr));
            }
        }

        private string _selectedProjectStr;

        public string SelectedProjectStr
        {
            get => _selectedProjectStr;

            set
            {
                if (string.Equals(_selectedProjectStr, value, StringComparison.Ordinal)) return;
                _selectedProjectStr = value;
                OnPropertyChanged(nameof(SelectedProjectStr));

                IsEmptyProject = string.IsNullOrEmpty(value) || value.Equals(NoSelectedValue);
                // Resolved by name in Projects, which must be loaded first. A name that is not
                // there leaves SelectedProject null without marking the project empty.
                SelectedProject = !IsEmptyProject ? Projects.FirstOrDefault(x => x.Name == value) : null;
            }
        }

        private IList<Project> projects;

        public IList<Project> Projects
        {
            get => projects;

            set
            {
                if (Equals(Projects, value)) return;
                projects = value;
                OnPropertyChanged(nameof(Projects));
            }
        }

        private Project selectedProject;

        public Project SelectedProject
        {
            get => selectedProject;

            set
            {
                if (Equals(selectedProject, value)) return;
                selectedProject = value;
                OnPropertyChanged(nameof(SelectedProject));
            }
        }

        private string projectTitle;

        public string ProjectTitle
        {
            get => projectTitle;

            set
            {
                if (string.Equals(projectTitle, value, StringComparison.Ordinal)) return;
                projectTitle = value;
                OnPropertyChanged(nameof(ProjectTitle));
            }
        }

        private bool isEmptyProject;

        public bool IsEmptyProject
        {
            get => isEmptyProject;

            set
            {
                if (isEmptyProject == value) return;
                isEmptyProject = value;
                OnPropertyChanged(nameof(IsEmptyProject));
            }
        }

        /// <summary>
        /// The only source of ProjectVisible. Unlike categories, project visibility does not depend
        /// on a profile flag.
        /// </summary>
        private bool hasProject;

        public bool HasProject
        {
            get => hasProject;

            set
            {
                if (hasProject == value) return;
                hasProject = value;
                OnPropertyChanged(nameof(ProjectVisible));
                OnPropertyChanged(nameof(HasProject));
            }
        }

        private bool customVatVisible;

        public bool CustomVatVisible
        {
            get => customVatVisible;

            set
            {
                if (customVatVisible == value) return;
                customVatVisible = value;
                OnPropertyChanged(nameof(CustomVatVisible));
            }
        }

        /// <summary>
        /// These throw if UserProfile is null.
        /// </summary>
        public bool CustomVATsEnabled => UserProfile.CustomVATsEnabled;
        public bool CustomVATsActive => UserProfile.CustomVATsActive;

        private bool hasCustomVATRateCategory;

        public bool HasCustomVATRateCategory
        {
            get => hasCustomVATRateCategory;

            set
            {
                if (hasCustomVATRateCategory == value) return;
                hasCustomVATRateCategory = value;
                OnPropertyChanged(nameof(HasCustomVATRateCategory));
            }
        }

        private string vatRateTitleStr;

        public string VatRateTitleStr
        {
            get => vatRateTitleStr;

            set
            {
                if (string.Equals(vatRateTitleStr, value, StringComparison.Ordinal)) return;
                vatRateTitleStr = value;
                OnPropertyChanged(nameof(VatRateTitleStr));
            }
        }

        /// <summary>
        /// One of the bound markers for a required field left empty. Each marker raises its own
        /// change, so only the affected control refreshes.
        /// </summary>
        private bool categoryEmptyRequired;

        public bool CategoryEmptyRequired
        {
            get => categoryEmptyRequired;

            set
            {
                if (categoryEmptyRequired == value) return;
                categoryEmptyRequired = value;
                OnPropertyChanged(nameof(CategoryEmptyRequired));
            }
        }

        private bool subCategoryEmptyRequired;

        public bool SubCategoryEmptyRequired
        {
            get => subCategoryEmptyRequired;

            set
            {
                if (subCategoryEmptyRequired == value) return;
                subCategoryEmptyRequired = value;
                OnPropertyChanged(nameof(SubCategoryEmptyRequired));
            }
        }

        private bool paymentTypeEmptyRequired;

        public bool PaymentTypeEmptyRequired
        {
            get => paymentTypeEmptyRequired;

            set
            {
                if (paymentTypeEmptyRequired == value) return;
                paymentTypeEmptyRequired = value;
                OnPropertyChanged(nameof(PaymentTypeEmptyRequired));
            }
        }

        private bool dateEmptyRequired;

        public bool DateEmptyRequired
        {
            get => dateEmptyRequired;

            set
            {
                if (dateEmptyRequired == value) return;
                dateEmptyRequired = value;
                OnPropertyChanged(nameof(DateEmptyRequired));
            }
        }

        private bool distanceEmptyRequired;

        public bool DistanceEmptyRequired
        {
            get => distanceEmptyRequired;

            set
            {
                if (distanceEmptyRequired == value) return;
                distanceEmptyRequired = value;
                OnPropertyChanged(nameof(DistanceEmptyRequired));
            }
        }

        private bool providerEmptyRequired;

        public bool ProviderEmptyRequired
        {
            get => providerEmptyRequired;

            set
            {
                if (providerEmptyRequired == value) return;
                providerEmptyRequired = value;
                OnPropertyChanged(nameof(ProviderEmptyRequired));
            }
        }

        private bool projectEmptyRequired;

        public bool ProjectEmptyRequired
        {
            get => projectEmptyRequired;

            set
            {
                if (projectEmptyRequired == value) return;
                projectEmptyRequired = value;
                OnPropertyChanged(nameof(ProjectEmptyRequired));
            }
        }

        private bool notesEmptyRequired;

        public bool NotesEmptyRequired
        {
            get => notesEmptyRequired;

            set
            {
                if (notesEmptyRequired == value) return;
                notesEmptyRequired = value;
                OnPropertyChanged(nameof(NotesEmptyRequired));
            }
        }

        private bool receiptEmptyRequired;

        public bool ReceiptEmptyRequired
        {
            get => receiptEmptyRequired;

            set
            {
                if (receiptEmptyRequired == value) return;
                receiptEmptyRequired = value;
                OnPropertyChanged(nameof(ReceiptEmptyRequired));
            }
        }

        private bool ratesInfoEmptyRequired;

        public bool RatesInfoEmptyRequired
        {
            get => ratesInfoEmptyRequired;

            set
            {
                if (ratesInfoEmptyRequired == value) return;
                ratesInfoEmptyRequired = value;
                OnPropertyChanged(nameof(RatesInfoEmptyRequired));
            }
        }

        private bool mileageGroupEmptyRequired;

        public bool MileageGroupEmptyRequired
        {
            get => mileageGroupEmptyRequired;

            set
            {
                if (mileageGroupEmptyRequired == value) return;
                mileageGroupEmptyRequired = value;
                OnPropertyChanged(nameof(MileageGroupEmptyRequired));
            }
        }

        /// <summary>
        /// The visibility getters treat a missing profile as hidden.
        /// </summary>
        public bool ProviderVisible => UserProfile?.MerchantVisible ?? false;
        public bool ProjectVisible => HasProject;
        /// <summary>
        /// Categories and subcategories need both the profile flag and loaded data, so an empty
        /// list hides the picker even when the profile shows categories.
        /// </summary>
        public bool CategoryVisible => (UserProfile?.CategoryVisible ?? false) && HasCategories;
        public bool SubCategoryVisible => (UserProfile?.CategoryVisible ?? false) && HasSubCategories;
        public bool NotesVisible => UserProfile?.NotesVisible ?? false;

        /// <summary>
        /// Written by the category setter and CheckCategoryAmount from the expense state and
        /// permissions. It starts false.
        /// </summary>
        private bool isAmmountEditable;

        public bool IsAmmountEditable
        {
            get => isAmmountEditable;

            set
            {
                if (isAmmountEditable == value) return;
                isAmmountEditable = value;
                OnPropertyChanged(nameof(IsAmmountEditable));
            }
        }

        /// <summary>
        /// Set in the category setter and unlocked only when the category has no fixed amount and
        /// the OCR fields are writable. Clearing the category does not change it.
        /// </summary>
        private bool isCurrencyEditable;

        public bool IsCurrencyEditable
        {
            get => isCurrencyEditable;

            set
            {
                if (isCurrencyEditable == value) return;
                isCurrencyEditable = value;
                OnPropertyChanged(nameof(IsCurrencyEditable));
            }
        }

        private bool isDateEditable;

        public bool IsDateEditable
        {
            get => isDateEditable;

            set
            {
                if (isDateEditable == value) return;
                isDateEditable = value;
                OnPropertyChanged(nameof(IsDateEditable));
            }
        }

        private bool isProviderEditable;

        public bool IsProviderEditable
        {
            get => isProviderEditable;

            set
            {
                if (isProviderEditable == value) return;
                isProviderEditable = value;
                OnPropertyChanged(nameof(IsProviderEditable));
            }
        }

        /// <summary>
        /// Payment method, category and report start editable. Amount, currency, date and provider
        /// start locked.
        /// </summary>
        private bool isPaymentMethodEditable = true;

        public bool IsPaymentMethodEditable
        {
            get => isPaymentMethodEditable;

            set
            {
                if (isPaymentMethodEditable == value) return;
                isPaymentMethodEditable = value;
                OnPropertyChanged(nameof(IsPaymentMethodEditable));
            }
        }

        private bool isCategoryEditable = true;

        public bool IsCategoryEditable
        {
            get => isCategoryEditable;

            set
            {
                if (isCategoryEditable == value) return;
                isCategoryEditable = value;
                OnPropertyChanged(nameof(IsCategoryEditable));
            }
        }

        private bool isReportEditable = true;

        public bool IsReportEditable
        {
            get => isReportEditable;

            set
            {
                if (isReportEditable == value) return;
                isReportEditable = value;
                OnPropertyChanged(nameof(IsReportEditable));
            }
        }

        /// <summary>
        /// The amount as typed, in the app culture. GetAmountDecimal parses it leniently and
        /// accepts either decimal separator.
        /// </summary>
        private string ammountStr;

        public string AmmountStr
        {
            get => ammountStr;

            set
            {
                if (string.Equals(ammountStr, value, StringComparison.Ordinal)) return;
                ammountStr = value;
                OnPropertyChanged(nameof(AmmountStr));
            }
        }

        /// <summary>
        /// The comments title gets " *" when notes are required.
        /// </summary>
        public string CommentsTitle => LiteralsHelper.GetLiteral("ManualExpensePage_Coment") +
                                       (UserProfile?.NotesRequired ?? false ? " *" : string.Empty);

        private bool hasDynamicFields;

        public bool HasDynamicFields
        {
            get => hasDynamicFields;

            set
            {
                if (hasDynamicFields == value) return;
                hasDynamicFields = value;
                OnPropertyChanged(nameof(HasDynamicFields));
            }
        }

        /// <summary>
        /// Rebuilt by LoadDynamicFields. GetFieldToShow searches the previous contents before they
        /// are replaced, which is how values the user typed carry over.
        /// </summary>
        private ObservableCollection<DynamicFieldViewModel> dynamicFields;

        public ObservableCollection<DynamicFieldViewModel> DynamicFields
        {
            get => dynamicFields;

            set
            {
                if (Equals(DynamicFields, value)) return;
                dynamicFields = value;
                OnPropertyChanged(nameof(DynamicFields));
            }
        }

        private ObservableCollection<ExtendedPickerModel> reportsStr;

        public ObservableCollection<ExtendedPickerModel> ReportsStr
        {
            get => reportsStr;

            set
            {
                if (Equals(ReportsStr, value)) return;
                reportsStr = value;
                OnPropertyChanged(nameof(ReportsStr));
            }
        }

        private string _selectedReportStr;

        public string SelectedReportStr
        {
            get => _selectedReportStr;

            set
            {
                if (string.Equals(_selectedReportStr, value, StringComparison.Ordinal)) return;
                _selectedReportStr = value;
                OnPropertyChanged(nameof(SelectedReportStr));

                IsEmptySelectedReport = string.IsNullOrEmpty(value) || value.Equals(NoSelectedValue);
                // Resolved by name in Reports. A name that is not there leaves SelectedReport null
                // while IsEmptySelectedReport is false.
                SelectedReport = !IsEmptySelectedReport ? Reports.FirstOrDefault(x => x.Name == value) : null;
            }
        }

        private IList<Report> reports;

        public IList<Report> Reports
        {
            get => reports;

            set
            {
                if (Equals(Reports, value)) return;
                reports = value;
                OnPropertyChanged(nameof(Reports));
            }
        }

        /// <summary>
        /// Its ReportIdentifier is what gets saved and what CanSetDateByReportPeriods checks
        /// against report periods.
        /// </summary>
        private Report selectedReport;

        public Report SelectedReport
        {
            get => selectedReport;

            set
            {
                if (Equals(selectedReport, value)) return;
                selectedReport = value;
                OnPropertyChanged(nameof(SelectedReport));
            }
        }

        private bool reportsVisible;

        public bool ReportsVisible
        {
            get => reportsVisible;

            set
            {
                if (reportsVisible == value) return;
                reportsVisible = value;
                OnPropertyChanged(nameof(ReportsVisible));
            }
        }

        private string reportTitle;

        public string ReportTitle
        {
            get => reportTitle;

            set
            {
                if (string.Equals(reportTitle, value, StringComparison.Ordinal)) return;
                reportTitle = value;
                OnPropertyChanged(nameof(ReportTitle));
            }
        }

        /// <summary>
        /// Set true by CleanReports after each load. Only SelectedReportStr makes it false again.
        /// </summary>
        private bool isEmptySelectedReport;

        public bool IsEmptySelectedReport
        {
            get => isEmptySelectedReport;

            set
            {
                if (isEmptySelectedReport == value) return;
                isEmptySelectedReport = value;
                OnPropertyChanged(nameof(IsEmptySelectedReport));
            }
        }

        /// <summary>
        /// Navigation parameters for the screen. Members here read CanEdit, IsReview, UserId and
        /// ExpenseOutOfPeriod from it, and treat a null object as editable and not under review.
        /// </summary>
        private ExpenseParameters expenseParameters;

        public ExpenseParameters ExpenseParameters
        {
            get => expenseParameters;

            set
            {
                if (Equals(expenseParameters, value)) return;
                expenseParameters = value;
                // CanEdit and IsReview are computed from the parameters, so they are raised
                // whenever the parameters object is replaced.
                OnPropertyChanged(nameof(CanEdit));
                OnPropertyChanged(nameof(IsReview));
                OnPropertyChanged(nameof(ExpenseParameters));
            }
        }

        public bool IsReview
        {
            get
            {
                // A missing IsReview counts as not reviewing.
                if (ExpenseParameters != null) return ExpenseParameters.IsReview ?? false;
                return false;
            }
        }

        /// <summary>
        /// Subclasses decide bin visibility, parameter loading, and how category lists are filtered
        /// and filled.
        /// </summary>
        protected abstract bool CanShowBin();
        protected abstract void LoadFromParameters();

        /// <summary>
        /// Receives the parent categories from LoadCategories and LoadCategoriesToReview.
        /// </summary>
        protected abstract void CleanCategories(IEnumerable<Category> categories);

        /// <summary>
        /// Receives the subcategory lists from the LoadSubCategories and LoadSubCategoriesToReview
        /// overloads.
        /// </summary>
        protected abstract void CleanSubCategories(IEnumerable<Category> subCategories);

        protected abstract IEnumerable<Category> GetSubCategories(IEnumerable<Category> categories,
            int selectedCategoryId);

        /// <summary>
        /// Stores the injected services, then reads the active profile and user and builds the
        /// field titles. The profile is read again on each appearance, but these titles are built
        /// only here, so they keep the required markers from construction time.
        /// </summary>
        protected BaseExpenseViewModel(
            ICategoryRepository categoryRepository,
            IPaymentTypeRepository paymentTypeRepository,
            IReportRepository reportRepository,
            IReportToReviewRepository reportToReviewRepository,
            IDynamicFieldViewModelFactory dynamicFieldViewModelFactory,
            IProfileManager profileManager,
            IReportManager reportManager,
            IReportToReviewManager reportToReviewManager,
            IProjectRepository projectRepository,
            ICategoryManager categoryManager,
            IDynamicFieldManager dynamicFieldManager,
            IPaymentTypeManager paymentTypeManager,
            IExpenseManager expenseManager,
            IMileageManager mileageManager,
            IDynamicFieldValueManager dynamicFieldValueManager,
            IDynamicFieldViewModelManager dynamicFieldViewModelManager) : base(profileManager)
        {
            _categoryRepository = categoryRepository;
            _paymentTypeRepository = paymentTypeRepository;
            _reportRepository = reportRepository;
            _reportToReviewRepository = reportToReviewRepository;
            _dynamicFieldViewModelFactory = dynamicFieldViewModelFactory;
            _reportManager = reportManager;
            _reportToReviewManager = reportToReviewManager;
            _projectRepository = projectRepository;
            _categoryManager = categoryManager;
            _dynamicFieldManager = dynamicFieldManager;
            _paymentTypeManager = paymentTypeManager;
            _expenseManager = expenseManager;
            _mileageManager = mileageManager;
            _dynamicFieldValueManager = dynamicFieldValueManager;
            _dynamicFieldViewModelManager = dynamicFieldViewModelManager;

            // The profile is needed before any title is built. A null profile leaves every field
            // optional.
            UserProfile = ProfileManager.GetActiveProfile();
            CurrentUserId = profileManager.GetActiveUserId();

            // Starts with an empty field list, so GetFieldToShow can search it on the first load.
            HasDynamicFields = true;
            DynamicFields = new ObservableCollection<DynamicFieldViewModel>();

            // Titles get a trailing " *" when the profile makes the field required.
            PaymentMethodTitle = LiteralsHelper.GetLiteral("ManualExpensePage_PaymentMethod") +
                                 (UserProfile?.PaymentTypeRequired ?? false ? " *" : string.Empty);

            CategoryTitle = LiteralsHelper.GetLiteral("ManualExpensePage_Category") +
                            (UserProfile?.CategoryRequired ?? false ? " *" : string.Empty);

            // The subcategory shares the category's required flag.
            SubCategoryTitle = LiteralsHelper.GetLiteral("ManualExpensePage_SubCategory") +
                               (UserProfile?.CategoryRequired ?? false ? " *" : string.Empty);

            // The report title never gets the required marker.
            ReportTitle = LiteralsHelper.GetLiteral("ManualExpensePage_Report");
            ProjectTitle = LiteralsHelper.GetLiteral("ManualExpensePage_Project") +
                           (UserProfile?.ProjectRequired ?? false ? " *" : string.Empty);

            // The review flag is read when the command runs, not when it is created, so later
            // parameter changes apply.
            AttachmentsCommand = new Command(async () =>
                await OpenAttachments(ExpenseData, ExpenseParameters != null &&
                                                ExpenseParameters.IsReview.GetValueOrDefault(false)));
        }

        public override void OnActivated()
        {
            base.OnActivated();

            // Parameters are applied on activation, after construction, so subclasses can fill the
            // screen from ExpenseParameters.
            LoadFromParameters();
        }

        public override void OnAppearing()
        {
            base.OnAppearing();
            // The profile is reloaded on each appearance, so settings changed elsewhere update the
            // visibility and title bindings.
            UserProfile = ProfileManager.GetActiveProfile();

            // Tapping a tip-blocked custom field opens the matching modal. The subscription is
            // removed in OnDisappearing so only the visible screen reacts.
            MessagingCenter.Subscribe<object>(this, "TipFieldTapped", (args) =>
            {
                // ModalType is inherited. Setting it is how this screen asks for a floating modal,
                // and ShowMessage uses it the same way.
                ModalType = FloatingModalTypeEnum.DynamicFieldBlockedByTip;
            });
        }

        public override void OnDisappearing()
        {
            base.OnDisappearing();
            MessagingCenter.Unsubscribe<object>(this, "TipFieldTapped");
        }

        /// <summary>
        /// Records the analytics event before navigating, then pushes the attachments screen with
        /// the expense and the review flag.
        /// </summary>
        protected async Task OpenAttachments(SummarizedExpense expense, bool isReview)
        {
            Analytics.TrackEvent("App - Expense - Detail - TapAttach");
            var attachments = new AttachementsParameters
            {
                Expense = expense,
                IsReview = isReview
            };
            await Navigation.PushAsync<AttachmentsViewModel, AttachementsParameters>(attachments);
        }

        /// <summary>
        /// Refills the report picker with the reports open on the given date. Each gate must pass:
        /// the parameters allow editing outside review, the profile uses report periods, and the
        /// expense is in a suitable state with a stored date. Otherwise the report lists stay as
        /// they were.
        /// </summary>
        protected void LoadReportsPeriods(DateTime expenseDate)
        {
            // Report periods are only reloaded when the expense is editable and not being
            // reviewed. A null CanEdit counts as editable and a null IsReview as not reviewing.
            if (ExpenseParameters == null ||
                ((ExpenseParameters.CanEdit == null || ExpenseParameters.CanEdit.Value) &&
                 ((ExpenseParameters.IsReview == null || !ExpenseParameters.IsReview.Value))))
            {
                if (UserProfile != null && UserProfile.HasReportsGaldetecPeriods && ExpenseData != null)
                {
                    // Only new (default state), failed or synchronized expenses have their report
                    // list narrowed to the date.
                    if (ExpenseData.State == default(ExpenseStateEnum) ||
                        ExpenseData.State == ExpenseStateEnum.FailOnSync ||
                        ExpenseData.State == ExpenseStateEnum.Synchronized)
                    {
                        // Requires a stored date on the expense, although the filter below uses
                        // the expenseDate argument. A report without an EndPeriod gets
                        // DateTime.MinValue as its end, so it never covers a real date.
                        if (ExpenseData.Date.HasValue)
                        {
                            // Open reports whose period contains the date. Accepted, archived,
                            // deleted, default-state and unsynced reports are excluded. A missing
                            // start or end period becomes DateTime.MinValue.
                            var reports = GetDataBaseReports(x =>
                                x.IdProfile == UserProfile.IdMaster &&
                                !x.IsRemoved &&
                                x.State != ReportStateEnum.Accepted &&
                                x.State != default(ReportStateEnum) &&
                                x.State != ReportStateEnum.Archived &&
                                x.State != ReportStateEnum.MarkedAsDeleted &&
                                x.SyncState == SynchronizationState.None &&
                                x.StartPeriod.GetValueOrDefault().Date <= expenseDate &&
                                x.EndPeriod.GetValueOrDefault().Date >= expenseDate);

                            // When no report covers the date and none is selected, fall back to
                            // the report the expense already belongs to, so it stays selectable.
                            if (!reports.Any() && SelectedReport == null)
                            {
                                // The fallback matches on ExternalId and skips the state, sync and
                                // period filters.
                                if (ExpenseData.ReportId.HasValue)
                                {
                                    reports = GetDataBaseReports(i =>
                                        i.IdProfile == UserProfile.IdMaster && !i.IsRemoved &&
                                        i.ExternalId == ExpenseData.ReportId.Value);
                                }
                            }

                            // An empty result still resets Reports and clears the report
                            // selection.
                            CleanReports(reports);
                        }
                    }
                }
            }
        }

        protected BaseReport MoveExpenseToOtherReport(int? selectedReportId)
        {
            // For example, moving from report 7 to report 9 refreshes and returns report 7.
            // Staying in 7, or having no report before, returns a blank BaseReport. A null
            // selectedReportId while in report 7 also refreshes 7.
            var reportToUpdate = new BaseReport();

            // This returns an empty BaseReport unless the expense leaves a real report (an id
            // other than null or 0) for a different one. In that case the old report's totals are
            // refreshed and returned.
            if (ExpenseData.ReportId != null && ExpenseData.ReportId != 0 &&
                selectedReportId != ExpenseData.ReportId.Value) reportToUpdate = ShowClockReport(ExpenseData.ReportId.Value);

            return reportToUpdate;
        }

        protected async Task PopAsync()
        {
            await Navigation.PopAsync();
        }

        /// <summary>
        /// Saves through the manager that matches the runtime type. Any other SummarizedExpense
        /// type is not saved, but the report refresh still runs.
        /// </summary>
        protected void PersistExpense()
        {
            if (ExpenseData is Expense)
                _expenseManager.SaveExpense(ExpenseData as Expense);
            else if (ExpenseData is Mileage) _mileageManager.SaveMileage(ExpenseData as Mileage);

            // After saving, the totals of the report holding the expense are refreshed. A report
            // id of 0 is treated as no report.
            if (ExpenseData.ReportId != null && ExpenseData.ReportId != 0)
            {
                ShowClockReport(ExpenseData.ReportId.Value);
            }
        }

        /// <summary>
        /// Lists the profile's reports with no pending sync whose state is unfinished, waiting
        /// approval, refused or reopened. Requires UserProfile, and ownership is matched on
        /// IdMaster.
        /// </summary>
        public void LoadReports()
        {
            CleanReports(GetDataBaseReports(x =>
                x.IdProfile == UserProfile.IdMaster && !x.IsRemoved &&
                (x.State == ReportStateEnum.Unfinished || x.State == ReportStateEnum.WaitingApprove ||
                 x.State == ReportStateEnum.Refused || x.State == ReportStateEnum.Reopened) &&
                x.SyncState == SynchronizationState.None));
        }

        /// <summary>
        /// The single entry point for report queries. Each caller here supplies its own filter, and
        /// each filter includes the profile's IdMaster.
        /// </summary>
        private IEnumerable<Report> GetDataBaseReports(
            Func<Data.Entities.Report, bool> specification) => _reportRepository.Select(specification);

        /// <summary>
        /// Searches three places in order: stored reports by ExternalId, reports under review for
        /// the active profile, then the profile's pending reports by RepositoryId. Returns null
        /// without a profile or when nothing matches.
        /// </summary>
        public Report GetReportById(int externalId)
        {
            Report report = null;

            if (UserProfile == null) return null;

            var databaseReport =
                _reportRepository.FirstOrDefault(i => !i.IsRemoved && i.ExternalId == externalId);
            if (databaseReport != null)
            {
                report = databaseReport;
            }
            else
            {
                var databaseReportToReview =
                    _reportToReviewRepository.FirstOrDefault(i =>
                        !i.IsRemoved && i.ExternalId == externalId && i.IdProfile == UserProfile.IdProfile);

                if (databaseReportToReview != null)
                {
                    // Copies the review record's fields into a Report, so callers get the same
                    // type from either source.
                    report = new Report
                    {
                        RepositoryId = databaseReportToReview.RepositoryId,
                        ExternalId = databaseReportToReview.ExternalId,
                        Name = databaseReportToReview.Name,
                        Date = databaseReportToReview.Date,
                        UserName = databaseReportToReview.UserName,
                        State = databaseReportToReview.State,
                        StateStr = databaseReportToReview.StateStr
                    };
                }
                else
                {
                    var reports = GetDataBaseReports(x =>
                        x.IdProfile == UserProfile.IdMaster && x.SyncState == SynchronizationState.Pending);
                    // Pending reports are matched on RepositoryId rather than ExternalId. A match
                    // is returned directly and is not added to Reports.
                    var report2 = reports.FirstOrDefault(x => x.RepositoryId == externalId);
                    if (report2 != null) return report2;
                }
            }

            // Reports must not be null here, because the found report is appended to it.
            if (report == null) return null;

            // The report found here is appended to Reports but not to ReportsStr, so it can be
            // looked up by selection without becoming a new picker entry.
            Reports.Add(report);

            return report;
        }

        /// <summary>
        /// Loads only the review report with this id, so a review screen offers just that report in
        /// the picker.
        /// </summary>
        public void LoadReportsToReview(int reportId)
        {
            var reports = _reportToReviewRepository
                .Select(i => !i.IsRemoved && i.ExternalId == reportId)
                .Where(item => item != null)
                .Select(item => new Report
                {
                    RepositoryId = item.RepositoryId,
                    ExternalId = item.ExternalId,
                    Name = item.Name,
                    Date = item.Date,
                    UserName = item.UserName,
                    State = item.State,
                    StateStr = item.StateStr
                })
                .ToList();
            CleanReports(reports);
        }

        private void CleanReports(IEnumerable<Report> databaseReports)
        {
            // Reports is replaced with a new list even when the source is null, which empties
            // lookups made through SelectedReportStr.
            Reports = new List<Report>();

            // Every picker starts with a -1 "no selection" entry. Choosing it makes the matching
            // IsEmpty flag true in the string setters.
            var reportsPicker = new ObservableCollection<ExtendedPickerModel>
            {
                new ExtendedPickerModel(-1, NoSelectedValue)
            };

            // When the source is null, ReportsStr and ReportsVisible keep their previous values.
            // Only Reports is reset.
            if (databaseReports != null)
            {
                foreach (var item in databaseReports)
                {
                    // Picker entries are keyed by ExternalId, whereas GetSelectedReportId returns
                    // ReportIdentifier.
                    reportsPicker.Add(new ExtendedPickerModel(item.ExternalId, item.Name));
                    Reports.Add(item);
                }

                ReportsStr = reportsPicker;
                // Visible only when at least one report was loaded; the -1 entry alone does not
                // count.
                ReportsVisible = Reports != null && Reports.Any();
            }

            // Loading a list always leaves the selection empty. Callers must set SelectedReportStr
            // afterwards to restore a choice.
            IsEmptySelectedReport = true;
        }

        /// <summary>
        /// Fetches the current user's parent categories and leaves filtering and display to the
        /// derived class.
        /// </summary>
        protected void LoadCategories()
        {
            var categories = _categoryManager.GetCurrentUserAllParentCategories(CurrentUserId);
            CleanCategories(categories);
        }

        /// <summary>
        /// Review variant: the manager receives both the current user's id and the reviewed user's
        /// id.
        /// </summary>
        protected void LoadCategoriesToReview(int userBeingReviewedId)
        {
            var categories = _categoryManager.GetReviewerUserAllParentCategories(CurrentUserId, userBeingReviewedId);
            CleanCategories(categories);
        }

        /// <summary>
        /// Review mode needs ExpenseParameters set, because it reads the reviewed user's id.
        /// </summary>
        protected IEnumerable<Category> GetAllUserCategories(bool isToReview)
        {
            if (isToReview) return _categoryManager.GetReviewerUserAllCategories(ExpenseParameters.UserId);
            return _categoryManager.GetCurrentUserAllCategories();
        }

        /// <summary>
        /// Returns a one-element collection: the default category itself when it is top level
        /// (IdParentCategory 0), or its parent when the default is a subcategory. For example, a
        /// default subcategory 42 with parent 7 yields category 7.
        /// </summary>
        protected IEnumerable<Category> GetDefaultProfileCategoryToShow(
            IEnumerable<Category> allUserCategories, int defaultCategoryId)
        {
            var parentCategoryToShow = new Collection<Category>();
            // Throws if the default category id, or its parent, is not among the user's
            // categories.
            var defaultCategory = allUserCategories.First(dc => dc.Id == defaultCategoryId);
            if (defaultCategory.IdParentCategory == 0)
            {
                parentCategoryToShow.Add(defaultCategory);
            }
            else
            {
                var defaultParentCategory = allUserCategories.First(x => x.Id == defaultCategory.IdParentCategory);
                parentCategoryToShow.Add(defaultParentCategory);
            }

            return parentCategoryToShow;
        }

        protected IEnumerable<Category> AddPendingParentCategories(
            IEnumerable<Category> allUserCategories, IEnumerable<Category> userParentCategories,
            IEnumerable<Category> categoriesToShow)
        {
            // Parent categories (IdParentCategory 0) that the user does not already have as
            // parents are appended after categoriesToShow. The queries are deferred and are
            // re-evaluated each time the result is enumerated.
            var parentCategoryIds = allUserCategories
                .Where(i => i.IdParentCategory == 0)
                .Select(i => i.Id);

            var userParentCategoryIds = userParentCategories.Select(i => i.Id);
            // For example, if the full list holds parents 1, 2 and 3 and the user's parents are 1
            // and 2, category 3 is pending and is appended after categoriesToShow. Concat keeps
            // duplicates, so a 3 already in categoriesToShow appears twice.
            var pendingCatgoriesIdsToAdd = parentCategoryIds.Where(i => !userParentCategoryIds.Contains(i));

            var parentCategories = allUserCategories
                .Where(i => pendingCatgoriesIdsToAdd.Contains(i.Id));

            return categoriesToShow.Concat(parentCategories);
        }

        protected void FillCategoriesPicker(IEnumerable<Category> categoriesToShow)
        {
            var categoriesPicker = new ObservableCollection<ExtendedPickerModel>
            {
                new ExtendedPickerModel(-1, NoSelectedValue)
            };

            foreach (var category in categoriesToShow)
            {
                // Categories used only by integrations are kept in Categories for lookups but are
                // not offered in the picker.
                if (!category.OnlyIntegrations) categoriesPicker.Add(new ExtendedPickerModel(category.Id, category.Name, category.Hits));

                // Categories must already be a list; this method only appends to it.
                Categories.Add(category);
            }

            CategoriesStr = categoriesPicker;
            // HasCategories also counts integration-only categories, so the picker can be visible
            // while holding only the -1 entry.
            HasCategories = Categories != null && Categories.Any();
        }

        /// <summary>
        /// Loads each of the current user's subcategories, whatever the parent, and marks the
        /// subcategory selection as empty.
        /// </summary>
        public void LoadSubCategories()
        {
            var subCategories = _categoryManager.GetCurrentUserAllSubCategories(CurrentUserId);
            CleanSubCategories(subCategories);

            IsEmptySelectedSubCategory = true;
        }

        public void LoadSubCategories(Category category)
        {
            IEnumerable<Category> junkSubCategories = null;

            if (category != null)
            {
                // Only a non-empty result is handed on. An empty or null result falls through to
                // the full load below.
                var subCategories = _categoryManager.GetCurrentUserSubCategoriesByCategory(CurrentUserId, category.Id);
                if (subCategories != null && subCategories.Any())
                {
                    CleanSubCategories(subCategories);
                    junkSubCategories = subCategories;
                }
            }

            // When the category has no subcategories, the full subcategory list is loaded so
            // lookups by id still work, but the picker is hidden.
            if (junkSubCategories == null || !junkSubCategories.Any())
            {
                LoadSubCategories();
                // Set after the full load, so the flag ends false whatever CleanSubCategories set.
                HasSubCategories = false;
            }
        }

        /// <summary>
        /// Review variant of the full load. The given id is passed to the manager together with
        /// CurrentUserId.
        /// </summary>
        public void LoadSubCategoriesToReview(int reviewerId)
        {
            var subCategories = _categoryManager.GetReviewerUserAllSubCategories(CurrentUserId, reviewerId);
            CleanSubCategories(subCategories);

            IsEmptySelectedSubCategory = true;
        }

        /// <summary>
        /// Called by the category setter with ExpenseParameters.UserId. Unlike
        /// LoadSubCategories(Category), it has no fallback to the full list and changes neither
        /// HasSubCategories nor the selection flag.
        /// </summary>
        public void LoadSubCategoriesToReview(Category category, int reviewerId)
        {
            IEnumerable<Category> subCategories = null;

            if (category != null)
                subCategories = _categoryManager.GetReviewerUserSubCategoriesByCategory(CurrentUserId, reviewerId,
                    category.Id);

            // A null category passes null on, and CleanSubCategories must handle it.
            CleanSubCategories(subCategories);
        }

        /// <summary>
        /// Appends to SubCategories in the same way FillCategoriesPicker appends to Categories, but
        /// sets no Has flag.
        /// </summary>
        protected void FillSubCategoriesPicker(IEnumerable<Category> subCategoriesToShow)
        {
            var subCategoriesPicker = new ObservableCollection<ExtendedPickerModel>
            {
                new ExtendedPickerModel(-1, NoSelectedValue)
            };

            foreach (var subCategory in subCategoriesToShow)
            {
                if (!subCategory.OnlyIntegrations)
                    subCategoriesPicker.Add(new ExtendedPickerModel(subCategory.Id, subCategory.Name, subCategory.Hits));
                SubCategories.Add(subCategory);
            }

            SubCategoriesStr = subCategoriesPicker;
        }

        protected Category GetSubCategoryByExpenseCategoryId()
        {
            // For reviews, the lookup uses the reviewed user's data. A missing category id is sent
            // as -1.
            return ExpenseParameters?.IsReview == true && ExpenseParameters.UserId > 0
                ? _categoryManager.GetSubCategoryToReviewByCategoryId(ExpenseData.CategoryId ?? -1, CurrentUserId,
                    ExpenseParameters.UserId)
                : _categoryManager.GetSubCategoryByCategoryId(ExpenseData.CategoryId ?? -1,
                    CurrentUserId);
        }

        protected Category FillSelectedCategoryAndSubCategory(Category subCategory)
        {
            // The category must be set before the subcategory, because the category setter clears
            // the subcategory and reloads its list. Throws if the parent is not in Categories.
            var category = Categories.FirstOrDefault(x => x.Id == subCategory.IdParentCategory);
            SelectedCategoryStr = GetCategoryStr(category.Id);
            // GetSubCategoryStr finds the name only if the category setter's reload put this
            // subcategory into SubCategories. Otherwise it returns an empty string, which clears
            // the subcategory.
            SelectedSubCategoryStr = GetSubCategoryStr(subCategory.Id);
            return category;
        }

        /// <summary>
        /// Restores the picker selection from the stored CategoryId. A top-level id selects its
        /// category directly. A subcategory id goes through the manager to find the subcategory and
        /// its parent. An id found nowhere shows the stored category name. With no id, the
        /// selection is cleared and the category-0 fields are loaded.
        /// </summary>
        protected virtual void FillExpenseWithCategory()
        {
            if (ExpenseData.CategoryId != null)
            {
                var category = Categories.FirstOrDefault(x => x.Id == ExpenseData.CategoryId);
                if (category == null)
                {
                    var subCategory = GetSubCategoryByExpenseCategoryId();

                    if (subCategory != null)
                    {
                        category = FillSelectedCategoryAndSubCategory(subCategory);
                        // SelectedSubCategory stays null if the name lookup failed; in that case
                        // the category-0 fields are loaded.
                        if (SelectedSubCategory != null)
                            LoadDynamicFields(ExpenseExternalId, SelectedSubCategory.Id);
                        else
                            LoadDynamicFields(
                                !string.IsNullOrEmpty(ExpenseExternalId) ? ExpenseExternalId : null,
                                0);
                    }
                    else if (ExpenseData.CategoryId != null && category == null && subCategory == null)
                    {
                        // The category cannot be found locally or as a subcategory. Show its
                        // stored name as text so the user still sees it, and load only the fields
                        // shared by all categories.
                        SelectedCategoryStr = ExpenseData.Category ?? "";
                        // When the stored name matches no entry in Categories, the setter has
                        // already run its no-category branch. Because IsEmptySelectedCategory
                        // stays false while SelectedCategory is null, GetSelectedCategoryId and
                        // GetSelectedCategoryStr later fall back to the expense's stored id and
                        // name.
                        LoadDynamicFields(ExpenseData.ExternalId, 0);
                    }
                }
                else
                    SelectedCategoryStr = GetCategoryStr(category.Id);
            }
            else
            {
                SelectedCategoryStr = "";
                LoadDynamicFields(ExpenseData.ExternalId, 0);
            }
        }

        protected void SetDefaultCategoryAndSubCategory()
        {
            // When exactly one option exists and nothing is selected yet, it is picked
            // automatically. Category comes first, because picking it reloads the subcategories.
            if (string.IsNullOrEmpty(SelectedCategoryStr) && Categories != null && Categories.Count() == 1)
                SelectedCategoryStr = Categories.First().Name;

            // Runs against the subcategory list that the category choice above may just have
            // reloaded.
            if (string.IsNullOrEmpty(SelectedSubCategoryStr) && SubCategories != null && SubCategories.Count() == 1)
                SelectedSubCategoryStr = SubCategories.First().Name;
        }

        /// <summary>
        /// Hook for derived classes. The category and subcategory setters call it after a selection
        /// change.
        /// </summary>
        protected virtual void SetCurrency()
        {
            // Nothing to do
        }

        /// <summary>
        /// Hook for setting a specific currency. It is called with the origin currency when a
        /// forced amount is undone.
        /// </summary>
        protected virtual void SetCurrency(int? currencyId)
        {
            // Nothing to do
        }

        /// <summary>
        /// Empty hook whose userId defaults to 0. LoadPaymentTypesToReview forwards a specific user
        /// id to it.
        /// </summary>
        protected virtual void LoadPaymentTypes(int userId = 0)
        {
        }

        protected void LoadPaymentTypesToReview(int userId)
        {
            LoadPaymentTypes(userId);
        }

        protected void CleanPaymentTypes(IEnumerable<PaymentType> databasePaymentTypes, bool isMileage)
        {
            var paymentMethodPicker = new ObservableCollection<ExtendedPickerModel>
            {
                new ExtendedPickerModel(-1, NoSelectedValue)
            };

            PaymentMethods = new List<PaymentType>();

            if (databasePaymentTypes != null)
            {
                // For mileage with a profile payment type for kilometres, only that type is
                // listed. It is added to PaymentMethods even when removed or integration-only, so
                // an existing selection still resolves.
                if (isMileage && UserProfile != null && UserProfile.PaymentTypeKmId != 0)
                {
                    var paymentTypeKm =
                        databasePaymentTypes.FirstOrDefault(x => x.Id == UserProfile.PaymentTypeKmId);
                    if (paymentTypeKm != null)
                    {
                        if (!paymentTypeKm.IsRemoved && !paymentTypeKm.OnlyIntegrations)
                            paymentMethodPicker.Add(
                                new ExtendedPickerModel(paymentTypeKm.Id, paymentTypeKm.Name,
                                    paymentTypeKm.Hits));
                        PaymentMethods.Add(paymentTypeKm);
                    }
                }
                else
                {
                    // Types marked MileageDefaultsOnly appear only for mileage.
                    foreach (var paymentType in databasePaymentTypes.Where(x => isMileage || !x.MileageDefaultsOnly))
                    {
                        if (!paymentType.IsRemoved && !paymentType.OnlyIntegrations)
                            if ((paymentType.ConciliationType ?? 1) != (int)PaymentType.PaymentTypeConciliationType.OffLine ||
                                !string.IsNullOrWhiteSpace(((Expense)ExpenseData).ImagePath))
                                paymentMethodPicker.Add(
                                    new ExtendedPickerModel(paymentType.Id, paymentType.Name,
                                        paymentType.Hits));
                        PaymentMethods.Add(paymentType);
                    }
                }

                PaymentMethodsPickerModel = paymentMethodPicker;
                // Counts every loaded type, including those kept out of the picker.
                HasPaymentMethods = PaymentMethods != null && PaymentMethods.Any();
            }

            // UserProfile must be set here. Visibility needs both the profile flag and at least
            // one loaded type.
            PaymentTypeVisible = UserProfile.PaymentTypeVisible && HasPaymentMethods;
            // The selection starts empty after each load. SelectedPaymentMethodInt is not reset,
            // so setting it again to the same id is ignored by its setter.
            IsEmptyPaymentMehtod = true;
        }

        protected virtual void SelectedPaymentMethodChange(int value)
        {
            // The setter relies on this method to store the backing field. Overrides must keep
            // assigning it, or the value never changes.
            _selectedPaymentMethodInt = value;
            // Ids of zero or below, including the -1 picker entry, count as empty.
            IsEmptyPaymentMehtod = value <= 0;

            // When a payment type is required and only one exists, any positive id selects that
            // single type. Zero or below clears the selection.
            if (!IsEmptyPaymentMehtod && UserProfile.PaymentTypeRequired && PaymentMethods.Count == 1)
                SelectedPaymentMethod = PaymentMethods.FirstOrDefault();
            else
                SelectedPaymentMethod = !IsEmptyPaymentMehtod
                    ? PaymentMethods.FirstOrDefault(x => x.Id == value)
                    : null;

            // With nothing selected, the text shows the "no selection" literal, not an empty
            // string.
            SelectedPaymentMethodStr = SelectedPaymentMethod?.Name ?? NoSelectedValue;
        }

        /// <summary>
        /// Loads the projects whose IdProfile equals CurrentUserId, unlike reports, which match on
        /// the profile's IdMaster. It follows the same steps as CleanProject inside a try, and
        /// Projects is replaced only after the query call returns.
        /// </summary>
        public void LoadProjects()
        {
            var projectsPicker = new ObservableCollection<ExtendedPickerModel>
            {
                new ExtendedPickerModel(-1, NoSelectedValue)
            };
            try
            {
                var databaseProjects = _projectRepository.Select(
                    x => !x.IsRemoved && x.IdProfile == CurrentUserId);
                Projects = new List<Project>();

                if (databaseProjects != null)
                {
                    foreach (var project in databaseProjects)
                    {
                        projectsPicker.Add(new ExtendedPickerModel(project.Id, project.Name, project.Hits));
                        Projects.Add(project);
                    }

                    ProjectsStr = projectsPicker;
                    HasProject = Projects != null && Projects.Any();
                }

                // A failed project load is ignored. The picker keeps whatever it held before.
                IsEmptyProject = true;
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Narrows the projects to those of the given user under the current user's id. It is not
        /// wrapped in a try, so a failure propagates to the caller.
        /// </summary>
        public void LoadProjectToReview(int userId)
        {
            var projects = _projectRepository.Select(i =>
                !i.IsRemoved && i.IdProfile == CurrentUserId && i.UserId == userId);
            CleanProject(projects);
        }

        private void CleanProject(IEnumerable<Project> databaseProject)
        {
            var projectsPicker = new ObservableCollection<ExtendedPickerModel>
            {
                new ExtendedPickerModel(-1, NoSelectedValue)
            };
            Projects = new List<Project>();

            if (databaseProject != null)
            {
                foreach (var project in databaseProject)
                {
                    projectsPicker.Add(new ExtendedPickerModel(project.Id, project.Name, project.Hits));
                    Projects.Add(project);
                }

                ProjectsStr = projectsPicker;
                HasProject = Projects != null && Projects.Any();
            }

            IsEmptyProject = true;
        }

        /// <summary>
        /// Builds the custom-field view models for one category. It gets the fields linked to the
        /// category and their stored values for the expense, skips tip-related fields on tip
        /// expenses, reuses existing view models where possible, and replaces DynamicFields with
        /// the result sorted by Order.
        /// </summary>
        protected void LoadDynamicFields(string externalId, int categoryId)
        {
            // Favourite (default) values are not preloaded for expenses that failed to sync,
            // because those already carry the user's entered values.
            var hasToLoadFavouriteValue = !(ExpenseData != null && ExpenseData.State == ExpenseStateEnum.FailOnSync);

            var dynamicFieldViewModelList = new List<DynamicFieldViewModel>();

            var dynamicFields = GetExpensesDynamicFields(categoryId);
            var dynamicFieldsValues = GetExpensesDynamicFieldsValues(externalId, dynamicFields);

            foreach (var dynamicField in dynamicFields)
            {
                // Tip expenses never show the tip or deductible fields themselves.
                if (ExpenseData?.IsTip == true)
                {
                    if (dynamicField.IsTip == true) continue;
                    if (dynamicField.IsDeductible == true) continue;
                }

                var dynamicFieldValue = dynamicFieldsValues.FirstOrDefault(x => x.DynamicFieldId == dynamicField.Id);

                // A field with no stored value gets a blank value object, so the steps below
                // always have one to inspect and pass on.
                if (dynamicFieldValue == null)
                    dynamicFieldValue = new DynamicFieldValue {DynamicFieldId = dynamicField.Id};

                // A removed field is still shown when this expense already holds a value for it,
                // so existing data stays visible.
                if (!dynamicField.IsRemoved || !string.IsNullOrEmpty(dynamicFieldValue.Value))
                {
                    var field = GetFieldToShow(dynamicField, dynamicFieldValue, hasToLoadFavouriteValue);

                    if (field != null)
                    {
                        field.ExternalId = ExpenseExternalId;
                        dynamicFieldViewModelList.Add(field);
                    }
                }
            }

            // Fields are shown in their configured Order, whatever order the managers returned
            // them in.
            var orderedList = dynamicFieldViewModelList.OrderBy(df => df.Order).ToList();

            // A new collection is assigned each time, so the setter's reference check always
            // raises the change.
            DynamicFields = new ObservableCollection<DynamicFieldViewModel>(orderedList);
        }

        /// <summary>
        /// Works in two steps: the category's links give the field ids, then the manager returns
        /// the field definitions for those ids. The reviewed user's id is passed when reviewing,
        /// and 0 otherwise.
        /// </summary>
        private IEnumerable<DynamicField> GetExpensesDynamicFields(int categoryId)
        {
            var userToReviewId = IsReview && ExpenseParameters?.UserId > 0 ? ExpenseParameters.UserId : 0;

            var categoryDynamicFields = _dynamicFieldManager.GetDynamicFieldsByCategory(CurrentUserId, categoryId);
            var categoryDynamicFieldsIds = categoryDynamicFields.Select(c => c.DynamicFieldId);

            return _dynamicFieldManager.GetExpenseDynamicFieldsByDynamicFieldId(CurrentUserId, userToReviewId,
                categoryDynamicFieldsIds);
        }

        private IEnumerable<DynamicFieldValue> GetExpensesDynamicFieldsValues(string externalId,
            IEnumerable<DynamicField> dynamicFields)
        {
            // Values are fetched for one expense and only for the listed fields. A null externalId
            // is passed through unchanged.
            var dynamicFieldIds = dynamicFields.Select(x => x.Id);
            return _dynamicFieldValueManager.GetDynamicFieldValues(externalId, dynamicFieldIds);
        }

        private DynamicFieldViewModel GetFieldToShow(DynamicField dynamicField, DynamicFieldValue dynamicFieldValue,
            bool hasToLoadFavouriteValue)
        {
            // Searches the collection that is about to be replaced, before LoadDynamicFields
            // assigns the new one.
            var dynamicFieldViewModel =
                DynamicFields.FirstOrDefault(d => d.DynamicFieldId == dynamicField.Id);

            // Custom-field types are resolved through their nested root configuration. When no
            // configuration exists, the field is not shown at all.
            if (dynamicFieldViewModel == null && dynamicField.Type == DynamicFieldTypeEnum.CustomField)
                return GetNestedDynamicFieldToShow(dynamicField, dynamicFieldValue, hasToLoadFavouriteValue);

            // A view model that already exists for the same expense is reused, so values the user
            // typed survive a reload for another category.
            if (dynamicFieldViewModel != null && dynamicFieldViewModel.ExternalId == ExpenseExternalId)
                return dynamicFieldViewModel;

            return
                BuildNewDynamicFieldViewModel(dynamicField, dynamicFieldValue, hasToLoadFavouriteValue);
        }

        private DynamicFieldViewModel GetNestedDynamicFieldToShow(DynamicField dynamicField,
            DynamicFieldValue dynamicFieldValue, bool hasToLoadFavouriteValue)
        {
            var nestedRootConfig = _dynamicFieldManager.GetNestedRootElementConfig(CurrentUserId, dynamicField.Id);
            // Nested fields are matched on root field, node and field id together, so the same
            // field under a different node gets its own view model.
            return nestedRootConfig != null
                ? DynamicFields.FirstOrDefault(i => i.DynamicFieldId == nestedRootConfig.RootCustomFieldId &&
                                                    i.NestedFieldNodeId == nestedRootConfig.NodeId &&
                                                    i.NestedFieldId == dynamicField.Id) ??
                  BuildNewDynamicFieldViewModel(dynamicField, dynamicFieldValue, hasToLoadFavouriteValue)
                : null;
        }

        private DynamicFieldViewModel BuildNewDynamicFieldViewModel(
            DynamicField dynamicField,
            DynamicFieldValue dynamicFieldValue,
            bool hasToLoadFavouriteValue)
        {
            // Gathers what the factory receives: whether input is enabled (null parameters allow
            // it), whether the expense has an associated tip, the reviewed user's id or 0, and the
            // derived class's real-time payment-type choice. The last argument is always false
            // here.
            var InputEnabled = ExpenseParameters?.CanEdit ?? true;

            var hasAssociatedTip = ExpenseData is Expense expense && expense.HasAssociatedTip;
            
            var userToReviewId =
                IsReview && ExpenseParameters?.UserId > 0 ? ExpenseParameters.UserId : 0;

            return _dynamicFieldViewModelFactory.GetViewModel(
                dynamicField,
                dynamicFieldValue,
                hasToLoadFavouriteValue,
                InputEnabled,
                hasAssociatedTip,
                userToReviewId,
                NeedToLoadRealTimePaymentTypes(),
                false);
        }

        /// <summary>
        /// The derived class decides this; it is queried once for each new field view model that is
        /// built.
        /// </summary>
        protected abstract bool NeedToLoadRealTimePaymentTypes();

        /// <summary>
        /// Empty hook. The setters call it with the category or subcategory id, or with 0 when no
        /// category is selected.
        /// </summary>
        public virtual void LoadCustomVATRates(int? categoryId)
        {
        }

        public int? GetSelectedCategoryId()
        {
            // The subcategory id wins over the category id. When the category is marked selected
            // but was not found, the expense's stored category id is used.
            if (!IsEmptySelectedSubCategory) return SelectedSubCategory?.Id;
            // For example, with subcategory id 12 under category id 3 selected, the method returns
            // 12. With only the category, it returns 3, and with neither it returns null.
            if (!IsEmptySelectedCategory) return SelectedCategory != null ? SelectedCategory.Id : ExpenseData.CategoryId;
            return null;
        }

        protected int? GetSelectedPaymentTypeId()
        {
            // Falls back to the values stored on the expense when nothing was picked on the
            // screen.
            return SelectedPaymentMethod != null ? SelectedPaymentMethod.Id : ExpenseData.PaymentTypeId;
        }

        /// <summary>
        /// Mirrors GetSelectedCategoryId: a subcategory that is marked chosen but unresolved yields
        /// empty text, while an unresolved category falls back to the expense's stored name.
        /// </summary>
        protected string GetSelectedCategoryStr()
        {
            if (!IsEmptySelectedSubCategory)
                return SelectedSubCategory == null ? string.Empty : SelectedSubCategory.Name;
            if (!IsEmptySelectedCategory)
                return SelectedCategory == null ? ExpenseData.Category : SelectedCategory.Name;
            return string.Empty;
        }

        protected string GetSelectedPaymentTypeStr()
        {
            // Unlike the category getters there is no empty-flag check, so with nothing picked the
            // stored payment type name is returned.
            return SelectedPaymentMethod == null ? ExpenseData.PaymentType : SelectedPaymentMethod.Name;
        }

        protected int? GetSelectedReportId()
        {
            // ReportIdentifier, not ExternalId, identifies the report when saving.
            return !IsEmptySelectedReport ? SelectedReport?.ReportIdentifier : null;
        }

        protected string GetCategoryStr(int? categoryId)
        {
            if (Categories == null)
                return string.Empty;

            var category = Categories.FirstOrDefault(x => x.Id == categoryId);

            if (category != null)
            {
                // A subcategory id resolves to its parent's name. An unknown id gives an empty
                // string.
                if (category.IdParentCategory == 0)
                    return category.Name;

                var junk = Categories.FirstOrDefault(x => x.Id == category.IdParentCategory);
                if (junk != null)
                    return junk.Name;
            }

            return string.Empty;
        }

        protected string GetSubCategoryStr(int? categoryId)
        {
            if (SubCategories == null || !SubCategories.Any(x => x.Id == categoryId))
                return string.Empty;

            // The Any check guarantees a match, so this never dereferences null.
            return SubCategories.FirstOrDefault(y => y.Id == categoryId).Name;
        }

        protected int? GetSelectedProjectId()
        {
            return SelectedProject == null ? default(int?) : SelectedProject.Id;
        }

        protected bool? GetIsRepayable()
        {
            // Unlike GetSelectedPaymentTypeId, there is no fallback to the stored expense, so this
            // returns null whenever no payment type is picked on the screen.
            return SelectedPaymentMethod == null ? default(bool?) : SelectedPaymentMethod.IsRepayable;
        }

        protected string GetAmmount()
        {
            // An empty amount counts as "0".
            return string.IsNullOrEmpty(AmmountStr) ? "0" : AmmountStr;
        }

        public decimal GetAmountDecimal()
        {
            var amount = GetAmmount();

            // Keeps only the leading numeric part: an optional minus, digits, one separator and
            // more digits. Anything after it is dropped. For example, "12.50 EUR" becomes "12.50",
            // and "abc" becomes an empty match, which fails to parse and returns zero.
            var regex = new Regex(
                @"(^-?\d*[\.|,]?\d*).*$");
            amount = regex.Match(amount).Groups[1].Value;

            // Every '.' is turned into ',' and the result is parsed with es-ES, where ',' is the
            // decimal separator. So "12.50" and "12,50" both give 12.50. A string that already
            // holds both separators, such as "1.234,5", ends up with two commas.
            if (decimal.TryParse(amount.Replace(".", ","), NumberStyles.Number, new CultureInfo("es-ES"),
                out var importDecimal)) return importDecimal;

            // Unparsable text yields zero, the same as an empty amount.
            return decimal.Zero;
        }

        protected void ResetValidationVariables()
        {
            // Clears every required-field marker before a new validation pass.
            SubCategoryEmptyRequired = CategoryEmptyRequired = false;
            PaymentTypeEmptyRequired = DateEmptyRequired = false;
            ProviderEmptyRequired = DistanceEmptyRequired = false;
            ReceiptEmptyRequired = NotesEmptyRequired = false;
            ProjectEmptyRequired = RatesInfoEmptyRequired = false;
            MileageGroupEmptyRequired = false;
        }

        protected bool HasInvalidDynamicFieldValues()
        {
            var result = false;

            // Every field's flag is updated, not just until the first failure, so all invalid
            // fields are marked at once.
            foreach (var field in DynamicFields)
                if (field.IsValid)
                {
                    field.IsEmptyAndRequired = false;
                }
                else
                {
                    field.IsEmptyAndRequired = true;
                    result = true;
                }

            return result;
        }

        protected BaseReport ShowClockReport(int reportId)
        {
            // Review screens refresh totals through the review manager, and own expenses through
            // the report manager.
            if (!IsReview)
            {
                return _reportManager.ShowClockReport(reportId);
            }

            return _reportToReviewManager.ShowClockReport(reportId);
        }

        protected void ShowMessage()
        {
            // Requests the upload-failure modal through the inherited ModalType property.
            ModalType = FloatingModalTypeEnum.AlertMessageExpenseUploadFailed;
        }

        public IEnumerable<InformationListItem> FillList(IEnumerable<string> items)
        {
            // Wraps each string in an InformationListItem and keeps the input order.
            var categories = new List<InformationListItem>();

            foreach (var item in items)
            {
                var infoItem = new InformationListItem
                {
                    Item = item
                };
                categories.Add(infoItem);
            }

            return categories;
        }

        /// <summary>
        /// Returns false only when a selected report is found and the date falls outside its
        /// period. In every other case the date is accepted. With no report selected, the picker is
        /// also refiltered to the new date as a side effect.
        /// </summary>
        protected bool CanSetDateByReportPeriods(DateTime expenseDate)
        {
            if (UserProfile != null &&
                UserProfile.HasReportsGaldetecPeriods)
            {
                if (SelectedReport != null)
                {
                    // Look in the user's own reports first, then in reports under review.
                    BaseReport report = _reportManager.GetReportByExternalId(UserProfile.IdProfile,
                        SelectedReport.ReportIdentifier);

                    if (report == null)
                    {
                        report = _reportToReviewManager.GetReportToReviewByExternalId(SelectedReport.ReportIdentifier);
                    }

                    // The date must fall between the report's start and end dates inclusive.
                    // Otherwise the user is told and the date is rejected. A report that cannot be
                    // found allows any date.
                    if (report != null)
                        if (expenseDate < report.StartPeriod.GetValueOrDefault().Date ||
                            expenseDate > report.EndPeriod.GetValueOrDefault().Date)
                        {
                            var title = LiteralsHelper.GetLiteral("NewReportPage_ConfirmQuiteExpensesHeader");
                            var message = LiteralsHelper.GetLiteral("ExpensePage_DateOutReportPeriod");
                            var accept = LiteralsHelper.GetLiteral("CommonMobileApp_Accept");
                            // The notification is not awaited, so the method returns false without
                            // waiting for the user to close it.
                            ShowNotification(title, message, accept);
                            return false;
                        }
                }
                else
                {
                    // With no report selected, the report list is narrowed to those covering the
                    // new date.
                    LoadReportsPeriods(expenseDate);
                }
            }

            return true;
        }

        protected bool IsSummarizedOutOfPeriod()
        {
            // A missing flag counts as in period.
            if (ExpenseParameters != null) return ExpenseParameters.ExpenseOutOfPeriod ?? false;
            return false;
        }

        protected async Task<bool> ConfirmDeleteExpense()
        {
            string message;

            // The wording differs when the expense belongs to a report, because it is then only
            // detached, not deleted.
            if (ExpenseData != null && ExpenseData.ReportId != null && ExpenseData.ReportId.Value != 0)
                message = LiteralsHelper.GetLiteral("ReportPage_Remove_Expense");
            else
                message = LiteralsHelper.GetLiteral("SavedExpensesPage_ConfirmDelete");

            // Returns the user's answer from the two-button notification; the title is left empty.
            return await ShowNotification("", message,
                LiteralsHelper.GetLiteral("SavedExpensesPage_Accept"),
                LiteralsHelper.GetLiteral("SavedExpensesPage_Cancel"));
        }

        protected virtual async Task DeleteExpense()
        {
            Analytics.TrackEvent("App - Expense - Detail - TapDelete");
            if (await ConfirmDeleteExpense())
            {
                Analytics.TrackEvent("App - Expense - Detail - ConfirmDelete");
                // An expense in a report is removed from that report and kept. Only an expense
                // outside any report is deleted. The report totals are refreshed before the link
                // is cleared.
                if (ExpenseData.ReportId != null && ExpenseData.ReportId != 0)
                {
                    ShowClockReport(ExpenseData.ReportId.Value);
                    ExpenseData.ReportId = null;
                    _expenseManager.SaveExpense(ExpenseData as Expense);
                }
                else
                {
                    _expenseManager.DeleteExpense(ExpenseData as Expense);
                }

                // Both paths close the screen after the change, while a declined confirmation
                // leaves it open.
                await PopAsync();
            }
        }
    }
}
