/*
 * Shows the first-synchronization page, where each advice (image, title, optional text) replaces
 * the last with a fade-out and fade-in. The constructor hides the back button and navigation bar
 * and hands the page to the bootstrapper. SetContainer resolves the image downloader from an
 * Autofac container. When a FirstSynchronizationViewModel becomes the binding context, the page
 * sets itself as that view model's advice handler, so SetNextAdviceElement can be called on it.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using Autofac;
using Galdetec.App.Components;
using Galdetec.App.Core;
using Galdetec.App.Core.Infrastructure.Ioc;
using Galdetec.App.Managers.Interfaces;
using Galdetec.App.ViewModels;
using Xamarin.Forms;
using ContentPage = Galdetec.App.Core.BaseContentPage;

namespace Galdetec.App.Pages
{
	public partial class FirstSynchronizationPage : ContentPage, IAdvicesHandler, IContainerHost
	{
		private IImageDownloaderManager _imagedownloaderManager;


		#region CONSTRUCTOR

        public FirstSynchronizationPage()
        {
	        InitializeComponent();

	        NavigationPage.SetHasBackButton(this, false);
        	// The navigation bar is hidden only when Navigation is non-null at construction.
        	if (Navigation != null) {
        		NavigationPage.SetHasNavigationBar(this, false);
        	}
	        
	        Bootstrapper.InjectContainerToHost(this);
        }

        public void SetContainer(IContainer container)
        {
	        // Until this runs the manager is null, and the download below throws inside its try,
	        // keeping the old image.
	        _imagedownloaderManager = container.Resolve<IImageDownloaderManager>();
        }


        #endregion


        #region OVERRIDE

        protected override void OnBindingContextChanged()
		{
			base.OnBindingContextChanged();

			if(BindingContext is FirstSynchronizationViewModel)
			{
				(BindingContext as FirstSynchronizationViewModel).AdviceHandler = this;
			}
		}

		#endregion


		#region IAdvicesHandler

		public async Task SetNextAdviceElement(string imageUrl, string title, string text) {
			// A null Source means no image has been shown yet, so the grid starts hidden and skips
			// the fade-out.
			if (this.adviceImage.Source != null) {
				this.adviceGrid.Opacity = 1;
				await this.adviceGrid.FadeTo(0, 400);
			} else {
				this.adviceGrid.Opacity = 0;
			}


			try {
				var imageAsByteArray = await _imagedownloaderManager.GetImageAsByteArray(imageUrl);

				// The factory builds a fresh stream over the same bytes each time the source is
				// read.
				this.adviceImage.Source = ImageSource.FromStream(() => new MemoryStream(imageAsByteArray));
			} catch (Exception) {
				// An unreachable host leaves the image shown before; the texts still change.
			}
			
			this.labelTitle.Text = title;
			this.labelText.Text = text;
			(this.labelText.Parent as StackLayout).IsVisible = !string.IsNullOrEmpty(text);

			// Polls every 20 ms, with no timeout, until the image has loaded.
			while (this.adviceImage.IsLoading) {
				await Task.Delay(20);
			}
			
			await this.adviceGrid.FadeTo(1, 400);
		}

		#endregion
	}
}
