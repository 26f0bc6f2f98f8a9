/*
 * Lays out a bindable collection of picture view models as a vertical list of two-column rows
 * inside a scroll view. Setting Pictures rebuilds every row through AddPictureView and subscribes
 * to the collection, so later additions are appended to the last row. When the count is odd, an
 * invisible placeholder fills the empty second column, and the next real picture replaces it. Cell
 * height is half the layout width. Each new view gets that height when it is added, and every cell
 * gets it again when the layout is resized.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Galdetec.App.ViewModels;

namespace Galdetec.App.Views
{
  public class PictureListView : ScrollView
  {
    #region Properties

    /// <summary>
    /// Bindings write the value through SetValue and bypass the setter's equality check, but
    /// PicturesPropertyChanged runs for every change either way.
    /// </summary>
    public static readonly BindableProperty PicturesProperty =
      BindableProperty.Create(nameof(Pictures), typeof(ObservableCollection<PictureViewModel>), typeof(PictureListView), null,
                              propertyChanged: PicturesPropertyChanged);

    public ObservableCollection<PictureViewModel> Pictures
    {
      get => (ObservableCollection<PictureViewModel>)GetValue(PicturesProperty);
      set
      {
        if (object.Equals(Pictures, value))
        {
          return;
        }

        SetValue(PicturesProperty, value);
        OnPropertyChanged(nameof(Pictures));
      }
    }

    #endregion

    #region Constructors

    public PictureListView()
    {
      BuildPictureList();
    }

    #endregion

    #region Private Methods

    /// <summary>
    /// These fields hold the row state for AddPictureView. _layout holds one Grid per row,
    /// _currentGrid is the last row, and _picturesHeight is the height given to newly added cells.
    /// </summary>
    StackLayout _layout;
    Grid _currentGrid;
    double _picturesHeight;
    /// <summary>
    /// The handler is kept so the subscription can be removed from the old collection when Pictures
    /// is replaced.
    /// </summary>
    NotifyCollectionChangedEventHandler _picturesChangedHandler;

    void BuildPictureList()
    {
      Padding = new Thickness(10);

      _layout = new StackLayout
      {
        Orientation = StackOrientation.Vertical,
        Spacing = 3,
        Padding = new Thickness(0),
        HorizontalOptions = LayoutOptions.FillAndExpand
      };
      // The width is not yet a real size at construction, so heights are recomputed once the
      // layout is actually sized.
      _layout.SizeChanged += (sender, e) => UpdatePicturesHeight();
      Content = _layout;
    }

    void UpdatePicturesHeight()
    {
      // Unmeasured layouts are skipped, because half of a non-positive width would give a useless
      // height.
      if (_layout.Width <= 0)
      {
        return;
      }
      _picturesHeight = _layout.Width / 2;
      // Every child of every row is resized, hidden placeholders included. For example, a 360-wide
      // layout gives each cell a height request of 180.
      foreach (var grid in _layout.Children.OfType<Grid>())
      {
        foreach (var child in grid.Children)
        {
          child.HeightRequest = _picturesHeight;
        }
      }
    }

    void CreateNewGrid()
    {
      // Two equal star columns split the row width evenly, with 6 units between them.
      _currentGrid = new Grid
      {
        ColumnSpacing = 6,
        RowSpacing = 0,
        Padding = new Thickness(0)
      };
      _currentGrid.ColumnDefinitions.Add(new ColumnDefinition
      {
        Width = new GridLength(1, GridUnitType.Star)
      });
      _currentGrid.ColumnDefinitions.Add(new ColumnDefinition
      {
        Width = new GridLength(1, GridUnitType.Star)
      });
      _layout.Children.Add(_currentGrid);
    }

    public void AddPictureView(PictureView view)
    {
      if (_currentGrid == null)
      {
        // Height is fixed when the first row is started: half the layout width makes cells roughly
        // square. If the layout has not been measured yet, its width is not a real size; cells are
        // resized once the layout gets its size.
        _picturesHeight = _layout.Width / 2;
      }

      // A new row starts when there is no row yet, or when the current row holds two children and
      // the second is visible. A row whose second child is a hidden placeholder is reused. For
      // pictures A, B, C: A opens row 1 in column 0, B goes to column 1, C opens row 2, and the
      // placeholder then fills row 2, column 1.
      if (_currentGrid == null || (_currentGrid.Children.Count == 2 && _currentGrid.Children[1].IsVisible))
      {
        CreateNewGrid();
      }

      // Remove the fake image if needed
      if (_currentGrid.Children.Any() && !_currentGrid.Children.Last().IsVisible)
      {
        // Dropping the placeholder brings the child count back to one, so the new view lands in
        // column 1.
        _currentGrid.Children.RemoveAt(_currentGrid.Children.Count - 1);
      }

      // The column is the current child count: 0 on a fresh row and 1 for the second slot.
      view.SetValue(Grid.ColumnProperty, _currentGrid.Children.Count);
      _currentGrid.Children.Add(view);

      view.HeightRequest = _picturesHeight;
    }

    public void ClearPictureViews()
    {
      // Resetting _currentGrid makes the next AddPictureView start a new row and recompute the
      // height from the current width.
      _layout.Children.Clear();
      _currentGrid = null;
    }

    static void PicturesPropertyChanged(BindableObject bindable, object oldValue, object newValue)
    {
      var view = bindable as PictureListView;
      if (view != null)
      {
        var oldPictures = oldValue as ObservableCollection<PictureViewModel>;
        if (oldPictures != null && view._picturesChangedHandler != null)
        {
          oldPictures.CollectionChanged -= view._picturesChangedHandler;
        }
        view._picturesChangedHandler = null;
        view.ClearPictureViews();
        if (view.Pictures == null)
        {
          return;
        }
        // Only Add is handled, and it always builds from the last item, so inserts elsewhere,
        // removals, moves and resets do not change the grid. The handler is attached to the new
        // collection and detached from the old one.
        view._picturesChangedHandler = (sender, e) =>
        {
          if (e.Action == NotifyCollectionChangedAction.Add)
          {
            var pictureView = CreateBoundPictureView(view.Pictures.Last());
            view.AddPictureView(pictureView);
            // The count already includes the new item. An odd total means the new picture sits
            // alone in column 0 of a fresh row and needs a placeholder beside it.
            if (view.Pictures.Count % 2 != 0)
            {
              view.AddPictureView(CreateFakePictureView());
            }
          }
        };
        view.Pictures.CollectionChanged += view._picturesChangedHandler;

        // This builds views for the items already in the collection. The trailing placeholder is
        // added once after the loop, not per item.
        foreach (var picture in view.Pictures)
        {
          view.AddPictureView(CreateBoundPictureView(picture));
        }
        if (view.Pictures.Count % 2 != 0)
        {
            view.AddPictureView(CreateFakePictureView());
        }
      }
    }

    /// <summary>
    /// Binding paths resolve against the model set as BindingContext. IsSelected is two-way, so a
    /// toggle made by a tap is written back to the model. CommandParameter takes the model's
    /// ReloadImageSource.
    /// </summary>
    static PictureView CreateBoundPictureView(PictureViewModel model)
    {
      var view = new PictureView();
      view.SetBinding(PictureView.SourceProperty, new Binding(nameof(PictureViewModel.Source), BindingMode.OneWay));
      view.SetBinding(PictureView.CommandProperty, new Binding(nameof(PictureViewModel.Command), BindingMode.OneWay));
      view.SetBinding(PictureView.IsSelectedProperty, new Binding(nameof(PictureViewModel.IsSelected), BindingMode.TwoWay));
      view.SetBinding(PictureView.IsSelectableProperty, new Binding(nameof(PictureViewModel.IsSelectable), BindingMode.OneWay));
      view.SetBinding(PictureView.CommandParameterProperty, new Binding(nameof(PictureViewModel.ReloadImageSource), BindingMode.OneWay));
      view.BindingContext = model;

      return view;
    }

    /// <summary>
    /// This is the hidden placeholder for the empty second column of an odd row. AddPictureView
    /// recognizes it only by IsVisible being false.
    /// </summary>
    static PictureView CreateFakePictureView()
    {
      return new PictureView
      {
        IsVisible = false,
        Source = new FileImageSource { File = "new_image.png" }
      };
    }

    #endregion
  }
}
