/*
 * A tappable layout that acts as a picker. Tapping it builds a row list from Items, disables the
 * placeholder row, marks the current selection and, when Repository is set, adds up to three
 * most-hit favourites before pushing ExtendedPickerPage. The selection is held twice: in the
 * bindable SelectedItem and SelectedItemId, and in the Parameters object handed to that page. Each
 * property notification looks for the enclosing Page and hooks its Appearing event the first time
 * one is found. On each later appearance, Parameters is copied back into SelectedItem and
 * SelectedItemId, and a changed id also notifies the nested custom field service.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using System.Threading.Tasks;
using System.Windows.Input;
using System.Runtime.CompilerServices;
using Galdetec.App.Core.Connectivity;
using Galdetec.App.Core.Infrastructure.Ioc;
using Autofac;
using Galdetec.App.Services.Interfaces;
using Galdetec.App.Data.Repositories.Interfaces;
using Galdetec.App.Interfaces;
using Galdetec.App.Helpers;

namespace Galdetec.App.Components
{
    /// <summary>
    /// Row state handed to ExtendedPickerPage. There is one entry per item, plus Favourite copies
    /// of the most-hit items, and each row carries its own selected and disabled flags.
    /// </summary>
    public class ExtendedPickerListModel
    {
        public int Id { get; set; }
        public string Text { get; set; }
        public bool IsSelected { get; set; }
        public bool IsDisabled { get; set; }
        public ExtendedPickerValueType Type { get; set; }
        public int Hits { get; set; }
    }

    public class ExtendedPickerModel
    {
        public int Id { get; set; }
        public string Text { get; set; }
        public int Hits { get; set; }
        /// <summary>
        /// With no arguments this yields Id -1, empty Text and zero Hits.
        /// </summary>
        public ExtendedPickerModel(int id = -1, string text = "", int hits = 0)
        {
            Id = id;
            Text = text;
            Hits = hits;
        }
    }

    /// <summary>
    /// Selection snapshot shared between this control and the page it opens; OnApperingPage copies
    /// Id and Text back from it.
    /// </summary>
    public class ExtendedPickerParameters
    {
        public int Id { get; set; }
        public string Text { get; set; }
        public string Token { get; set; }
    }

    public class NewExtendedPicker : StackLayout
    {
        private ExtendedPickerParameters _parameters;
        private ICommand _pressExtendedPickerCommand;
        /// <summary>
        /// Text of the placeholder entry. The first row whose Text equals it is shown disabled and
        /// becomes the fallback selection.
        /// </summary>
        private string _noSelectedValue = LiteralsHelper.GetLiteral("Picker_NoSelection");
        private Page _parent;

        #region Properties
        public string NoSelectedValue
        {
            get
            {
                return this._noSelectedValue;
            }
            set
            {
                if (string.Equals(this._noSelectedValue, value, StringComparison.Ordinal))
                {
                    return;
                }

                this._noSelectedValue = value;
                this.OnPropertyChanged();
            }
        }

        public static BindableProperty ItemsProperty = BindableProperty.Create((NewExtendedPicker o) => o.Items, new List<ExtendedPickerModel>(), BindingMode.OneWay, null, null, null, null, null);
        public IList<ExtendedPickerModel> Items
        {
            get
            {
                return (IList<ExtendedPickerModel>)GetValue(ItemsProperty);
            }
            set
            {
                if (Equals(Items, value))
                {
                    return;
                }

                SetValue(ItemsProperty, value);
                this.OnPropertyChanged();
            }
        }

        public static BindableProperty SelectedItemProperty = BindableProperty.Create((NewExtendedPicker o) => o.SelectedItem, null, BindingMode.TwoWay, null, null, null, null, null);
        public string SelectedItem
        {
            get
            {
                return (string)GetValue(SelectedItemProperty);
            }
            set
            {
                if (string.Equals(SelectedItem, value, StringComparison.Ordinal))
                {
                    return;
                }

                SetValue(SelectedItemProperty, value);
                // The value is stored first, so the new snapshot reads null back as its Text, with
                // Id 0. The next page appearance then restores that cleared state rather than an
                // older snapshot.
                if (value == null)
                    Parameters = new ExtendedPickerParameters() { Text = SelectedItem };

                this.OnPropertyChanged();
            }
        }

        public static readonly BindableProperty SelectedItemIdProperty  = BindableProperty.Create(propertyName: "SelectedItemId", returnType: typeof(int), declaringType: typeof(NewExtendedPicker), defaultValue: 0, defaultBindingMode: BindingMode.TwoWay);
        public int SelectedItemId
        {
            get
            {
                return (int)GetValue(SelectedItemIdProperty);
            }
            set
            {
                if (this.SelectedItemId == value)
                {
                    return;
                }

                SetValue(SelectedItemIdProperty, value);
                // An id of 0 or below likewise replaces Parameters, with Text left null, so
                // SelectedItem is also cleared when the host page next appears.
                if (value <= 0)
                    Parameters = new ExtendedPickerParameters() { Id = SelectedItemId };

                // Every accepted change, resets included, reports the new id to the bound service,
                // passing -1 when ExtraId is null.
                NestedCustomFieldService?.OnNodeItemSelected(value, ExtraId ?? -1);
               
                this.OnPropertyChanged();
            }
        }

        /// <summary>
        /// Records that the Appearing handler is already attached to the parent page.
        /// </summary>
        private bool _isAddedOnAppearingValue;

        public static BindableProperty TitleProperty = BindableProperty.Create((NewExtendedPicker o) => o.Title, null, BindingMode.OneWay, null, null, null, null, null);
        public string Title
        {
            get
            {
                return (string)GetValue(TitleProperty);
            }
            set
            {
                if (string.Equals(Title, value, StringComparison.Ordinal))
                {
                    return;
                }

                SetValue(TitleProperty, value);
                this.OnPropertyChanged();
            }
        }

        public static BindableProperty RepositoryProperty = BindableProperty.Create((NewExtendedPicker o) => o.Repository, null, BindingMode.OneWay, null, null, null, null, null);
        /// <summary>
        /// Only whether this is set matters here, because it enables the favourite rows; the
        /// instance itself is passed on to the picker page.
        /// </summary>
        public IIncreaseHits Repository
        {
            get
            {
                return (IIncreaseHits)GetValue(RepositoryProperty);
            }
            set
            {
                if (Equals(Repository, value))
                {
                    return;
                }

                SetValue(RepositoryProperty, value);
                this.OnPropertyChanged();
            }
        }

        public static BindableProperty ExtraIdProperty = BindableProperty.Create((NewExtendedPicker o) => o.ExtraId, null, BindingMode.OneWay, null, null, null, null, null);
        public int? ExtraId
        {
            get
            {
                return (int?)GetValue(ExtraIdProperty);
            }
            set
            {
                if (Equals(ExtraId, value))
                {
                    return;
                }

                SetValue(ExtraIdProperty, value);
                this.OnPropertyChanged();
            }
        }

        public static BindableProperty EmptyListMessageProperty = BindableProperty.Create(propertyName: "EmptyListMessage", returnType: typeof(string), declaringType: typeof(NewExtendedPicker), defaultValue: string.Empty, defaultBindingMode: BindingMode.OneWay);
        public string EmptyListMessage
        {
            get
            {
                return (string)GetValue(EmptyListMessageProperty);
            }
            set
            {
                if (string.Equals(EmptyListMessage, value, StringComparison.Ordinal))
                {
                    return;
                }

                SetValue(EmptyListMessageProperty, value);
                this.OnPropertyChanged();
            }
        }

        /// <summary>
        /// Plain property, not bindable. ExtendedPickerParameters defines no Equals override, so
        /// any new instance counts as a change.
        /// </summary>
        public ExtendedPickerParameters Parameters
        {
            get
            {
                return this._parameters;
            }
            set
            {
                if (Equals(this._parameters, value))
                {
                    return;
                }

                this._parameters = value;
                // Notifies SelectedItem and SelectedItemId as well, although neither bindable
                // value is modified here.
                this.OnPropertyChanged("SelectedItem");            
                this.OnPropertyChanged("SelectedItemId");         
                this.OnPropertyChanged();
            }
        }

        public static BindableProperty TokenProperty = BindableProperty.Create((NewExtendedPicker o) => o.Token, null, BindingMode.OneWay, null, null, null, null, null);
        public string Token
        {
            get
            {
                return (string)GetValue(TokenProperty);
            }
            set
            {
                if (string.Equals(Token, value, StringComparison.Ordinal))
                {
                    return;
                }

                SetValue(TokenProperty, value);
                this.OnPropertyChanged();
            }
        }

        public static readonly BindableProperty NestedCustomFieldServiceProperty = BindableProperty.Create(propertyName: "NestedCustomFieldService", returnType: typeof(INestedCustomFieldService), declaringType: typeof(NewExtendedPicker), defaultValue: null, defaultBindingMode: BindingMode.OneWay);
        public INestedCustomFieldService NestedCustomFieldService
        {
            get
            {
                return (INestedCustomFieldService)this.GetValue(NestedCustomFieldServiceProperty);
            }
            set
            {
                if (Equals(this.NestedCustomFieldService, value))
                {
                    return;
                }

                this.SetValue(NestedCustomFieldServiceProperty, value);
                this.OnPropertyChanged();
            }
        }

        /// <summary>
        /// Created in the constructor and bound to the tap gesture; replacing it later does not
        /// rebind the existing recognizer.
        /// </summary>
        public ICommand PressExtendedPickerCommand
        {
            get
            {
                return this._pressExtendedPickerCommand;
            }
            set
            {
                if (Equals(this._pressExtendedPickerCommand, value))
                {
                    return;
                }

                this._pressExtendedPickerCommand = value;
                this.OnPropertyChanged();
            }
        }


        /// <summary>
        /// Setting this raises OnPropertyChanged, which re-enters the override below. The flag is
        /// already true by then, so the re-entrant call does not subscribe again.
        /// </summary>
        private bool _isAddedOnAppearing
        {
            get
            {
                return this._isAddedOnAppearingValue;
            }
            set
            {
                if (_isAddedOnAppearing == value)
                {
                    return;
                }

                this._isAddedOnAppearingValue = value;
                this.OnPropertyChanged();
            }
        }
        #endregion

        public NewExtendedPicker()
        {
            // Taps run the virtual PressExtendedPicker, so a subclass override changes what a tap
            // opens.
            this.PressExtendedPickerCommand = new Command(async () => { await this.PressExtendedPicker(); });
            TapGestureRecognizer tapGestureRecognizer = new TapGestureRecognizer() { Command = this.PressExtendedPickerCommand };
            this.GestureRecognizers.Add(tapGestureRecognizer);
        }

        protected virtual async Task PressExtendedPicker()
        {
            // Rows are rebuilt from Items on every press, so flags set during an earlier opening
            // never carry over.
            List<ExtendedPickerListModel> items = Items.Select(x => new ExtendedPickerListModel() { Id = x.Id, Text = x.Text, Hits = x.Hits, IsSelected = false, Type = ExtendedPickerValueType.Normal }).ToList();
            var disabledItemExist = items.Any(x => x.Text.Equals(NoSelectedValue));

            if (items.Any(x => x.Text.Equals(NoSelectedValue)))
            {
                // Only the first row with the placeholder text is disabled; later rows with the
                // same text stay enabled.
                this.DisableFirstItemByName(items, NoSelectedValue);
            }

            //select the item we had selected
            if (this.SelectedItemId >= 0)
            {
                //Done by id in case of custom fields & multiple custom fields
                if (items.Any(x => x.Id == SelectedItemId))
                {
                    this.SelectFirstItemById(items, SelectedItemId);
                }
                else
                {
                    // When the id matches no row, the placeholder row is selected if one exists;
                    // otherwise nothing is selected.
                    this.SelectFirstDisabledItem(items, disabledItemExist);
                }
            }
            else if (this.SelectedItem != null)
            {
                //done by name in case of custom fields

                if (items.Any(x => x.Text.Equals(SelectedItem)))
                {
                    // This branch is reached only when SelectedItemId is negative, because its
                    // default is 0 and the branch above takes any id of 0 or more. For example, id
                    // -1 with SelectedItem "Red" selects the first row titled Red.
                    this.SelectFirstItemByName(items, SelectedItem);
                }
                else
                {
                    this.SelectFirstDisabledItem(items, disabledItemExist);
                }
            }
            else
            {
                this.SelectFirstDisabledItem(items, disabledItemExist);
            }

            // Favourites are rows with Hits above 0, the top three by hits, re-sorted by text. For
            // example, hits A=5, B=0, C=9, D=2, E=7 keep C, E and A and append them as A, C, E.
            // Each copy takes IsSelected from the first normal row with the same text.
            if (Repository != null)
            {
                List<ExtendedPickerListModel> itemsCasted = items.Where(x => x.Hits > 0)
                    .OrderByDescending(x => x.Hits)
                    .Take(3)
                    .Select(x => new ExtendedPickerListModel()
                    {
                        Id = x.Id,
                        Text = x.Text,
                        Hits = x.Hits,
                        Type = ExtendedPickerValueType.Favourite,
                        IsSelected = items.FirstOrDefault(y => y.Text.Equals(x.Text)).IsSelected
                    })
                    .OrderBy(y => y.Text)
                    .ToList();

                // Favourite copies go after all normal rows, so those items appear twice in the
                // list.
                items.AddRange(itemsCasted);
            }

            // The same instance goes to the page and is read back by OnApperingPage.
            Parameters = new ExtendedPickerParameters()
            {
                Id = SelectedItemId,
                Text = SelectedItem
            };

            // The page gets a copy of Title; the other values are forwarded as they are.
            var extendedPage = new ExtendedPickerPage(items, Parameters, Repository, ExtraId, EmptyListMessage, false) { Title = Title };
            await this.Navigation.PushAsync(extendedPage);
        }
        
        private void DisableFirstItemByName(List<ExtendedPickerListModel> list, string name)
        {
            list.FirstOrDefault(x => x.Text.Equals(name)).IsDisabled = true;
        }

        private void SelectFirstItemByName(List<ExtendedPickerListModel> list, string name)
        {
           list.FirstOrDefault(x => x.Text.Equals(name)).IsSelected = true;
        }

        private void SelectFirstItemById(List<ExtendedPickerListModel> list, int id)
        {
            list.FirstOrDefault(x => x.Id.Equals(id)).IsSelected = true;
        }

        /// <summary>
        /// Selects the first disabled row, which can only be the placeholder row. It does nothing
        /// unless isItemDisabled is true and the list has rows.
        /// </summary>
        private void SelectFirstDisabledItem(List<ExtendedPickerListModel> list, bool isItemDisabled)
        {
            if (list.Any() && isItemDisabled)
            {
                list.FirstOrDefault(x => x.IsDisabled).IsSelected = true;
            }
        }

        //In case of parameters not null
        private void OnApperingPage(object sender, EventArgs e)
        {
            // Runs on each Appearing of the enclosing page; hidden pickers and pickers with no
            // Parameters yet are skipped.
            if (this.IsVisible && this.Parameters != null)
            {
                this.SelectedItem = this.Parameters.Text;
                // Text is assigned before Id, and its setter may replace Parameters first. If Text
                // is null while SelectedItem was not, the new snapshot has Id 0, so this line sets
                // the id to 0.
                this.SelectedItemId = this.Parameters.Id;
            }
        }

        /// <summary>
        /// Walks the Parent chain and returns the nearest Page ancestor, or null when there is none
        /// or element is null. The element itself is never returned.
        /// </summary>
        public Page GetParentPage(VisualElement element)
        {
            if (element != null)
            {
                var parent = element.Parent;
                while (parent != null)
                {
                    if (parent is Page) return parent as Page;
                    parent = parent.Parent;
                }
            }
            return null;
        }

        /// <summary>
        /// Opens the picker page without a tap, running the same, possibly overridden,
        /// PressExtendedPicker.
        /// </summary>
        public async Task OpenPage()
        {
            await this.PressExtendedPicker();
        }

        /// <summary>
        /// Every notification, including those for bindable values, retries finding the parent
        /// page. The Appearing hook is therefore attached at the first notification after the
        /// control sits under a Page.
        /// </summary>
        protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);
            _parent = GetParentPage(this);
            if (_parent != null && !this._isAddedOnAppearing)
            {
                // The flag is set before subscribing and stays true, so a page found later is not
                // hooked.
                this._isAddedOnAppearing = true;
                // Removing first keeps the handler from being attached twice to the same page.
                _parent.Appearing -= OnApperingPage;
                _parent.Appearing += OnApperingPage;
            }
        }
    }

    /// <summary>
    /// Platform picker; the dynamic-field list view opens it by focusing it.
    /// </summary>
    public class ExtendedPicker : Picker
    {
    }
}
