/*
 * Supplies the onboarding screen with three fixed tutorial pages, built in the constructor. Each
 * page shares the same header image and white background, takes a localized title and body from
 * AppResources, and has its own picture. CurrentPage starts at the first page and later changes
 * only through its setter, which raises a change notice only when the value differs.
 */
using System.Collections.Generic;
using System.Linq;
using Galdetec.App.Core.ViewModels;
using Galdetec.App.Resources;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Galdetec.App.ViewModels
{
    public class OnBoardingViewModel : BaseViewModel
    {
		private IEnumerable<TutorialViewModel> _pages;
		public IEnumerable<TutorialViewModel> Pages
		{
			get => _pages;
			set
			{
				if (Equals(Pages, value)) return;
				_pages = value; OnPropertyChanged("Pages");
			}
		}
		private TutorialViewModel _currentPage;
		public TutorialViewModel CurrentPage
		{
			get => _currentPage;
			set
			{
				if (Equals(_currentPage, value)) return;
				_currentPage = value; OnPropertyChanged("CurrentPage");
			}
		}

		public OnBoardingViewModel()
		{
			// The order of this list sets the order of the pages: slide 1, then slide 2, then
			// slide 3.
			Pages = new List<TutorialViewModel>
			{
				new TutorialViewModel
				{
					ImageHeader = "logo_tutorial.png", Title = AppResources.Tutorial_Slide1_Title, Body = AppResources.Tutorial_Slide1,
					Background = Color.White,
					ImageSource = "image_1.png"
				},
				new TutorialViewModel
				{
					ImageHeader = "logo_tutorial.png", Title = AppResources.Tutorial_Slide2_Title, Body = AppResources.Tutorial_Slide2,
					Background = Color.White,
					ImageSource = "image_2.png"
				},
				new TutorialViewModel
				{
					ImageHeader = "logo_tutorial.png", Title = AppResources.Tutorial_Slide3_Title, Body = AppResources.Tutorial_Slide3,
					Background = Color.White,
					ImageSource = "image_3.png"
				}

			};
			// Pages always holds three items at this point, so First() finds an element.
			CurrentPage = Pages.First();
		}
	}
}
