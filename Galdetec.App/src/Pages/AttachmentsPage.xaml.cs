/*
 * Shows or hides a Select and a Delete item in the page's secondary toolbar menu in response to
 * MessagingCenter messages received while the page is visible. OnAppearing clears the toolbar and
 * subscribes the four handlers, and OnDisappearing unsubscribes them, so items appear only after a
 * Show message. Each item is tagged with a StyleId, which the add handlers check to avoid
 * duplicates and the remove handlers use to find it. Item commands come from the
 * AttachmentsViewModel held in BindingContext.
 */
namespace Galdetec.App.Pages
{
    using System;
    using System.Linq;

    using Galdetec.App.Helpers;
    using Galdetec.App.ViewModels;

    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AttachmentsPage : GaldetecBaseContentPage
    {
        public AttachmentsPage()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// StyleId tags that mark the toolbar items as this page's own, so handlers can detect and
        /// locate them.
        /// </summary>
        private readonly string AttachSelectItem = "AttachSelectItem";
        private readonly string AttachDeleteItem = "AttachDeleteItem";

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Clearing means the toolbar starts empty on every appearance, so items from an
            // earlier visit never linger.
            this.ToolbarItems.Clear();

            // Messages must be sent with object as the sender type argument to reach these
            // handlers.
            MessagingCenter.Subscribe<object>(this, "ShowSelectItem", this.AddSelectItemToToolbar);
            MessagingCenter.Subscribe<object>(this, "ShowDeleteItem", this.AddDeleteItemToToolbar);

            MessagingCenter.Subscribe<object>(this, "HideSelectItem", this.RemoveSelectItemToolbar);
            MessagingCenter.Subscribe<object>(this, "HideDeleteItem", this.RemoveDeleteItemToolbar);
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Pairs with the subscriptions in OnAppearing, so a hidden page stops reacting to
            // toolbar messages.
            MessagingCenter.Unsubscribe<object>(this, "ShowSelectItem");
            MessagingCenter.Unsubscribe<object>(this, "ShowDeleteItem");

            MessagingCenter.Unsubscribe<object>(this, "HideSelectItem");
            MessagingCenter.Unsubscribe<object>(this, "HideDeleteItem");
        }

        private void AddSelectItemToToolbar(object obj)
        {
            // If BindingContext is null or not an AttachmentsViewModel, nothing is added, since
            // the item's command comes from it.
            var context = this.BindingContext as AttachmentsViewModel;

            if (context != null && !this.ToolbarItems.Any(i => i.StyleId == this.AttachSelectItem))
            {
                this.ToolbarItems.Add(this.GetSelectItem(context));
            }
        }

        private void RemoveSelectItemToolbar(object obj)
        {
            // A Hide message with no matching item present does nothing, so repeated Hide messages
            // are harmless.
            var toolbarSelectItem = this.ToolbarItems.FirstOrDefault(i => i.StyleId == this.AttachSelectItem);

            if (toolbarSelectItem != null)
            {
                this.ToolbarItems.Remove(toolbarSelectItem);
            }
        }

        private void AddDeleteItemToToolbar(object obj)
        {
            var context = this.BindingContext as AttachmentsViewModel;

            if (context != null && !this.ToolbarItems.Any(i => i.StyleId == this.AttachDeleteItem))
            {
                this.ToolbarItems.Add(this.GetDeleteItem(context));
            }
        }

        private void RemoveDeleteItemToolbar(object obj)
        {
            var toolbarDeleteItem = this.ToolbarItems.FirstOrDefault(i => i.StyleId == this.AttachDeleteItem);

            if (toolbarDeleteItem != null)
            {
                this.ToolbarItems.Remove(toolbarDeleteItem);
            }
        }

        private ToolbarItem GetSelectItem(AttachmentsViewModel context)
        {
            // The command is copied from the view model when the item is built, so a later
            // BindingContext change leaves existing items unchanged.
            return new ToolbarItem
            {
                StyleId = this.AttachSelectItem,
                IsDestructive = true,
                Text = LiteralsHelper.GetLiteral("ManualExpensePage_Select"),
                Icon = new FileImageSource { File = "attach.png" },
                Order = ToolbarItemOrder.Secondary,
                Command = context.SelectImagesCommand,
                Parent = this.Parent,
            };
        }

        private ToolbarItem GetDeleteItem(AttachmentsViewModel context)
        {
            // Same shape as GetSelectItem but with delete text, trash icon and DeleteCommand.
            return new ToolbarItem
                {
                    StyleId = this.AttachDeleteItem,
                    IsDestructive = true,
                    Text = LiteralsHelper.GetLiteral("SavedReportsPage_Delete"),
                    Icon = new FileImageSource { File = "trash.png" },
                    Order = ToolbarItemOrder.Secondary,
                    Command = context.DeleteCommand,
                    Parent = this.Parent,
                };
        }
    }
}
