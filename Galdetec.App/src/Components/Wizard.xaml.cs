/*
 * Wizard is a Grid that shows one step view at a time and moves between steps with Prev, Next and
 * Save buttons. The steps and titles are not set directly. The first property change after the
 * grid has four children reads the step views from the StackLayout at row 2 and the title Labels
 * from row 1. It then shows only the first step. The step list, title list and current index are
 * shared by every handler. Each move resets step visibility and then refreshes the buttons and the
 * title and counter labels.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Galdetec.App.Exceptions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Galdetec.App.Helpers;
using System.Runtime.CompilerServices;

namespace Galdetec.App.Components
{
    /// <summary>
    /// A wizard for rendering different steps.
    /// Steps are read from the currently active content.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Wizard : Grid
    {
        private List<string> _stepTitleList = new List<string>();

        /// <summary>
        /// Stays null until the children are parsed, and that null is what triggers the parse in
        /// OnPropertyChanged. It holds the row-2 layout's Children collection itself, so Count()
        /// follows that collection.
        /// </summary>
        private IEnumerable<View> _steps;

        /// <summary>
        /// Zero-based index into both _steps and _stepTitles.
        /// </summary>
        private int _currentStepIndex;

        private List<string> _stepTitles
        {
            get => _stepTitleList;
            set
            {
                // For lists, object.Equals compares references. A new list with the same titles
                // still replaces the old one and raises the notifications.
                if (object.Equals(_stepTitles, value))
                {
                    return;
                }
                _stepTitleList = value;
                OnPropertyChanged("CurrentTitle");
                OnPropertyChanged("_stepTitles");
            }
        }

        private int _currentStep
        {
            get => _currentStepIndex;
            // Each notification below goes through the overridden OnPropertyChanged. Those calls
            // skip parsing because _steps is already set by then.
            set
            {
                if (_currentStepIndex == value)
                {
                    return;
                }
                _currentStepIndex = value;
                OnPropertyChanged("CurrentProgress");
                OnPropertyChanged("CurrentTitle");
                OnPropertyChanged("_currentStep");
            }
        }

        #region Bindable Properties
        /// <summary>
        /// The three commands bind two-way and default to null. The Can* flags bind one-way and
        /// default to true, so navigation and saving are allowed unless turned off.
        /// </summary>
        public static readonly BindableProperty SaveDataCommandProperty = BindableProperty.Create(nameof(SaveDataCommand), typeof(Command), typeof(Wizard), null, BindingMode.TwoWay);

        public static readonly BindableProperty GoNextCommandProperty = BindableProperty.Create(nameof(GoNextCommand), typeof(Command), typeof(Wizard), null, BindingMode.TwoWay);

        public static readonly BindableProperty GoPrevCommandProperty = BindableProperty.Create(nameof(GoPrevCommand), typeof(Command), typeof(Wizard), null, BindingMode.TwoWay);

        public static readonly BindableProperty CanGoNextProperty = BindableProperty.Create(nameof(CanGoNext), typeof(bool), typeof(Wizard), true, BindingMode.OneWay);

        public static readonly BindableProperty CanGoPrevProperty = BindableProperty.Create(nameof(CanGoPrev), typeof(bool), typeof(Wizard), true, BindingMode.OneWay);

        public static readonly BindableProperty CanSaveProperty = BindableProperty.Create(nameof(CanSave), typeof(bool), typeof(Wizard), true, BindingMode.OneWay);

        public static readonly BindableProperty ReadOnlyModeProperty = BindableProperty.Create(nameof(ReadOnlyMode), typeof(bool), typeof(Wizard), false, BindingMode.TwoWay);
        #endregion

        /// <summary>
        /// Gets the progress text.
        /// </summary>
        public string CurrentProgress => $"{LiteralsHelper.GetLiteral("PerDiem_Step")} {_currentStep + 1} / {_steps.Count()}";

        /// <summary>
        /// Gets the current step title.
        /// </summary>
        public string CurrentTitle
        {
            get
            {
                // If there are fewer titles than steps, missing titles show as empty. For example,
                // with 2 titles and the index at 2, this returns "".
                if (_stepTitles.Count() <= _currentStep)
                    return "";

                return _stepTitles[_currentStep];
            }
        }

        /// <summary>
        /// Gets or sets the command to invoke to save the data
        /// </summary>
        public ICommand SaveDataCommand
        {
            get => (ICommand)GetValue(SaveDataCommandProperty);
            set
            {
                // The guard skips SetValue and the extra notification when the same command
                // instance is assigned again. The other setters below follow the same pattern.
                if (object.Equals(SaveDataCommand, value))
                {
                    return;
                }
                SetValue(SaveDataCommandProperty, value);
                OnPropertyChanged("SaveDataCommand");
            }
        }

        /// <summary>
        /// Gets or sets the GoNext command.
        /// </summary>
        public ICommand GoNextCommand
        {
            get => (ICommand)GetValue(GoNextCommandProperty);
            set
            {
                if (object.Equals(GoNextCommand, value))
                {
                    return;
                }
                SetValue(GoNextCommandProperty, value);
                OnPropertyChanged("GoNextCommand");
            }
        }

        /// <summary>
        /// Gets or sets the GoPrev command.
        /// </summary>
        public ICommand GoPrevCommand
        {
            get => (ICommand)GetValue(GoPrevCommandProperty);
            set
            {
                if (object.Equals(GoPrevCommand, value))
                {
                    return;
                }
                SetValue(GoPrevCommandProperty, value);
                OnPropertyChanged("GoPrevCommand");
            }
        }

        /// <summary>
        /// Gets or sets whether goNext command execution is allowed.
        /// </summary>
        public bool CanGoNext
        {
            get => (bool)GetValue(CanGoNextProperty);
            set
            {
                if (CanGoNext == value)
                {
                    return;
                }
                SetValue(CanGoNextProperty, value);
                OnPropertyChanged("CanGoNext");
            }
        }
        /// <summary>
        /// Gets or sets whether goPre command execution is allowed.
        /// </summary>
        public bool CanGoPrev
        {
            get => (bool)GetValue(CanGoPrevProperty);
            set
            {
                if (CanGoPrev == value)
                {
                    return;
                }
                SetValue(CanGoPrevProperty, value);
                OnPropertyChanged("CanGoPrev");
            }
        }

        /// <summary>
        /// Gets or sets whether Save command execution is allowed.
        /// </summary>
        public bool CanSave
        {
            get => (bool)GetValue(CanSaveProperty);
            set
            {
                if (CanSave == value)
                {
                    return;
                }
                SetValue(CanSaveProperty, value);
                OnPropertyChanged("CanSave");
            }
        }

        /// <summary>
        /// Gets or sets whether wizard is in read only mode.
        /// </summary>
        public bool ReadOnlyMode
        {
            get => (bool)GetValue(ReadOnlyModeProperty);
            set
            {
                if (ReadOnlyMode == value)
                {
                    return;
                }
                SetValue(ReadOnlyModeProperty, value);
                OnPropertyChanged("ReadOnlyMode");
            }
        }

        public Wizard()
        {
            // The buttons used below come from the XAML loaded here. Each button's Command is
            // replaced with an internal one that calls the matching handler.
            InitializeComponent();

            NextStepButton.Command = new Command(() => NextButton_Clicked());
            NextStepButton.SetAlignment(ExtendedButton.ButtonElementPositionEnum.Center);
            PrevStepButton.Command = new Command(() => PreviousButton_Clicked());
            PrevStepButton.SetAlignment(ExtendedButton.ButtonElementPositionEnum.Center);
            SaveWizardButton.Command = new Command(() => SaveButton_Clicked());
            SaveWizardButton.SetAlignment(ExtendedButton.ButtonElementPositionEnum.Center);


        }

        /// <summary>
        /// Parsing is lazy because the step content is added as children after construction. Every
        /// property change checks whether parsing can happen yet.
        /// </summary>
        protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            if (_steps == null)
            {
                // This needs exactly four children: the title layout at row 1, the step layout at
                // row 2, and two others. Titles are read by position, so the title Labels must be
                // in the same order as the steps.
                if (Children != null && Children.Count() == 4)
                {
                    // Robust parsing of the steps
                    _steps = (Children.First(c => Grid.GetRow(c) == 2 && Grid.GetColumn(c) == 0) as StackLayout).Children;
                    // Titles are set after _steps is assigned so the notifications raised by this
                    // setter do not parse again.
                    _stepTitles = (Children.First(c => Grid.GetRow(c) == 1 && Grid.GetColumn(c) == 0) as StackLayout).Children.Select(title => (title as Label).Text).ToList();
                    var firstStep = _steps.First();
                    var otherSteps = _steps.Where(x => x != firstStep);

                    // The index is normally already 0, so the setter's guard makes this a no-op.
                    _currentStep = 0;
                    firstStep.IsVisible = true;
                    foreach (View view in otherSteps)
                    {
                        view.IsVisible = false;
                    }
                    // The buttons and labels are refreshed once here for the first step.
                    UpdateNavigation();
                }
            }

            // The base call runs after the parse, so listeners are notified with the steps already
            // set up.
            base.OnPropertyChanged(propertyName);
        }

        private void UpdateNavigation()
        {
            UpdateButtons();
            UpdateTracking();
        }

        private void UpdateButtons()
        {
            // With 4 steps, index 3 is the last step. A single step is both first and last, so
            // only Save appears, or no button at all in read-only mode.
            bool lastStep = _currentStep == _steps.Count() - 1;

            NextStepButton.IsVisible = !lastStep;
            // Save is shown only on the last step and never in read-only mode.
            SaveWizardButton.IsVisible = lastStep && !ReadOnlyMode;
            PrevStepButton.IsVisible = _currentStep != 0;

            //Only one button visible
            if (JustOneButtonVisible())
            {
                // When a single button remains, the container takes the ApproveButtonColor
                // application resource. Otherwise it is transparent.
                navigation_buttons.BackgroundColor = (Color)Application.Current.Resources["ApproveButtonColor"];
            }
            else
            {
                navigation_buttons.BackgroundColor = Color.Transparent;
            }

            // In read-only mode on the last step, Next and Save are hidden, so Prev is moved to
            // column 0 spanning one column.
            if (ReadOnlyMode && lastStep)
            {
                PrevStepButton.SetValue(Grid.ColumnProperty, 0);
                PrevStepButton.SetValue(Grid.ColumnSpanProperty, 1);
            }
        }
        bool JustOneButtonVisible()
        {
            // True when exactly one of the three buttons is visible.
            return (NextStepButton.IsVisible && !SaveWizardButton.IsVisible && !PrevStepButton.IsVisible) ||
                (!NextStepButton.IsVisible && SaveWizardButton.IsVisible && !PrevStepButton.IsVisible) ||
                (!NextStepButton.IsVisible && !SaveWizardButton.IsVisible && PrevStepButton.IsVisible);
        }

        private void UpdateTracking()
        {
            // Both tracking labels show their text in upper case.
            StepTitle.Text = CurrentTitle.ToUpper();
            StepCounter.Text = CurrentProgress.ToUpper();
        }

        private void PreviousButton_Clicked()
        {
            bool goOn = true;

            // The command receives the index of the step being left. If CanExecute returns false,
            // the command is skipped, but the move still happens when CanGoPrev is true.
            if (GoPrevCommand != null && GoPrevCommand.CanExecute(_currentStep))
            {
                try
                {
                    GoPrevCommand.Execute(_currentStep);
                }
                catch (WizardStepValidationException)
                {
                    // Only a WizardStepValidationException cancels the move. Any other exception
                    // thrown by the command propagates out of the handler.
                    goOn = false;
                }
            }

            if (CanGoPrev && goOn)
            {
                // The index is clamped at 0, so pressing Prev on the first step stays there. For
                // example, Max(0 - 1, 0) = 0.
                int nextStep = Math.Max(_currentStep - 1, 0);
                // Every step is hidden except the target, which keeps exactly one step visible.
                foreach (var element in _steps.Select((value, i) => new { i, value }))
                {
                    element.value.IsVisible = element.i == nextStep;
                }

                // The index is updated after the visibility change. Its setter raises
                // CurrentProgress and CurrentTitle before UpdateNavigation rewrites the labels.
                _currentStep = nextStep;
                UpdateNavigation();
            }
        }

        private void NextButton_Clicked()
        {
            bool goOn = true;

            // Same protocol as PreviousButton_Clicked: the bound command sees the current index
            // and can veto the move by throwing WizardStepValidationException.
            if (GoNextCommand != null && GoNextCommand.CanExecute(_currentStep))
            {
                try
                {
                    GoNextCommand.Execute(_currentStep);
                }
                catch (WizardStepValidationException)
                {
                    goOn = false;
                }
            }

            if (CanGoNext && goOn)
            {
                // The index is clamped to the last step. For example, with 3 steps at index 2,
                // Min(3, 2) = 2, so the wizard stays on the last step.
                int nextStep = Math.Min(_currentStep + 1, _steps.Count() - 1);
                foreach (var element in _steps.Select((value, i) => new { i, value }))
                {
                    element.value.IsVisible = element.i == nextStep;
                }

                _currentStep = nextStep;
                UpdateNavigation();
            }
        }

        private void SaveButton_Clicked()
        {
            // Save passes a null parameter, does not catch validation exceptions and does not
            // change the current step.
            if (SaveDataCommand != null && SaveDataCommand.CanExecute(null))
            {
                SaveDataCommand.Execute(null);
            }
        }
    }
}
