/*
 * Shows a searchable list of options on a Xamarin.Forms page and writes the picked item's text and
 * id into the caller's parameters object before popping the page. The constructor builds the full
 * list and wires the handlers. Each change to the search text calls LoadItems, which matches items
 * by substring, ignoring case and accents. When a repository is given and favourites exist, the
 * unfiltered list is grouped by item type, and a pick also increments that item's hit count.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Galdetec.App.Data.Repositories.Interfaces;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Galdetec.App.Components
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ExtendedPickerPage : ContentPage
    {
        /// <summary>
        /// Kept unchanged so every search filters the full original list, not the previous result.
        /// </summary>
        readonly IEnumerable<ExtendedPickerListModel> initialItems;
        readonly IIncreaseHits _repository;
        readonly int? _extraId;
        /// <summary>
        /// Set on the first pick so later selection events before the pop cannot overwrite the
        /// parameters or count a hit twice.
        /// </summary>
        bool _itemPicked;
        ExtendedPickerParameters _parameters;

        public ExtendedPickerPage(List<ExtendedPickerListModel> items, ExtendedPickerParameters parameter, IIncreaseHits repository, int? extraId, string EmptyListMessage, bool multipleSelection = false)
        {
            InitializeComponent();
            initialItems = items;
            _repository = repository;
            _extraId = extraId;
            _itemPicked = false;
            LoadItems();

            listOfOptions.ItemSelected += async (sender, e) => await OnListOfOptionsItemSelectedAsync(sender, e);
            search.TextChanged += OnSearchBarTextChanged;
            var searchTapRecognizer = new TapGestureRecognizer();
            searchTapRecognizer.Tapped += OnEraseSearchbarTapped;
            eraseSearch.GestureRecognizers.Add(searchTapRecognizer);
            eraseSearch.IsVisible = false;

            var selectedItem = items.FirstOrDefault(x => x.IsSelected);
            // Scrolls to the first item flagged as selected, without animation.
            listOfOptions.ScrollTo(selectedItem, ScrollToPosition.Center, false);
            // Only the selection handler reads this, so assigning it after LoadItems is harmless.
            _parameters = parameter;
            // An empty list with a message replaces the list with the label; the early return
            // keeps itemsStack hidden.
            if (items.Any() == false && !string.IsNullOrWhiteSpace(EmptyListMessage))
            {
                emptyMessageLabel.Text = EmptyListMessage;
                emptyMessageStack.IsVisible = true;
                itemsStack.IsVisible = false;
                return;
            }
            itemsStack.IsVisible = true;
            emptyMessageStack.IsVisible = false;
        }

        void OnSearchBarTextChanged(object sender, TextChangedEventArgs e)
        {
            // The erase icon is visible only while there is search text.
            eraseSearch.IsVisible = string.IsNullOrEmpty(e.NewTextValue) ? false : true;
            LoadItems(e.NewTextValue);
        }

        void LoadItems(string newText = "")
        {
            // For example, "Café" becomes "cafe", so typing "cafe" matches "Café au lait". An
            // empty text matches every item, because Contains("") is true.
            var parsedText = RemoveAccents(newText).ToLower();
            var filteredInitialItems = initialItems.Where(x => RemoveAccents(x.Text).ToLower().Contains(parsedText));
            // While searching, only Normal items are shown, in a flat list, copied with their type
            // set to Filtered.
            if (!string.IsNullOrEmpty(newText))
            {
                var groupedInitialItems = filteredInitialItems.Where(x => x.Type == ExtendedPickerValueType.Normal)
                    .Select(x => new ExtendedPickerListModel { Id = x.Id, Text = x.Text, Type = ExtendedPickerValueType.Filtered, IsDisabled = x.IsDisabled, IsSelected = x.IsSelected });
                listOfOptions.IsGroupingEnabled = false;
                listOfOptions.ItemsSource = new ObservableCollection<ExtendedPickerListModel>(groupedInitialItems);
                return;
            }

            // With no search text, all items are grouped by type, and the groups are ordered by
            // the enum value of their key.
            if (_repository != null && initialItems.Any(x => x.Type == ExtendedPickerValueType.Favourite))
            {
                var groupedInitialItems = new ObservableCollection<IGrouping<ExtendedPickerValueType, ExtendedPickerListModel>>(
                    filteredInitialItems
                        .GroupBy(x => x.Type)
                        .OrderBy(y => y.Key));
                listOfOptions.IsGroupingEnabled = true;
                listOfOptions.ItemsSource = groupedInitialItems;
                return;
            }

            // Without a repository or favourites, only Normal items are listed, ungrouped.
            var normalInitialItems = filteredInitialItems.Where(x => x.Type == ExtendedPickerValueType.Normal);
            listOfOptions.IsGroupingEnabled = false;
            listOfOptions.ItemsSource = new ObservableCollection<ExtendedPickerListModel>(normalInitialItems);
        }

        void OnEraseSearchbarTapped(object sender, EventArgs e)
        {
            // Setting Text fires TextChanged, which hides the icon and reloads the full list.
            search.Text = "";
        }

        async System.Threading.Tasks.Task OnListOfOptionsItemSelectedAsync(object sender, SelectedItemChangedEventArgs e)
        {
            if(e != null && e.SelectedItem != null && _itemPicked == false)
            {
                var text = ((ExtendedPickerListModel)e.SelectedItem).Text;
                var id = ((ExtendedPickerListModel)e.SelectedItem).Id;
                if (_repository != null && !string.IsNullOrEmpty(text))
                {
                    // Only non-empty texts are counted, together with the optional extra id.
                    _repository.IncreaseHit(text, _extraId);
                }
                _itemPicked = true;
                _parameters.Text = text;
                _parameters.Id = id;
                
                // After the pop, the caller reads the result from the shared parameters object.
                await Navigation.PopAsync();
            }
            
            ((ListView)sender).SelectedItem = null;
        }

        /// <summary>
        /// Removes the accents from each letter inside the text.
        /// </summary>
        /// <param name="text">The text with accents.</param>
        /// <returns>The text as it would be written without accents.</returns>
        string RemoveAccents(string text)
        {
            var normalizedString = text.Normalize(System.Text.NormalizationForm.FormD);
            var stringBuilder = new System.Text.StringBuilder();

            foreach (var c in normalizedString)
            {
                // Decomposing to FormD splits "é" into "e" plus a combining mark; the mark is
                // dropped here, and the rest is recomposed below.
                if (System.Globalization.CharUnicodeInfo.GetUnicodeCategory(c) != System.Globalization.UnicodeCategory.NonSpacingMark)
                    stringBuilder.Append(c);
            }

            return stringBuilder.ToString().Normalize(System.Text.NormalizationForm.FormC);
        }
    }
}
