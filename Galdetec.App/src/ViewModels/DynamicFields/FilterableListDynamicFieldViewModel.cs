/*
 * Holds a dynamic field whose value is one item picked from the active user's item list for this
 * field, saved as the item's integer id. The constructor builds Items from a disabled placeholder
 * followed by at most 20 ordered repository items, then restores any saved id as SelectedItem. The
 * selection command opens an autocomplete page with this instance as its search service, and that
 * page calls SearchItems, SelectItem and CleanItem back to change SelectedItem and Value.
 * GetDynamicFieldValue turns SelectedItem into the id string and detail written to the shared
 * DynamicFieldValue.
 */
using Galdetec.App.Components;
using Galdetec.App.Core.Views;
using Galdetec.App.Data.Repositories.Interfaces;
using Galdetec.App.DTO;
using Galdetec.App.Helpers;
using Galdetec.App.Interfaces;
using Galdetec.App.Managers;
using Galdetec.App.Managers.Interfaces;
using Galdetec.App.ViewModels.NavigationParameters;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace Galdetec.App.ViewModels.DynamicFields
{
    public class FilterableListDynamicFieldViewModel : DynamicFieldViewModel, IFilterableItemSearch
    {
        private readonly IViewNavigation _navigation;
        private readonly IDynamicFieldItemRepository _dynamicFieldItemRepository;
        private readonly DynamicField _dynamicField;

        protected Profile UserProfile { get; set; }

        protected int? CurrentUserId { get; set; }

        public IEnumerable<DynamicFieldItem> Items { get; set; }
        /// <summary>
        /// Built again from Items on each read, so the placeholder name always comes first.
        /// </summary>
        public IList<string> ItemsStr => Items.Select(x => x.Name).ToList();

        private string _selectedItemStr { get; set; }
        public string SelectedItemStr
        {
            get { return _selectedItemStr; }
            set
            {
                if (_selectedItemStr == value) return;

                _selectedItemStr = value;
                // Duplicate names resolve to the first match, and a name not in Items sets
                // SelectedItem to null.
                SelectedItem = Items.FirstOrDefault(x => x.Name == _selectedItemStr);
            }
        }

        public DynamicFieldItem SelectedItem { get; set; }

        public bool IsItemDetailRequested => SelectedItem != null && SelectedItem.IsDetailRequired;
        /// <summary>
        /// With a selected item that requires detail, the localized label gets " *" appended;
        /// otherwise it is left as is.
        /// </summary>
        public string PlaceHolderDetail => $"{LiteralsHelper.GetLiteral("ManualExpensePage_Detail")}{(IsItemDetailRequested ? " *" : string.Empty)}";

        public string Detail { get; set; }

        public int Value { get; set; }

        public ICommand SelectedCommand { get; set; }
        public bool IsItemSelected { get; set; }

        public string SelectedValue => SelectedItem?.Name;

        public bool IsEmptyAndRequiredDetail { get; set; }

        private async Task Selected()
        {
            // Does nothing without a navigation service or when the field is read-only; otherwise
            // the pushed page receives this instance as Service and drives the callbacks below.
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

        public FilterableListDynamicFieldViewModel(
            DynamicField dynamicField,
            DynamicFieldValue dynamicFieldValue,
            IViewNavigation navigation,
            IDynamicFieldItemRepository dynamicFieldItemRepository,
            IDynamicFieldItemManager dynamicFieldItemManager,
            IProfileManager profileManager,
            bool isEditable) : base(dynamicField, dynamicFieldValue, isEditable, true)
        {
            _navigation = navigation;
            _dynamicFieldItemRepository = dynamicFieldItemRepository;
            _dynamicField = dynamicField;

            // Set again here after the base constructor has run.
            IsEditable = isEditable;
            SelectedCommand = new Command(async () => await Selected());

            UserProfile = profileManager.GetActiveProfile();
            CurrentUserId = profileManager.GetActiveUserId();

            var currentItem = new List<DynamicFieldItem>
            {
                new DynamicFieldItem
                {
                    Name = NoSelectedValue,
                    IsDisabled = true
                }
            };

            // The placeholder is never counted in the 20: ordering happens first, then Take keeps
            // the first 20 of the user's non-removed items for this field.
            Items = currentItem.Concat(dynamicFieldItemManager.OrderDynamicFieldsItems(_dynamicFieldItemRepository.Select(dfi => dfi.IdProfile == CurrentUserId && !dfi.IsRemoved && dfi.DynamicFieldId == _dynamicField.Id)).Take(20));

            var initialValue = GetInitialValue(dynamicField.DefaultValue);
            // An empty or whitespace default gives 0, "42" gives 42, and non-numeric text makes
            // Convert.ToInt32 throw.
            Value = !string.IsNullOrWhiteSpace(initialValue) ? Convert.ToInt32(initialValue) : 0;

            // 0 means nothing was saved, so SelectedItem stays null and IsItemSelected stays
            // false.
            if (Value != 0)
            {
                // Detail is restored whether the item is among the first 20 or found only in the
                // repository.
                if (Items != null && Items.Any(i => i.Id == Value))
                {
                    SelectedItem = Items.FirstOrDefault(i => i.Id == Value);
                    Detail = dynamicFieldValue.Detail;
                }
                else
                {
                    // This fallback filters only by id and profile, and if it finds nothing,
                    // SelectedItem stays null while IsItemSelected is still set.
                    SelectedItem = _dynamicFieldItemRepository.FirstOrDefault(dfi => dfi.Id == Value && dfi.IdProfile == CurrentUserId);
                    Detail = dynamicFieldValue.Detail;
                }

                IsItemSelected = true;
            }
        }

        public override DynamicFieldValue GetDynamicFieldValue(string externalId)
        {
            // Value is rebuilt from SelectedItem, so an id of 15 is saved as "15", while no
            // selection or an id of 0 or less saves null.
            Value = SelectedItem != null ? SelectedItem.Id : 0;
            // Only this overload stamps the external id; the other leaves whatever ExternalId
            // already holds.
            DynamicFieldValue.ExternalId = externalId;
            DynamicFieldValue.Value = Value > 0 ? Convert.ToString(Value) : null;
            DynamicFieldValue.Detail = Detail;
            return DynamicFieldValue;
        }

        public override DynamicFieldValue GetDynamicFieldValue()
        {
            Value = SelectedItem != null ? SelectedItem.Id : 0;

            DynamicFieldValue.Value = Value > 0 ? Convert.ToString(Value) : null;
            DynamicFieldValue.Detail = Detail;

            return DynamicFieldValue;
        }

        public bool HasEmptyRequiredDetail()
        {
            // The flag is cleared on every call, so it always mirrors the latest result: true only
            // when the selected item requires detail and Detail is null, empty or whitespace.
            IsEmptyAndRequiredDetail = false;

            if (SelectedItem != null && (SelectedItem.IsDetailRequired && string.IsNullOrWhiteSpace(Detail)))
            {
                IsEmptyAndRequiredDetail = true;
                return true;
            }

            return false;
        }

        public async Task<FilterableItemSearch> SearchItems(string filter)
        {
            IEnumerable<DynamicFieldItem> items = new List<DynamicFieldItem>
            {
                new DynamicFieldItem
                {
                    Name = NoSelectedValue,
                    IsDisabled = true
                }
            };

            // Null, empty, and one- or two-character filters all return the initial Items
            // unchanged, for example "ab"; from three characters, for example "abc", the
            // repository is queried instead.
            if (string.IsNullOrEmpty(filter))
            {
                items = Items;
            }
            else if (filter.Length >= 3)
            {
                // Case-insensitive substring match over all of the user's non-removed items for
                // this field, with no 20-item limit, placed after a fresh placeholder.
                items = items.Concat(_dynamicFieldItemRepository.Select(dfi => !dfi.IsRemoved && dfi.DynamicFieldId == _dynamicField.Id && dfi.IdProfile == CurrentUserId && dfi.Name.ToLower().Contains(filter.ToLower())));
            }
            else
            {
                items = Items;
            }

            // The result is already computed, so the returned task is complete at once; a null
            // list gives an empty search result.
            return await Task.FromResult(items == null ? new FilterableItemSearch() : new FilterableItemSearch
            {
                Items = items.Select(i => new FilterableItem { Id = i.Id, Name = i.Name, CodeValue = i.CodeValue })
            });
        }

        public void SelectItem(FilterableItem item)
        {
            DynamicFieldItem dynamicFieldItem = null;

            // Items is checked first so the placeholder and the preloaded entries resolve without
            // a repository lookup.
            if (Items != null && Items.Any(i => i.Id == item.Id))
            {
                dynamicFieldItem = Items.FirstOrDefault(i => i.Id == item.Id);
            }
            else
            {
                dynamicFieldItem = _dynamicFieldItemRepository.FirstOrDefault(dfi => dfi.Id == item.Id && dfi.IdProfile == CurrentUserId);
            }

            // Picking the placeholder sets Value to 0 and clears the previous SelectedItem.
            if (dynamicFieldItem != null && !dynamicFieldItem.Name.Equals(NoSelectedValue))
            {
                SelectedItem = dynamicFieldItem;
                Value = dynamicFieldItem.Id;
            }
            else
            {
                SelectedItem = null;
                Value = 0;
            }

            // Set even when the placeholder or an unknown id cleared the selection.
            IsItemSelected = true;
        }

        public async void CleanItem()
        {
            // Value and SelectedItem are reset, so GetDynamicFieldValue saves no value.
            SelectedItem = null;
            Value = 0;
        }
    }
}
