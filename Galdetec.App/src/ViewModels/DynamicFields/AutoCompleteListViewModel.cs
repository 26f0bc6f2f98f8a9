/*
 * Keeps an editable list of picked values for a web-service list dynamic field and writes that
 * list back to the field's model on save. Initialize must run first, because it supplies the
 * model, the search service and the field id, and it fills Values from the model's Values and
 * Codes. InsertCommand opens the autocomplete page and passes this instance as that page's search
 * service, so the page calls SearchItems to query the field's items online and SelectItem to
 * append a pick. SaveCommand copies Values back into the model and pops the page, and each entry
 * leaves the list through its own RemoveCommand.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Galdetec.App.Components;
using Galdetec.App.Core.Connectivity;
using Galdetec.App.Helpers;
using Galdetec.App.Interfaces;
using Galdetec.App.Managers.Interfaces;
using Galdetec.App.ViewModels;
using Galdetec.App.ViewModels.NavigationParameters;
using Galdetec.App.DTO;
using Xamarin.Forms;
using ValueViewModel = Galdetec.App.ViewModels.NavigationParameters.ValueViewModel;

namespace Galdetec.App.ViewModels.DynamicFields
{
	public class AutoCompleteListViewModel : GaldetecBaseViewModel, IFilterableItemSearch, Galdetec.App.Core.ViewModels.IParametizableViewModel<AutoCompleteListParameters>
	{
		/// <summary>
		/// Set by Initialize and used only by Search, so Search depends on Initialize having run.
		/// </summary>
		private IFilterableItemSearch _filterService;
		/// <summary>
		/// Id of the field whose items SearchItems queries; set by Initialize.
		/// </summary>
		private int _dynamicFieldId;
		private readonly IConnectivityManager _connectivityManager;
		private readonly IDynamicFieldItemManager _dynamicFieldItemManager;

		private string _title;
		private ObservableCollection<FilterableItem> _items;
		private ICommand _searchCommand;
		private WebServiceListDynamicFieldViewModel _model;

		private string _value;
		private ObservableCollection<ValueViewModel> _values;

		public ICommand InsertCommand { get; set; }
		public ICommand SaveCommand { get; set; }

		

		/// <summary>
		/// Mirrors Value, so the Value setter raises change notices under both names.
		/// </summary>
		public string SelectedValue { get { return Value; } }


		public string Title
		{
			get => this._title;

			set
			{
				if (string.Equals(_title, value, StringComparison.Ordinal)) return;

				this._title = value;

				OnPropertyChanged(nameof(Title));
			}
		}

		public ObservableCollection<FilterableItem> Items
		{
			get => this._items;

			set
			{
				if (Equals(Items, value)) return;

				this._items = value;

				OnPropertyChanged(nameof(Items));
			}
		}

		public ICommand SearchCommand
		{
			get => this._searchCommand;

			set
			{
				if (Equals(_searchCommand, value)) return;

				this._searchCommand = value;

				OnPropertyChanged(nameof(SearchCommand));
			}
		}

		public WebServiceListDynamicFieldViewModel Model
		{
			get => this._model;

			private set
			{
				if (Equals(_model, value)) return;

				this._model = value;

				OnPropertyChanged(nameof(Model));
			}
		}


		public string Value
		{
			get => this._value;

			set
			{
				if (string.Equals(_value, value, StringComparison.Ordinal)) return;

				this._value = value;

				OnPropertyChanged(nameof(SelectedValue));
				OnPropertyChanged(nameof(Value));
			}
		}

		public ObservableCollection<ValueViewModel> Values
		{
			get => this._values;

			set
			{
				if (Equals(Values, value)) return;

				this._values = value;

				OnPropertyChanged(nameof(Values));
			}
		}

		
		public AutoCompleteListViewModel
		(
			IConnectivityManager connectivityManager,
			IProfileManager profileManager,
			IDynamicFieldItemManager dynamicFieldItemManager
		) : base(profileManager)
		{
			this._connectivityManager = connectivityManager;
			this._dynamicFieldItemManager = dynamicFieldItemManager;

			SearchCommand = new Command<string>(async text => await Search(text));

			Values = new ObservableCollection<ValueViewModel>();

			// The autocomplete page gets this instance as its search service and waits for three
			// typed characters before it searches.
			InsertCommand = new Command(async () =>
			{
				var parameter = new AutoCompleteParameters() { Service = this, Configuration = new FilterConfiguration { Title = Title, MinCharsBeforeSearching = 3 } };
				await Navigation.PushAsync<AutoCompleteViewModel, AutoCompleteParameters>(parameter);
			});

			SaveCommand = new Command(async () =>
			{
				// Both lists are cleared before they are refilled, so the model holds exactly the
				// current entries, with each code at the same index as its value.
				Model.Values.Clear();
				Model.Codes.Clear();

				foreach(var val in this.Values)
				{
					Model.Values.Add(val.Value);
					Model.Codes.Add(val.CodeValue);
				}

				// RecordsCount follows the number of saved entries; for example, 3 entries give 3.
				Model.RecordsCount = Values.Count;

				await Navigation.PopAsync();
			});
		}
		public void Initialize(AutoCompleteListParameters parameters)
		{
			// A null parameter object leaves every field unset.
			if (parameters != null)
			{
				this.Model = parameters.Model;
				this._filterService = parameters.Service;
				this._dynamicFieldId = parameters.DynamicFieldId;
				this.Title = parameters.Title;
				// Must come after Model is assigned, because the starting entries are read from
				// it.
				InsertInitialValues();
			}
		}

		private async Task Search(string filter = null)
		{
			IsBusy = true;

			// IsBusy is reset in the finally block, so a search that throws still clears the busy
			// state.
			try
			{
				var items = await _filterService.SearchItems(filter);

				// Items is replaced with a new collection rather than updated in place.
				Items = new ObservableCollection<FilterableItem>(items.Items);
			}
			finally
			{
				IsBusy = false;
			}
		}

		private void InsertInitialValues()
		{
			int index = 0;
			// Codes are paired with values by position only when both lists are the same length.
			// For example, 2 values with 2 codes give each entry its code, while 2 values with 1
			// code leave every CodeValue unset.
			bool addCodeValue = Model.Codes.Count() == Model.Values.Count();
			foreach (var val in Model.Values)
			{
				// The RemoveCommand removes whatever is passed as its parameter, so the view must
				// bind the entry itself as the command parameter.
				var initialVal = new ValueViewModel()
				{
					RemoveCommand = new Command(obj =>
					{
						Values.Remove(obj as ValueViewModel);
					}),
					Value = val
				};

				if (addCodeValue) 
				{
					initialVal.CodeValue = Model.Codes[index];
					index++;
				}

				Values.Add(initialVal);
			}
		}

		public async Task<FilterableItemSearch> SearchItems(string filter)
		{
			// An empty or whitespace filter skips the query and returns an empty result.
			if (!string.IsNullOrWhiteSpace(filter))
			{
				if (_connectivityManager.IsNetworkAvailable)
				{
					var dynamicFieldItemSearch = await _dynamicFieldItemManager.GetFilteredDynamicFieldItems<DynamicFieldItemSearch>(_dynamicFieldId, filter);

					// Items keep the manager's order and carry Id, Name and CodeValue through to
					// SelectItem.
					return new FilterableItemSearch()
					{
						Items = _dynamicFieldItemManager.OrderDynamicFieldsItems(dynamicFieldItemSearch.Items)
							.Select(i => new FilterableItem()
							{
								Id = i.Id,
								Name = i.Name,
								CodeValue = i.CodeValue
							}),
						HasMoreItems = dynamicFieldItemSearch.HasMoreItems
					};
				}
				else
				{
					// An offline search shows a toast and then falls through to the empty result.
					var text = LiteralsHelper.GetLiteral("CommonMobileApp_NeedInternetConnection");
					Toast(text, Core.Helpers.ToastNotificationType.Info);
				}
			}

			return await Task.FromResult(new FilterableItemSearch());
		}

		/// <summary>
		/// Called back by the autocomplete page; every pick is appended, so picking the same item
		/// twice adds it twice.
		/// </summary>
		public void SelectItem(FilterableItem item)
		{
			var toAdd = new ValueViewModel()
			{
				RemoveCommand = new Command(obj =>
				{
					Values.Remove(obj as ValueViewModel);
				}),
				Value = item.Name,
				CodeValue = item.CodeValue
			};
			Values.Add(toAdd);
		}

		public void CleanItem()
		{
			// Clears only Value, which SelectedValue mirrors; Values is left as it is.
			Value = String.Empty;
		}
	}
}
