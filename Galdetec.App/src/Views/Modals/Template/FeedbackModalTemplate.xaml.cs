/*
 * Builds feedback modal content with a title label and a body label set from their
 * ModalItemProperty values, then one image per entry in the images list, added to imagesLayout in
 * list order.
 */
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Galdetec.App.Views.Modals.Template
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FeedbackModalTemplate : StackLayout
    {
        public FeedbackModalTemplate(ModalItemProperty title, ModalItemProperty body, List<ModalItemProperty> images)
        {
            InitializeComponent();
            HelperModal.SetModalItemProperty(titleLabel, title);
            HelperModal.SetModalItemProperty(bodyLabel, body);

            // An empty list leaves imagesLayout without icons, and a null list throws here.
            foreach (var image in images)
            {
                Image icon = new Image()
                {
                    Aspect = Aspect.AspectFit,
                    HeightRequest = 50,
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                };
                HelperModal.SetModalItemProperty(icon, image);
                imagesLayout.Children.Add(icon);
            }
        }
    }
}
