/*
 * Builds a modal-style overlay that collects a CC address and a comment, then hands the user's
 * choice to commands supplied by the host. A translucent gray layer fills the parent, and a light
 * frame covering 80% of the parent's width and height sits centered on top of it. The entry and
 * editor bind by path to the inherited BindingContext. Cancel, or a tap on the gray layer, runs
 * ShowReportCommentCommand. Send runs SendReportCommand.
 */
using System;
using System.Windows.Input;
using Galdetec.App.Helpers;
using Galdetec.App.Resources;
using Galdetec.App.Views;
using Xamarin.Forms;

namespace Galdetec.App.Components
{
    public class AttachReportComment : RelativeLayout
    {
        /// <summary>
        /// The default is default(string), which is null, so the command stays null until the host
        /// assigns or binds one.
        /// </summary>
        public static readonly BindableProperty ShowReportCommentCommandProperty =
       BindableProperty.Create(propertyName: "ShowReportCommentCommand",
                                  returnType: typeof(ICommand),
                                  declaringType: typeof(AttachReportComment),
                                  defaultValue: default(string));

        public ICommand ShowReportCommentCommand
        {
            get
            {
                return (ICommand)GetValue(ShowReportCommentCommandProperty);
            }

            set
            {
                // If the value is unchanged, the setter returns early, so neither SetValue nor the
                // extra change notification runs.
                if (System.Object.Equals(this.ShowReportCommentCommand, value))
                    return;
                base.SetValue(ShowReportCommentCommandProperty, value);
                OnPropertyChanged("ShowReportCommentCommand");
            }
        }

        public static readonly BindableProperty SendReportCommandProperty =
       BindableProperty.Create(propertyName: "SendReportCommand",
                                  returnType: typeof(ICommand),
                                  declaringType: typeof(AttachReportComment),
                                  defaultValue: default(string));

        public ICommand SendReportCommand
        {
            get
            {
                return (ICommand)GetValue(SendReportCommandProperty);
            }

            set
            {
                if (System.Object.Equals(this.SendReportCommand, value))
                    return;
                base.SetValue(SendReportCommandProperty, value);
                OnPropertyChanged("SendReportCommand");
            }
        }        

        /// <summary>
        /// This property is two-way by default, so a binding on CC writes edits back to its source
        /// without the host asking for it.
        /// </summary>
        public static readonly BindableProperty CCProperty =
        BindableProperty.Create(propertyName: "CC",
                                   returnType: typeof(string),
                                   declaringType: typeof(AttachReportComment),
                                   defaultValue: "",
                                   defaultBindingMode: BindingMode.TwoWay);

        public string CC
        {
            get
            {
                return (string)GetValue(CCProperty);
            }

            set
            {
                // Uses ordinal comparison, so values that differ only in case or culture still
                // count as a change.
                if (String.Equals(this.CC, value, StringComparison.Ordinal))
                    return;
                base.SetValue(CCProperty, value);
                OnPropertyChanged("CC");
            }
        }

        /// <summary>
        /// Has the same "" default and two-way default mode as CC.
        /// </summary>
        public static readonly BindableProperty CommentsProperty =
        BindableProperty.Create(propertyName: "Comments",
                                   returnType: typeof(string),
                                   declaringType: typeof(AttachReportComment),
                                   defaultValue: "",
                                   defaultBindingMode: BindingMode.TwoWay);

        public string Comments
        {
            get
            {
                return (string)GetValue(CommentsProperty);
            }

            set
            {
                if (String.Equals(this.Comments, value, StringComparison.Ordinal))
                    return;
                base.SetValue(CommentsProperty, value);
                OnPropertyChanged("Comments");
            }
        }

        /// <summary>
        /// The child controls are created once, here, so the commands are read when a click happens
        /// rather than at construction.
        /// </summary>
        public AttachReportComment()
        {
            GenerateControl();
        }

        private void GenerateControl()
        {
            // Every Style lookup indexes Application.Current.Resources directly, so the
            // application resources must define these keys before the control is constructed.
            var cc = new Label()
            {
                Text = LiteralsHelper.GetLiteral("AttachReportComment_CC"),
                Style = (Style)Application.Current.Resources["E12.1"]
            };

            var comment = new Label()
            {
                Text = LiteralsHelper.GetLiteral("AttachReportComment_Comment"),
                Style = (Style)Application.Current.Resources["E12.1"]
            };            

            var cce = new Editor()
            {
                Text = CC,
                Style = (Style)Application.Current.Resources["AreaStyle"],
                HeightRequest = 150
            };

            // The binding uses only a path with no Source, so it resolves "Comments" on the
            // BindingContext the editor inherits from this control, not on this control's own
            // Comments property.
            cce.SetBinding(Editor.TextProperty, nameof(Comments));

            var ccMail = new ExtendedEntry()
            {
                Style = (Style)Application.Current.Resources["PrincipalEntryStyle"],
                LeftPadding = 20,
                HasBorder = false
            };

            // Resolves "CC" the same way, against the inherited BindingContext.
            ccMail.SetBinding(Entry.TextProperty, nameof(CC));

            var btnSend = new Button()
            {
                Text = LiteralsHelper.GetLiteral("AttachReportComment_RequestAproval"),
                Font = Font.SystemFontOfSize(NamedSize.Medium),
                Style = (Style)Application.Current.Resources["E8.2"],
            };                        

            var btnCancel = new Button()
            {
                Text = LiteralsHelper.GetLiteral("AttachReportComment_Cancel"),
                Font = Font.SystemFontOfSize(NamedSize.Medium),
                Style = (Style)Application.Current.Resources["E8.2"],
            };

            // Execute is called with a null parameter and without checking CanExecute, so the host
            // must set the command before the user can press this button.
            btnCancel.Clicked += (s, e) =>
            {
                ShowReportCommentCommand.Execute(null);
            };

            btnSend.Clicked += (s, e) =>
            {
                SendReportCommand.Execute(null);                
            };

            // The order of the children sets the on-screen order: each label comes directly above
            // its input, and the buttons come last.
            var stackButtons = new StackLayout()
            {
                Children = { cc, ccMail, comment, cce, btnSend, btnCancel },
                Orientation = StackOrientation.Vertical,
                Spacing = 10,
                Padding = new Thickness(2, 2, 2, 2)
            };

            // The ScrollView lets the form scroll when its content is taller than the frame's 80%
            // height.
            var scrollViewStatistics = new ScrollView()
            {
                Content = stackButtons
            };

            var formStatistics = new Frame()
            {
                Content = scrollViewStatistics,
                BackgroundColor = Color.FromHex("F5F5F5"),
                Opacity = 1
            };

            var transparentBackground = new StackLayout()
            {
                BackgroundColor = Color.Gray,
                Opacity = 0.5,
                GestureRecognizers =
                {
                    new TapGestureRecognizer
                    {
                        // Tapping the dimmed area outside the form has the same effect as Cancel.
                        Command  = new Command(() =>
                        {
                            ShowReportCommentCommand.Execute(null);
                        })
                    }
                }
            };

            // The background is added first so that the frame, added next, is drawn above it, and
            // every tap outside the frame lands on this layer.
            base.Children.Add(transparentBackground,
                Constraint.RelativeToParent((parent) => { return 0; }),
                Constraint.RelativeToParent((parent) => { return 0; }),
                Constraint.RelativeToParent((parent) => { return System.Convert.ToInt32(parent.Width); }),
                Constraint.RelativeToParent((parent) => { return System.Convert.ToInt32(parent.Height); })
            );
            
            // These constraints work out to x = 0.1·W and y = 0.1·H, with a size of 0.8·W by
            // 0.8·H. For example, a 400×800 parent gives x 40, y 80, width 320 and height 640.
            // Convert.ToInt32 rounds each value to a whole number.
            base.Children.Add(formStatistics,
                Constraint.RelativeToParent((parent) => { return System.Convert.ToInt32(((parent.Width) - (parent.Width * 0.8)) / 2); }),
                Constraint.RelativeToParent((parent) => { return System.Convert.ToInt32(((parent.Height) - (parent.Height * 0.8)) / 2); }),
                Constraint.RelativeToParent((parent) => { return System.Convert.ToInt32((parent.Width) * 0.8); }),
                Constraint.RelativeToParent((parent) => { return System.Convert.ToInt32(((parent.Height) * 0.8)); })
                );
        }
    }
}
