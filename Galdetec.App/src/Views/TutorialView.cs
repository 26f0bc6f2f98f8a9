/*
 * Builds a card that stacks a header image, a bold title, grey body text and a large image from
 * top to bottom. Each image, text and the card's background color come from bindings on the
 * binding context, which is not set here.
 */
using Xamarin.Forms;
using Xamarin.Forms.PancakeView;

namespace Galdetec.App.Views
{
    public class TutorialView : ContentView
    {
        public TutorialView()
        {
            // White is only the starting color; the Background binding below replaces it once the
            // binding context provides a value.
            BackgroundColor = Color.White;

            var image = new Image { Aspect = Aspect.AspectFit, HeightRequest = 40 };

            var titleLabel =
                new Label
                {
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Start,
                    TextColor = Color.FromHex("#2799c1"),
                    FontAttributes = FontAttributes.Bold,
                    FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label))
                };

            var bodyLabel =
                new Label
                {
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Start,
                    TextColor = Color.FromHex("#999999"),
                    FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label))
                };

            // At 240 this image is six times the header's 40, so it takes most of the card's
            // height.
            var arrow = new Image { Aspect = Aspect.AspectFit, HeightRequest = 240 };

            // Binding paths are plain strings, so a misspelled or missing property leaves its
            // element blank without a compile error.
            image.SetBinding(Image.SourceProperty, "ImageHeader");
            arrow.SetBinding(Image.SourceProperty, "ImageSource");
            bodyLabel.SetBinding(Label.TextProperty, "Body");
            titleLabel.SetBinding(Label.TextProperty, "Title");
            this.SetBinding(ContentView.BackgroundColorProperty, "Background");

            Content = new StackLayout
            {
                Spacing = 20,
                Padding = new Thickness(20, 20, 20, 20),
                Children =
                {
                    image,
                    titleLabel,
                    bodyLabel,
                    arrow
                }
            };
        }        
    }
}
