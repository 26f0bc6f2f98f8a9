/*
 * Backs a single-choice list field: the constructor loads the field's items through the item
 * manager, wraps each in a DynamicFieldItemViewModel, puts a "no selection" entry first for
 * optional fields, and preselects the item whose Id or Name matches the initial value. The picker
 * binds to ItemsStr and SelectedItemStr. Setting the text finds the matching item and updates
 * SelectedItem, whose change refreshes the selection, detail-requirement and placeholder
 * properties. The selection and Detail are written back into DynamicFieldValue as the item Id, or
 * into a NestedFieldValue when the field is one level of a nested field.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Galdetec.App.Components;
using Galdetec.App.Data.Repositories.Interfaces;
using Galdetec.App.DTO;
using Galdetec.App.Helpers;
using Galdetec.App.Interfaces;
using Galdetec.App.Managers.Interfaces;
using Xamarin.Forms;

namespace Galdetec.App.ViewModels.DynamicFields
{
	public class ListDynamicFieldViewModel : DynamicFieldViewModel
	{
		private readonly IDynamicFieldItemRepository _dynamicFieldItemRepository;

		public IDynamicFieldItemRepository DynamicFieldItemRepository => _dynamicFieldItemRepository;

		/// <summary>
		/// Id of the "no selection" sentinel entry, used to tell a real choice from an empty one.
		/// </summary>
		private readonly int EmptyCasesId = -1;

		private IList<DynamicFieldItemViewModel> _items;
		public IList<DynamicFieldItemViewModel> Items
		{
			get => _items;
			set
			{
				if (Equals(Items, value))
					return;
				_items = value;
				// ItemsStr is derived from Items, so both are announced when the list is replaced.
				OnPropertyChanged(nameof(ItemsStr));
				OnPropertyChanged(nameof(Items));
			}
		}

		/// <summary>
		/// Projects Items into picker models carrying Id, Name and Hits, building a new list on
		/// every read.
		/// </summary>
		public IList<ExtendedPickerModel> ItemsStr => GetItemsString();

		private string _selectedItemText;

		private string _selectedItemStr
		{
			get => _selectedItemText;
			set
			{
				if (string.Equals(_selectedItemText, value))
					return;

				_selectedItemText = value;
				OnPropertyChanged(nameof(SelectedItemStr));
				OnPropertyChanged(nameof(_selectedItemStr));
			}
		}

		public string SelectedItemStr
		{
			get => _selectedItemStr;
			set
			{
				if (string.Equals(SelectedItemStr, value))
					return;

				_selectedItemStr = value;

				// Picks the first item whose Name equals the text, or null when none matches. With
				// duplicate names, only the first of them can be selected this way.
				SelectedItem = Items.FirstOrDefault(x => x.Name == _selectedItemStr);

				OnPropertyChanged(nameof(SelectedItemStr));
			}
		}

		private DynamicFieldItemViewModel _selectedItem;
		public DynamicFieldItemViewModel SelectedItem
		{
			get => _selectedItem;
			set
			{
				if (Equals(_selectedItem, value))
					return;
				_selectedItem = value;
				OnPropertyChanged(nameof(IsItemSelected));
				OnPropertyChanged(nameof(IsItemDetailRequested));
				OnPropertyChanged(nameof(PlaceHolderDetail));
                OnPropertyChanged(nameof(SelectedItem));
            }
		}

		public bool IsItemSelected
		{
			get
			{
				// The sentinel entry reports no selection, just as a null SelectedItem does.
				if (SelectedItem != null && SelectedItem.Id == EmptyCasesId)
				{
					SelectedItem.Name = string.Empty;
					return false;
				}

				return SelectedItem != null;
			}
		}

		public bool IsItemDetailRequested => SelectedItem != null && SelectedItem.IsDetailRequired;

		/// <summary>
		/// Appends " *" to the localized label when the selected item requires a detail.
		/// </summary>
		public string PlaceHolderDetail => LiteralsHelper.GetLiteral("ManualExpensePage_Detail") + (IsItemDetailRequested ? " *" : string.Empty);

		private string _detail;
		public string Detail
		{
			get => _detail;
			set
			{
				if (string.Equals(_detail, value))
					return;

				_detail = value;
				OnPropertyChanged(nameof(Detail));
			}
		}

		private string _value;
		private string value
		{
			get => _value;
			set
			{
				if (string.Equals(_value, value))
					return;

				_value = value;
				OnPropertyChanged(nameof(value));
			}
		}

		private bool _isEmptyAndRequiredDetail;
		public bool IsEmptyAndRequiredDetail
		{
			get => _isEmptyAndRequiredDetail;
			set
			{
				if (_isEmptyAndRequiredDetail == value)
					return;

				_isEmptyAndRequiredDetail = value;
				OnPropertyChanged(nameof(IsEmptyAndRequiredDetail));
			}
		}

		private ICommand _showModalOnclickCommand;
		public ICommand ShowModalOnclickCommand
		{
			get => _showModalOnclickCommand;
			set
			{
				if (object.Equals(_showModalOnclickCommand, value))
					return;

				_showModalOnclickCommand = value;
				OnPropertyChanged(nameof(ShowModalOnclickCommand));
			}
		}

		private INestedCustomFieldService _nesteCustomFieldService;
		public INestedCustomFieldService NesteCustomFieldService => _nesteCustomFieldService;

		public ListDynamicFieldViewModel(
			IDynamicFieldItemRepository dynamicFieldItemRepository,
			IDynamicFieldItemManager dynamicFieldItemManager,
			DynamicField dynamicField,
			DynamicFieldValue dynamicFieldValue,
			bool isEditable,
			bool blockedByAssociatedTip,
			bool showRealTimePaymentTypeInTips = false,
			bool loadRootNestedFieldItems = false)
			: base(dynamicField, dynamicFieldValue, isEditable, true)
		{
			_dynamicFieldItemRepository = dynamicFieldItemRepository;

			// The loaded items are stored on the field model itself, and the view model list below
			// is built from them.
			dynamicField.Items = dynamicFieldItemManager.GetDynamicFieldItemsByDynamicFieldType(dynamicField, dynamicFieldValue, showRealTimePaymentTypeInTips, loadRootNestedFieldItems);
			// Blocking by an associated tip applies only to ExpenseListAPI fields, and a blocked
			// field is not editable whatever isEditable says.
			BlockedByAssociatedTip = blockedByAssociatedTip && dynamicField.Type == DynamicFieldTypeEnum.ExpenseListAPI;
			IsEditable = isEditable && !BlockedByAssociatedTip;
			DynamicFieldId = dynamicField.Id;
			ShowModalOnclickCommand = new Command(ShowModalOnclick);

			value = GetInitialValue(dynamicField.DefaultValue);

			if (dynamicField.Items != null)
			{
				Items = new List<DynamicFieldItemViewModel>();

				// Optional fields get the sentinel at index 0 so the user can clear the choice.
				// Required fields list only real items.
				if (!IsRequired)
				{
					Items.Add(new DynamicFieldItemViewModel()
					{
						Id = EmptyCasesId,
						Name = LiteralsHelper.GetLiteral("Picker_NoSelection"),
						IsDetailRequired = false
					});
				}

				foreach (var itemModel in dynamicField.Items)
				{
					Items.Add(new DynamicFieldItemViewModel()
					{
						Id = itemModel.Id,
						Name = itemModel.Name,
						CodeValue = itemModel.CodeValue,
						IsDetailRequired = itemModel.IsDetailRequired,
						Hits = itemModel.Hits
					});
				}
				// The stored value is first read as an item Id: for example, the value "12"
				// matches the item with Id 12.
				var valueAsInt = Items.FirstOrDefault(i => i.Id.ToString() == value);

				if (valueAsInt == null)
                {
					valueAsInt = Items.FirstOrDefault(i => i.Name == value); //For nested fields
				}

				// When neither lookup matches, nothing is selected and the stored value is
				// cleared. Detail is restored only when an item matched.
				if (valueAsInt != null)
				{
					SelectedItem = valueAsInt;
					SelectedItemStr = valueAsInt?.Name;
					Detail = dynamicFieldValue.Detail;
				}
				else
					value = string.Empty;
			}
		}

		public override DynamicFieldValue GetDynamicFieldValue(string externalId)
		{
			// The value is recomputed from the selection: Id 7 gives "7", and no selection gives
			// null. The sentinel is still a selected item, so it gives "-1".
			value = SelectedItem != null ? SelectedItem.Id.ToString() : string.Empty;
			DynamicFieldValue.ExternalId = externalId;
			DynamicFieldValue.Value = !string.IsNullOrEmpty(value) ? value : null;
			DynamicFieldValue.Detail = Detail;
			return DynamicFieldValue;
		}

		public override DynamicFieldValue GetDynamicFieldValue()
		{
			value = SelectedItem != null ? SelectedItem.Id.ToString() : string.Empty;
			DynamicFieldValue.Value = !string.IsNullOrEmpty(value) ? value : null;
			DynamicFieldValue.Detail = Detail;
			return DynamicFieldValue;
		}

		public override NestedFieldValue BuildNestedFieldValue()
		{
			// Copies the selection into a nested-path node. With nothing selected, the item fields
			// are null, but Detail and the node position are still kept.
			return new NestedFieldValue
			{
				CustomFieldId = DynamicFieldId,
				AssignmentObjectId = SelectedItem?.Id,
				Value = SelectedItem?.Name,
				CodeValue = SelectedItem?.CodeValue,
				Detail = Detail,
				NestedFieldNodeLevel = NestedFieldNodeLevel,
				NestedFieldNodeId = NestedFieldNodeId
			};
		}

		public override bool IsValidNode()
		{
			// As a level of a nested path, the node is valid only when a real item is chosen and
			// base validation passes.
			return SelectedItem != null && SelectedItem.Id != EmptyCasesId && IsValid;
		}

		public bool HasEmptyRequiredDetail()
		{
			// The flag is cleared first so an earlier failure does not linger once the detail is
			// filled or the item changes. Whitespace-only detail counts as empty.
			IsEmptyAndRequiredDetail = false;

			if (SelectedItem != null && SelectedItem.IsDetailRequired && string.IsNullOrWhiteSpace(Detail))
			{
				IsEmptyAndRequiredDetail = true;
				return true;
			}

			return false;
		}

		public override void ShowModalOnclick()
		{
			// Tapping has an effect only on a blocked field, where it broadcasts TipFieldTapped
			// with the blocking flag as the sender.
			if (BlockedByAssociatedTip)
			{
				MessagingCenter.Send<object>(BlockedByAssociatedTip, "TipFieldTapped");
			}
		}

		private IList<ExtendedPickerModel> GetItemsString()
		{
			return Items.Select(x => new ExtendedPickerModel(x.Id, x.Name, x.Hits)).ToList();
		}

		public void SetNestedCustomFieldService(INestedCustomFieldService nesteCustomFieldService)
		{
            _nesteCustomFieldService = nesteCustomFieldService;
        }
	}

	public class DynamicFieldItemViewModel
	{
		public int Id { get; set; }
		public int DynamicFiledId { get; set; }
		public string Name { get; set; }
		public string CodeValue { get; set; }
		public bool IsDetailRequired { get; set; }
		public int Hits { get; set; }

		/// <summary>
		/// Returns Name so controls that render the item as text show its name.
		/// </summary>
		public override string ToString()
		{
			return Name;
		}
	}
}
