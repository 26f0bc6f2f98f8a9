/*
 * Wraps an image from the XAML markup in a tappable view that can act as a selectable tile. Source
 * is copied onto the inner image. A tap runs the bound Command with CommandParameter, first
 * flipping IsSelected when IsSelectable is true. The IsSelected and IsSelectable callbacks restyle
 * the root content's opacity and background. A selectable, unselected tile is dimmed on white, a
 * selected one is blue at full opacity, and the tile is full-opacity white whenever selection is
 * off.
 */
using System;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Galdetec.App.Views
{
  public partial class PictureView : ContentView
  {
    #region Constants

    /// <summary>
    /// These opacity values are applied to the root content by both selection callbacks.
    /// </summary>
    public const double SELECTED_OPACITY = 1.0;
    public const double UNSELECTED_OPACITY = 0.6;

    #endregion

    /// <summary>
    /// These are instance fields, not constants, so the static callbacks read them through the view
    /// they receive.
    /// </summary>
    public readonly Color SELECTED_COLOR = Color.FromHex("2A9ABF");
    public readonly Color UNSELECTED_COLOR = Color.White;

    #region Properties

    public static readonly BindableProperty SourceProperty =
      BindableProperty.Create(nameof(Source), typeof(ImageSource), typeof(PictureView), null, BindingMode.OneWay,
                              propertyChanged: SourcePropertyChanged);

    /// <summary>
    /// Bindings bypass this setter, and SourcePropertyChanged forwards each change to the inner
    /// image regardless.
    /// </summary>
    public ImageSource Source
    {
      get => (ImageSource)GetValue(SourceProperty);
      set
      {
        if (object.Equals(Source, value))
        {
          return;
        }
        SetValue(SourceProperty, value);
        OnPropertyChanged(nameof(Source));
      }
    }

    public static readonly BindableProperty CommandProperty =
      BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(PictureView), null, BindingMode.OneWay);

    public ICommand Command
    {
      get => (ICommand)GetValue(CommandProperty);
      set
      {
        if (object.Equals(Command, value))
        {
          return;
        }
        SetValue(CommandProperty, value);
        OnPropertyChanged(nameof(Command));
      }
    }

    /// <summary>
    /// The default is two-way, though the list view binds it one-way to the model's
    /// ReloadImageSource.
    /// </summary>
    public static readonly BindableProperty CommandParameterProperty =
      BindableProperty.Create(nameof(CommandParameter), typeof(object), typeof(PictureView), null, BindingMode.TwoWay);

    public object CommandParameter
    {
      get => GetValue(CommandParameterProperty);
      set
      {
        if (object.Equals(CommandParameter, value))
        {
          return;
        }
        SetValue(CommandParameterProperty, value);
        OnPropertyChanged(nameof(CommandParameter));
      }
    }

    /// <summary>
    /// Two-way by default, so a tap-driven toggle flows back to a bound source.
    /// </summary>
    public static readonly BindableProperty IsSelectedProperty =
      BindableProperty.Create(nameof(IsSelected), typeof(bool), typeof(PictureView), false,
                              BindingMode.TwoWay, propertyChanged: IsSelectedPropertyChanged);

    public bool IsSelected
    {
      get => (bool)GetValue(IsSelectedProperty);
      set
      {
        if (IsSelected == value)
        {
          return;
        }
        SetValue(IsSelectedProperty, value);
        OnPropertyChanged(nameof(IsSelected));
      }
    }

    public static readonly BindableProperty IsSelectableProperty =
      BindableProperty.Create(nameof(IsSelectable), typeof(bool), typeof(PictureView), false,
                              BindingMode.OneWay, propertyChanged: IsSelectablePropertyChanged);

    public bool IsSelectable
    {
      get => (bool)GetValue(IsSelectableProperty);
      set
      {
        if (IsSelectable == value)
        {
          return;
        }
        SetValue(IsSelectableProperty, value);
        OnPropertyChanged(nameof(IsSelectable));
      }
    }

    public static readonly BindableProperty ReloadImageSourceProperty =
      BindableProperty.Create(nameof(ReloadImageSource), typeof(string), typeof(PictureView), null);

    public string ReloadImageSource
    {
      get => (string)GetValue(ReloadImageSourceProperty);
      set
      {
        if (string.Equals(ReloadImageSource, value, StringComparison.Ordinal))
        {
          return;
        }
        SetValue(ReloadImageSourceProperty, value);
        OnPropertyChanged(nameof(ReloadImageSource));
      }
    }
    #endregion

    #region Constructors

    public PictureView()
    {
      // This call must come first, because it creates imageGesture and image from the markup.
      InitializeComponent();

      imageGesture.Command = new Command(p =>
      {
        // Without a Command a tap does nothing at all, not even the selection toggle.
        if (Command != null)
        {
          // If is selectableProperty is set to yes then toogle our state
          if (IsSelectable)
          {
            IsSelected = !IsSelected;
          }
          // Selection flips before Execute, so the command runs after this view's IsSelected
          // already holds the new value.
          Command.Execute(CommandParameter);
        }
      });
    }

    #endregion

    #region Private Methods

    static void SourcePropertyChanged(BindableObject bindable, object oldValue, object newValue)
    {
      var pictureView = bindable as PictureView;
      if (pictureView != null)
      {
        // The new value is passed straight through, so a null Source also clears the inner image.
        pictureView.image.SetValue(Image.SourceProperty, newValue);
      }
    }

    static void IsSelectedPropertyChanged(BindableObject bindable, object oldValue, object newValue)
    {
      var pictureView = bindable as PictureView;
      // Styling targets the root content cast to ContentView, which both callbacks expect the
      // markup to provide.
      var content = pictureView.Content as ContentView;
      bool selected = Convert.ToBoolean(newValue);
      
      // IsSelectable is read at call time, so a view that is not selectable stays full opacity and
      // white even when IsSelected becomes true.
      if (pictureView.IsSelectable)
      {
      content.SetValue(VisualElement.OpacityProperty, selected ? SELECTED_OPACITY : UNSELECTED_OPACITY);
      content.SetValue(VisualElement.BackgroundColorProperty, selected ? pictureView.SELECTED_COLOR : pictureView.UNSELECTED_COLOR);
      }
      else
      {
      content.SetValue(VisualElement.OpacityProperty, SELECTED_OPACITY);
      content.SetValue(VisualElement.BackgroundColorProperty, pictureView.UNSELECTED_COLOR);
      }
    }

    static void IsSelectablePropertyChanged(BindableObject bindable, object oldValue, object newValue)
    {
      var pictureView = bindable as PictureView;
      var content = pictureView.Content as ContentView;
      // Any change of selectability drops the current selection. If IsSelected was true, this also
      // fires IsSelectedPropertyChanged and, through a two-way binding, clears the model's flag.
      pictureView.IsSelected = false;

      // IsSelected is always false here, so the selectable branch always dims to 0.6 on white. It
      // is still needed because the setter above skips the change callback when IsSelected was
      // already false.
      if (pictureView.IsSelectable)
      {
        // Necessary to show selects
        content.SetValue(VisualElement.OpacityProperty, pictureView.IsSelected ? SELECTED_OPACITY : UNSELECTED_OPACITY);
        content.SetValue(VisualElement.BackgroundColorProperty, pictureView.IsSelected ? pictureView.SELECTED_COLOR : pictureView.UNSELECTED_COLOR);
      }
      else
      {
        // In case we disable the selector, make them restore to default value
        content.SetValue(VisualElement.OpacityProperty, SELECTED_OPACITY);
        content.SetValue(VisualElement.BackgroundColorProperty,  pictureView.UNSELECTED_COLOR);
      }
    }

    #endregion
  }
}
