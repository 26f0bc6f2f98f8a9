/*
 * View model for a dynamic field whose value is picked from items fetched from a web service.
 * SelectedCommand opens an autocomplete page and passes this object as the search service, which
 * exposes SearchItems and SelectItem. SearchItems returns a disabled "no value" entry followed by
 * server results. SelectItem records the choice in SelectedItem, SelectedItemId, Value and
 * CodeValue, and reports it to the nested custom field service if one was set. The
 * GetDynamicFieldValue overloads and BuildNestedFieldValue read this state back out for saving and
 * for nested field chains.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Autofac;
using Galdetec.App.Components;
using Galdetec.App.Core.Connectivity;
using Galdetec.App.Core.Helpers;
using Galdetec.App.Core.Infrastructure.Ioc;
using Galdetec.App.Core.Views;
using Galdetec.App.DTO;
using Galdetec.App.Helpers;
using Galdetec.App.Interfaces;
using Galdetec.App.Managers.Interfaces;
using Galdetec.App.ViewModels.NavigationParameters;
using Xamarin.Forms;

namespace Galdetec.App.ViewModels.DynamicFields
{
    public class WebServiceDynamicFieldViewModel : DynamicFieldViewModel, IFilterableItemSearch, IContainerHost
    {
        private readonly IViewNavigation _navigation;
        private readonly int _dynamicFieldId;
        
        private readonly IConnectivityManager _connectivityManager;
        private readonly IDynamicFieldItemManager _dynamicFieldItemManager;
        
        /// <summary>
        /// Resolved from the container in SetContainer. ToastNotification depends on it having been
        /// set.
        /// </summary>
        private IToastNotifier _toastNotifier;

        /// <summary>
        /// Optional. It stays null unless SetNestedCustomFieldService is called; once set,
        /// SelectItem reports each selection to it.
        /// </summary>
        private INestedCustomFieldService _nestedCustomFieldService;

        private string _value;
        private string _codeValue;
        /// <summary>
        /// Forwarded unchanged to every item search. It is 0 when the constructor argument is
        /// omitted.
        /// </summary>
        private readonly int _userOwnerOfTheExpenseId;
        private int _selectedItemId;
        private ICommand _selectedCommand;
        private DynamicFieldItemViewModel _selectedItem;

        public string Value
        {
            get => _value;
            set
            {
                if (string.Equals(_value, value, StringComparison.Ordinal)) return;
                _value = value;
                // SelectedValue and IsItemSelected are both computed from Value, so their change
                // notifications are raised here as well.
                OnPropertyChanged(nameof(SelectedValue));
                OnPropertyChanged(nameof(IsItemSelected));
                OnPropertyChanged(nameof(Value));
            }
        }
        public string CodeValue
        {
            get => _codeValue;
            set
            {
                if (string.Equals(_codeValue, value, StringComparison.Ordinal)) return;
                _codeValue = value;
                OnPropertyChanged(nameof(CodeValue));
            }
        }
        
        public int SelectedItemId
        {
            get => _selectedItemId;
            set
            {
                if (_selectedItemId == value) return;
                _selectedItemId = value;
                OnPropertyChanged(nameof(SelectedItemId));
            }
        }
        public string SelectedValue => Value;
        public bool IsItemSelected => !string.IsNullOrWhiteSpace(Value);

        public ICommand SelectedCommand
        {
            get => _selectedCommand;
            set
            {
                if (Equals(_selectedCommand, value)) return;
                _selectedCommand = value;
                OnPropertyChanged(nameof(SelectedCommand));
            }
        }

        /// <summary>
        /// Does nothing for read-only fields or when no navigation was supplied. The search page
        /// waits for three characters before it starts querying.
        /// </summary>
        private async Task Selected()
        {
            if (_navigation != null && IsEditable)
            {
                var parameters = new AutoCompleteParameters { Service = this, Configuration = new FilterConfiguration { Title = Name, MinCharsBeforeSearching = 3 } };
                await _navigation.PushAsync<AutoCompleteViewModel, AutoCompleteParameters>(parameters);
            }
        }

        /// <summary>
        /// Left at 0. Together with EmptyCasesId it marks the placeholder selection in IsValidNode.
        /// </summary>
        private readonly int ZeroCaseId;
        /// <summary>
        /// SelectItem stores this value in SelectedItemId when the placeholder entry is picked.
        /// </summary>
        private readonly int EmptyCasesId = -1;
        public WebServiceDynamicFieldViewModel(DynamicField dynamicField, DynamicFieldValue dynamicFieldValue, IConnectivityManager connectivityManager,
            IViewNavigation navigation, IDynamicFieldItemManager dynamicFieldItemManager, bool isEditable, bool hasToLoadFavouriteValue = true, int userOwnerOfTheExpenseId = 0 )
            : base(dynamicField, dynamicFieldValue, hasToLoadFavouriteValue, isEditable)
        {
            _navigation = navigation;
            _dynamicFieldItemManager = dynamicFieldItemManager;
            _connectivityManager = connectivityManager;
            Bootstrapper.InjectContainerToHost(this);
            IsEditable = isEditable;
            // The command wraps the async Selected method, so a tap from the view starts
            // navigation.
            SelectedCommand = new Command(async () => await Selected());

            _dynamicFieldId = dynamicField.Id;
            // SelectedItemId and CodeValue start from the stored field value, while Value starts
            // from GetInitialValue applied to the field's default.
            SelectedItemId = DynamicFieldValue.Id;
            Value = GetInitialValue(dynamicField.DefaultValue);
            CodeValue = DynamicFieldValue.CodeValue;
            _userOwnerOfTheExpenseId = userOwnerOfTheExpenseId;
                       
        }

        /// <summary>
        /// A blank or whitespace Value or CodeValue is saved as null. This overload also stamps the
        /// external id.
        /// </summary>
        public override DynamicFieldValue GetDynamicFieldValue(string externalId)
        {
            DynamicFieldValue.ExternalId = externalId;
            DynamicFieldValue.Value = string.IsNullOrWhiteSpace(Value) ? null : Value;
            DynamicFieldValue.CodeValue = string.IsNullOrWhiteSpace(CodeValue) ? null : CodeValue;
            return DynamicFieldValue;
        }

        /// <summary>
        /// Unlike the overload above, CodeValue is copied as it is, so an empty string is kept
        /// rather than turned into null.
        /// </summary>
        public override DynamicFieldValue GetDynamicFieldValue()
        {
            DynamicFieldValue.Value = string.IsNullOrWhiteSpace(Value) ? null : Value;
            DynamicFieldValue.CodeValue = CodeValue;
            return DynamicFieldValue;
        }

        /// <summary>
        /// The fields of an item picked in this session take priority. When SelectedItem is null,
        /// for example on a field reloaded from a saved value, the stored SelectedItemId, Value and
        /// CodeValue are used instead.
        /// </summary>
        public override NestedFieldValue BuildNestedFieldValue()
        {
            return new NestedFieldValue
            {
                CustomFieldId = DynamicFieldId,
                AssignmentObjectId = SelectedItem?.Id ?? SelectedItemId,
                Value = SelectedItem?.Name ?? Value,
                CodeValue = SelectedItem?.CodeValue ?? CodeValue,
                Detail = null,
                NestedFieldNodeLevel = NestedFieldNodeLevel,
                NestedFieldNodeId = NestedFieldNodeId
            };
        }
        /// <summary>
        /// Fails when the selected item's id is 0 (or no item is selected) while SelectedItemId is
        /// -1. This is the pair SelectItem produces when a placeholder entry with id 0 is chosen.
        /// Otherwise the base IsValid decides.
        /// </summary>
        public override bool IsValidNode()
        {
            return !((SelectedItem?.Id ?? 0) == ZeroCaseId
                   && SelectedItemId == EmptyCasesId)
                   && IsValid;
        }

        public async Task<FilterableItemSearch> SearchItems(string filter)
        {
            // The disabled placeholder entry always comes first, so the list is never empty, even
            // offline or when the server returns nothing.
            IEnumerable<DynamicFieldItem> items = new List<DynamicFieldItem>
            {
                new DynamicFieldItem { Name = NoSelectedValue, IsDisabled = true }
            };
            DynamicFieldItemSearch searchResults = null;
            if (_connectivityManager.IsNetworkAvailable)
            {
                // A node id of 0 is passed to the manager as null rather than as 0.
                int? dynamicFieldItemNodeId = (NestedFieldNodeId != 0)
                    ? new int?(NestedFieldNodeId)
                    : null;
                searchResults = await _dynamicFieldItemManager.GetFilteredDynamicFieldItems<DynamicFieldItemSearch>(_dynamicFieldId, filter, _userOwnerOfTheExpenseId, dynamicFieldItemNodeId);
                if (searchResults != null)
                {
                    // The manager orders the server items before they are appended after the
                    // placeholder.
                    items = items.Concat(_dynamicFieldItemManager.OrderDynamicFieldsItems(searchResults.Items));
                }
            }
            else
            {
                // An offline search shows a toast and returns only the placeholder, with
                // HasMoreItems false.
                ToastNotification();
            }

            // Every item whose name equals NoSelectedValue is marked disabled, not just the
            // placeholder.
            return new FilterableItemSearch
            {
                HasMoreItems = searchResults != null ? searchResults.HasMoreItems : false,
                Items = items.Select(i => new FilterableItem { Id = i.Id, Name = i.Name, CodeValue = i.CodeValue, IsDisabled = i.Name.Equals(NoSelectedValue) })
            };
        }
        public DynamicFieldItemViewModel SelectedItem

        {
            get => _selectedItem;
            set
            {
                if (Equals(_selectedItem, value)) return;
                _selectedItem = value;
                OnPropertyChanged(nameof(SelectedItem));
            }
        }
        /// <summary>
        /// SelectedItem is replaced in both cases. Choosing the placeholder clears Value and
        /// CodeValue and sets SelectedItemId to -1; any other item copies its id, name and code.
        /// </summary>
        public void SelectItem(FilterableItem item)
        {
            SelectedItem = new DynamicFieldItemViewModel()
            {
                Id = item.Id,
                DynamicFiledId = DynamicFieldId,
                Name = item.Name,
                CodeValue = item.CodeValue
            };
            if (!item.Name.Equals(NoSelectedValue))
            {
                SelectedItemId = item.Id;
                Value = item.Name;
                CodeValue = item.CodeValue;
            }
            else
            {
                SelectedItemId = EmptyCasesId;
                Value = string.Empty;
                CodeValue = string.Empty;
            }
            // The nested service receives the picked item's id, including the placeholder's,
            // together with this field's id.
            _nestedCustomFieldService?.OnNodeItemSelected(item?.Id ?? -1, DynamicFieldId);
        }
       

        /// <summary>
        /// Only the displayed value and the code are cleared. SelectedItemId and SelectedItem keep
        /// their previous values.
        /// </summary>
        public void CleanItem()
        {
            Value = string.Empty;
            CodeValue = string.Empty;
        }

        /// <summary>
        /// Shows a 2.5-second info toast with an empty title and the localized text about needing
        /// an internet connection.
        /// </summary>
        private void ToastNotification()
        {
            var duration = 2.5f;
            var description = LiteralsHelper.GetLiteral("CommonMobileApp_NeedInternetConnection");
            _toastNotifier.Notify(ToastNotificationType.Info, string.Empty, description, TimeSpan.FromSeconds(duration));
        }

        void IContainerHost.SetContainer(IContainer container)
        {
            _toastNotifier = container.Resolve<IToastNotifier>();
        }

        public void SetNestedCustomFieldService(INestedCustomFieldService nesteCustomFieldService)
        {
            _nestedCustomFieldService = nesteCustomFieldService;
        }
    }
}
