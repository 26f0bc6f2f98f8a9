/*
 * Holds a dynamic field whose value is free text, with the user's field items offered as
 * suggestions. The constructor gets the active user's items from the item manager, orders them,
 * stores them back on the DynamicField and projects them into Items, then takes the initial Value
 * from the field default. The selection command opens the autocomplete page with this instance as
 * the service, and that page calls SearchItems, then SelectItem or CleanItem, to set Value.
 */
using Galdetec.App.Components;
using Galdetec.App.Core.Views;
using Galdetec.App.DTO;
using Galdetec.App.Interfaces;
using Galdetec.App.Managers;
using Galdetec.App.Managers.Interfaces;
using Galdetec.App.ViewModels.NavigationParameters;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace Galdetec.App.ViewModels.DynamicFields
{
    public class FilterableTextDynamicFieldViewModel : DynamicFieldViewModel, IFilterableItemSearch
    {
        private readonly IViewNavigation _navigation;

        public string Value { get; set; }

        public IEnumerable<FilterableItem> Items { get; set; }

        public ICommand SelectedCommand { get; set; }

        /// <summary>
        /// Always null here; the chosen text is read from Value instead.
        /// </summary>
        public string SelectedValue => null;

        private async Task Selected()
        {
            // Skipped when there is no navigation service or the field is read-only.
            if (_navigation != null && IsEditable)
            {
                var navigationParameters = new AutoCompleteParameters
                {
                    Service = this,
                    Configuration = new FilterConfiguration
                    {
                        Title = Name
                    }
                };

                await _navigation.PushAsync<AutoCompleteViewModel, AutoCompleteParameters>(navigationParameters);
            }
        }

        public FilterableTextDynamicFieldViewModel(DynamicField dynamicField, DynamicFieldValue dynamicFieldValue, IViewNavigation navigation, IDynamicFieldItemManager dynamicFieldItemManager, IProfileManager profileManager, bool isEditable) : base(dynamicField, dynamicFieldValue, true, isEditable)
        {
            _navigation = navigation;

            var userId = profileManager.GetActiveUserId();
            var avaliableItems = dynamicFieldItemManager.GetFieldItems(userId, dynamicField.Id, dynamicField.UserId);
            // This replaces the Items list on the DynamicField passed in, so the caller's field
            // object now holds the ordered list.
            dynamicField.Items = dynamicFieldItemManager.OrderDynamicFieldsItems(avaliableItems);

            SelectedCommand = new Command(async () => await Selected());

            // A deferred projection over dynamicField.Items, run again each time Items is
            // enumerated.
            Items = dynamicField.Items.Select(i => new FilterableItem { Id = i.Id, Name = i.Name, CodeValue = i.CodeValue });

            Value = GetInitialValue(dynamicField.DefaultValue);
            IsEditable = isEditable;
        }

        public override DynamicFieldValue GetDynamicFieldValue(string externalId)
        {
            DynamicFieldValue.ExternalId = externalId;
            // Empty or whitespace text is saved as null, never as an empty string.
            DynamicFieldValue.Value = string.IsNullOrWhiteSpace(Value) ? null : Value;
            return DynamicFieldValue;
        }

        public override DynamicFieldValue GetDynamicFieldValue()
        {
            DynamicFieldValue.Value = string.IsNullOrWhiteSpace(Value) ? null : Value;
            return DynamicFieldValue;
        }

        public async Task<FilterableItemSearch> SearchItems(string filter)
        {
            // A null or empty filter returns every suggestion; any other length filters at once.
            if (string.IsNullOrEmpty(filter))
            {
                return await Task.FromResult(new FilterableItemSearch
                {
                    Items = Items
                });
            }

            return new FilterableItemSearch
            {
                Items = Items.Where(i => i.Name.ToLower().Contains(filter.ToLower()))
            };
        }

        public void SelectItem(FilterableItem item)
        {
            // Only the item's name is kept; its Id and CodeValue are not saved.
            Value = item.Name;
        }

        public async void CleanItem()
        {
            // Empty text, which GetDynamicFieldValue then saves as null.
            Value = string.Empty;
        }
    }
}
