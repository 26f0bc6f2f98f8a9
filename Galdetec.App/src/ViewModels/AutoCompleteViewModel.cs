/*
 * Drives a search-as-you-type picker. Once Initialize supplies a filter service and configuration,
 * typing into Text runs Search against the service and replaces Items with the results. Choosing
 * an item, through SelectedItem or AcceptCommand, hands it back to the service and pops the page.
 * Searches are serialized through the _turns list, so overlapping keystrokes wait in order and
 * stale requests are dropped, leaving only the newest pending one to query the service. The value
 * the service already held is kept in InitialValue and used to mark the matching result as
 * selected.
 */
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using Galdetec.App.Components;
using Galdetec.App.Core.ViewModels;
using Galdetec.App.Helpers;
using Galdetec.App.Interfaces;
using Galdetec.App.Managers.Interfaces;
using Galdetec.App.Resources;
using Galdetec.App.ViewModels.NavigationParameters;

namespace Galdetec.App.ViewModels
{
    public class AutoCompleteViewModel : GaldetecBaseViewModel, IParametizableViewModel<AutoCompleteParameters>
    {
        #region --> FIELDS

        private IFilterableItemSearch _filterService;
        private FilterConfiguration _filterConfiguration;
        private FilterableItem _selectedItem;
        private string _noSelectedValue = LiteralsHelper.GetLiteral("Picker_NoSelection");
        private string _text;
        private string _initialValue;
        private string _title;
        /// <summary>
        /// Queue of search turns, guarded by lock. Index 0 holds the 0 sentinel and index 1 is the
        /// turn currently allowed to search, so later numbers wait behind it.
        /// </summary>
        private List<int> _turns = new List<int> { 0 };
        private ObservableCollection<FilterableItem> _items;
        private ICommand _searchCommand;
        private ICommand _acceptCommand;
        private bool _isLoading;

        #endregion

        #region --> PROPERTIES

        /// <summary>
        /// Setting a non-null item after Initialize immediately accepts it, which reports it to the
        /// service and navigates back; no change notification is raised.
        /// </summary>
        public FilterableItem SelectedItem
        {
            get { return _selectedItem; }
            set
            {
                _selectedItem = value;
                if (_filterService != null && _selectedItem != null)
                    AcceptCommand.Execute(SelectedItem);
            }
        }

        /// <summary>
        /// Every effective change updates EraseTextVisibility. Once Initialize has run, text at
        /// least MinCharsBeforeSearching long starts a search and emptied text runs CleanText. With
        /// a minimum of 3, typing "ab" only updates the property and "abc" searches; with a minimum
        /// of 0 the empty string takes the search branch instead.
        /// </summary>
        public string Text
        {
            get { return _text; }
            set
            {
                if (string.Equals(_text, value))
                    return;
                _text = value;

                OnPropertyChanged(nameof(EraseTextVisibility));

                if (_filterService == null || _filterConfiguration == null)
                {
                    OnPropertyChanged(nameof(Text));
                    return;
                }

                if (Text.Length >= _filterConfiguration.MinCharsBeforeSearching)
                    SearchCommand.Execute(Text);
                else if (Text.Length == 0)
                    CleanText();

                OnPropertyChanged(nameof(Text));
            }
        }

        public bool EraseTextVisibility => !string.IsNullOrEmpty(Text);

        public string InitialValue
        {
            get { return _initialValue; }
            set
            {
                if (string.Equals(_initialValue, value))
                    return;
                _initialValue = value;
                OnPropertyChanged(nameof(InitialValue));
            }
        }

        public string Title
        {
            get { return _title; }
            set
            {
                if (string.Equals(_title, value))
                    return;
                _title = value;
                OnPropertyChanged(nameof(Title));
            }
        }

        public ObservableCollection<FilterableItem> Items
        {
            get { return _items; }
            set
            {
                if (Equals(Items, value))
                    return;
                _items = value;
                OnPropertyChanged(nameof(Items));
            }
        }

        public ICommand SearchCommand
        {
            get { return _searchCommand; }
            set
            {
                if (Equals(_searchCommand, value))
                    return;
                _searchCommand = value;
                OnPropertyChanged(nameof(SearchCommand));
            }
        }

        public ICommand AcceptCommand
        {
            get { return _acceptCommand; }
            set
            {
                if (Equals(_acceptCommand, value))
                    return;
                _acceptCommand = value;
                OnPropertyChanged(nameof(AcceptCommand));
            }
        }

        public string NoSelectedValue
        {
            get { return _noSelectedValue; }
            set
            {
                if (string.Equals(_noSelectedValue, value))
                    return;
                _noSelectedValue = value;
                OnPropertyChanged(nameof(NoSelectedValue));
            }
        }

        public bool IsLoading
        {
            get => _isLoading;
            set
            {
                if (_isLoading == value)
                    return;
                _isLoading = value;
                OnPropertyChanged(nameof(IsLoading));
            }
        }

        #endregion

        #region CONSTRUCTOR

        public AutoCompleteViewModel(IProfileManager profileManager) : base(profileManager)
        {
            //Initialize search command
            SearchCommand = new Command<string>(async text =>
            {
                await Search(text);
            });

            // Ignores the informational row added by Search. Otherwise it falls back from the
            // passed item to an entry of Items whose Name equals Text ignoring case, then to a new
            // item named after the raw Text, so free text can be accepted. Relies on
            // _filterService having been set by Initialize.
            AcceptCommand = new Command<FilterableItem>(item =>
            {

                if (item is InfoFilterableItem)
                    return;

                var itemSelected = item ?? Items?.FirstOrDefault(i => string.Compare(i.Name, Text, System.StringComparison.OrdinalIgnoreCase) == 0) ?? new FilterableItem() { Name = Text };
                _filterService.SelectItem(itemSelected);
                Device.BeginInvokeOnMainThread(async () =>
                 {
                     await Navigation.PopAsync();
                 });
            });
        }

        /// <summary>
        /// Does nothing for null parameters. Assigning Text here goes through its setter, so a
        /// stored value of at least the minimum length starts a first search at once.
        /// </summary>
        public void Initialize(AutoCompleteParameters parameters)
        {
            if (parameters == null)
                return;

            _filterService = parameters.Service;
            _filterConfiguration = parameters.Configuration;

            Title = _filterConfiguration.Title;

            Text = _filterService.SelectedValue ?? string.Empty;

            InitialValue = _filterService.SelectedValue ?? string.Empty;

            // When Items already holds entries, the one matching InitialValue ignoring case is
            // flagged selected. The collection is then rewrapped in a new instance so the Items
            // setter, which skips equal references, raises a change.
            if (Items != null && Items.Any())
            {
                if (!string.IsNullOrEmpty(InitialValue) && Items.Any(x => x.Name.ToLower().Equals(InitialValue.ToLower())))
                {
                    Items.FirstOrDefault(x => x.Name.ToLower().Equals(InitialValue.ToLower())).IsSelected = true;
                }
                Items = new ObservableCollection<FilterableItem>(Items);
            }
        }

        #endregion

        #region -->METHODS

        /// <summary>
        /// Each call takes a numbered turn and polls every 350 ms until its number sits at index 1.
        /// If more turns are still queued behind it at that point, it gives up without searching,
        /// so a burst of calls ends with only the newest querying the service. Example: with turns
        /// {0,1,2,3} and 1 searching, turn 2 wakes to {0,2,3}, sees two queued, releases and
        /// returns; turn 3 then sees {0,3} and searches.
        /// </summary>
        private async Task Search(string filter = null)
        {
            var myTurn = TakeTurn();
            if (1 < _turns.Count)
            {
                while (!IsMyTurn(myTurn))
                {
                    await Task.Delay(350);
                }

                if (_turns.Count - 1 > 1)
                {
                    ReleaseTurn();
                    return;
                }
            }

            IsLoading = true;
            try
            {
                IList<FilterableItem> resultItemsToFilter;
                var searchResult = await _filterService.SearchItems(filter);


                // A result matching InitialValue ignoring case overrides the service's selection
                // flags, so only that entry is marked selected; otherwise the service's flags are
                // kept. In both branches an entry named exactly like NoSelectedValue is disabled.
                if (!string.IsNullOrEmpty(InitialValue) && searchResult.Items.Any(x => x.Name.ToLower().Equals(InitialValue.ToLower())))
                {
                    resultItemsToFilter = searchResult.Items.Select(x => new FilterableItem() { Id = x.Id, Name = x.Name, CodeValue = x.CodeValue, IsSelected = x.Name.ToLower().Equals(InitialValue.ToLower()), IsDisabled = x.Name.Equals(NoSelectedValue) }).ToList();
                }
                else
                {
                    resultItemsToFilter = searchResult.Items.Select(x => new FilterableItem() { Id = x.Id, Name = x.Name, CodeValue = x.CodeValue, IsSelected = x.IsSelected, IsDisabled = x.Name.Equals(NoSelectedValue) }).ToList();
                }


                // A disabled trailing row tells the user the results were truncated; AcceptCommand
                // ignores it because it is an InfoFilterableItem.
                if (searchResult.HasMoreItems)
                {
                    resultItemsToFilter.Add(new InfoFilterableItem
                    {
                        Name = Resources.Resources.Dictionary["AutoCompletePage_HasMoreItems"],
                        IsDisabled = true
                    });
                }
                Items = new ObservableCollection<FilterableItem>(resultItemsToFilter);
            }
            finally
            {
                // Runs even if the service call throws, so the loading flag is cleared and the
                // turn is released; otherwise every later search would wait on index 1 forever.
                IsLoading = false;
                ReleaseTurn();
            }
        }

        /// <summary>
        /// Appends one more than the highest held turn, so numbers grow by one per call and the
        /// list stays ascending.
        /// </summary>
        private int TakeTurn()
        {
            lock (_turns)
            {
                var newTurn = _turns.Last() + 1;
                _turns.Add(newTurn);
                _turns.Sort();
                return newTurn;
            }
        }

        /// <summary>
        /// Removes the entry at index 1, the turn that was running or has just given up, so only
        /// the holder of that turn may call this.
        /// </summary>
        private void ReleaseTurn()
        {
            lock (_turns)
            {
                _turns.RemoveAt(1);
            }
        }

        private bool IsMyTurn(int turn)
        {
            lock (_turns)
            {
                return _turns.ElementAt(1) == turn;
            }
        }

        /// <summary>
        /// A new Command is built on each read of the property.
        /// </summary>
        public ICommand CleanTextCommand => new Command(CleanText);

        #endregion

        #region -->HANDLERS

        /// <summary>
        /// The assignment is skipped by the Text setter when Text is already empty; the following
        /// search with a null filter then refills Items.
        /// </summary>
        private async void CleanText()
        {
            Text = string.Empty;
            await Search();
        }

        #endregion
    }
}
