/*
 * Builds a full-screen onboarding screen in code by layering a carousel of tutorial views, a dot
 * pager indicator and two buttons on a RelativeLayout. The carousel and the dots both bind to the
 * view model's Pages and CurrentPage, so the carousel's selected item is what drives the dots. The
 * indicator and the buttons are placed relative to the carousel's height, which is why the
 * carousel is added first. Both buttons push the page the view factory creates for
 * IdentityLoginViewModel.
 */
using System;
using Galdetec.App.Components;
using Galdetec.App.ViewModels;
using Galdetec.App.Views;
using Xamarin.Forms;

namespace Galdetec.App.Pages
{
    public class OnBoardingPage : ContentPage
    {
        RelativeLayout relativeLayout;
        private readonly Core.Views.IViewFactory _viewFactory;
        OnBoardingViewModel viewModel;

        public OnBoardingPage(Core.Views.IViewFactory viewFactory)
        {
            _viewFactory = viewFactory;
            // The "Pages" and "CurrentPage" binding paths set up below resolve against this view
            // model.
            viewModel = new OnBoardingViewModel();
            BindingContext = viewModel;

            NavigationPage.SetHasNavigationBar(this, false);
            relativeLayout = new RelativeLayout
            {
                BackgroundColor = Color.White,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            var carousel = CreatePagesCarousel();
            var pagerIndicatorContainer = CreatePagerIndicatorContainer();
            var bottomButtons = CreateBottomButtons();

            // The carousel fills the whole parent and is the reference for the other two children.
            relativeLayout.Children.Add(carousel, Constraint.RelativeToParent(parent => parent.X), Constraint.RelativeToParent(parent => parent.Y), Constraint.RelativeToParent(parent => parent.Width), Constraint.RelativeToParent(parent => parent.Height));
            // This is a strip 18 units tall whose top sits 100 units above the carousel's bottom,
            // so a carousel 640 tall puts it at y = 540.
            relativeLayout.Children.Add(pagerIndicatorContainer, Constraint.Constant(0), Constraint.RelativeToView(carousel, (parent, sibling) => sibling.Height - 100), Constraint.RelativeToParent(parent => parent.Width), Constraint.Constant(18));
            // The buttons start 52 units above the carousel's bottom, so a carousel 640 tall puts
            // them at y = 588, below the dots.
            relativeLayout.Children.Add(bottomButtons, Constraint.Constant(0), Constraint.RelativeToView(carousel, (parent, sibling) => sibling.Height - 52), Constraint.RelativeToParent(parent => parent.Width), Constraint.RelativeToParent(parent => parent.Height));

            Content = relativeLayout;
        }

        private Carousel CreatePagesCarousel()
        {
            var carousel = new Carousel
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                IndicatorStyle = Carousel.IndicatorStyleEnum.Dots,
                ItemTemplate = new DataTemplate(typeof(TutorialView))
            };
            carousel.SetBinding(Carousel.ItemsSourceProperty, "Pages");
            // The binding is two-way so that swiping writes CurrentPage back to the view model,
            // where the indicator binding reads it.
            carousel.SetBinding(Carousel.SelectedItemProperty, "CurrentPage", BindingMode.TwoWay);

            return carousel;
        }

        View CreatePagerIndicatorContainer()
        {
            return new StackLayout
            {
                Children = {
                   CreatePagerIndicators()
                }
            };
        }

        View CreatePagerIndicators()
        {
            var indicatorDots = new PagerIndicatorDots
            {
                DotSize = 10,
                DotColor = (Color)Application.Current.Resources["PrincipalColor"]
            };
            indicatorDots.SetBinding(PagerIndicatorDots.ItemsSourceProperty, "Pages");
            indicatorDots.SetBinding(PagerIndicatorDots.SelectedItemProperty, "CurrentPage");
            return indicatorDots;
        }

        View CreateBottomButtons()
        {
            // Each tap asks the factory for a new login page and pushes it, so repeated taps stack
            // repeated pages.
            var buttonLoginView = new Button { Text = Galdetec.App.Resources.AppResources.LoginPage_Login, Style = (Style)Application.Current.Resources["AcceptButtonStyle"], Command = new Command(async (obj) => { await Navigation.PushAsync(_viewFactory.CreatePage<IdentityLoginViewModel>()); }) };
            var buttonSkipPresentationView = new Button { Text = Galdetec.App.Resources.AppResources.Tutorial_Skip, Style = (Style)Application.Current.Resources["AcceptButtonStyle"], Command = new Command(async (obj) => { await Navigation.PushAsync(_viewFactory.CreatePage<IdentityLoginViewModel>()); }), StyleId = "btnSkipPresentation" };
            // This single-cell grid holds only the login button.
            Grid grid = new Grid { ColumnSpacing = 0 };
            grid.RowDefinitions.Add(new RowDefinition());
            grid.ColumnDefinitions.Add(new ColumnDefinition());
            grid.Children.Add(buttonLoginView, 0, 0);

            var bottomStackLayout = new StackLayout { Style = (Style)Application.Current.Resources["StackLayoutMarginButtonWp"] };
            bottomStackLayout.Children.Add(grid);
            // The skip button is stacked below the login grid.
            bottomStackLayout.Children.Add(buttonSkipPresentationView);
            return bottomStackLayout;
        }
    }
}
