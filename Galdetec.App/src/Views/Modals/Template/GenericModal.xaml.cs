/*
 * Builds a modal layout from optional descriptors, showing the image, title and body only when
 * each is supplied and adding one control per button entry. Every element gets its settings
 * through SetModalItemProperty.
 */
using Galdetec.App.Views.Modals;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Galdetec.App.Views.Modals.Template
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class GenericModal : Grid
	{
		public GenericModal(ModalItemProperty image = null,
		                    ModalItemProperty title = null,
		                    ModalItemProperty body = null,
		                    ModalButtonsItemProperty buttonsInfo = null)
		{
			InitializeComponent();

			// A null descriptor hides its element, but SetModalItemProperty is still called with
			// that null.
			topImage.IsVisible = image != null;
			topImage.SetModalItemProperty(image);

			titleLabel.IsVisible = title != null;
			titleLabel.SetModalItemProperty(title);

			bodyLabel.IsVisible = body != null;
			bodyLabel.SetModalItemProperty(body);

			// A null buttonsInfo or null Buttons list adds no controls.
			if (buttonsInfo?.Buttons != null)
				foreach (var b in buttonsInfo.Buttons)
				{
					switch (b.ModalItemType)
					{
						case ModalItemTypeEnum.Label:
							buttonsStacklayout.Children.Add(new Label().SetModalItemProperty(b));
							break;
						case ModalItemTypeEnum.Editor:
							buttonsStacklayout.Children.Add(new Editor().SetModalItemProperty(b));
							break;
						// ExtendedEntry and any unlisted type fall through and are built as a
						// Button.
						case ModalItemTypeEnum.Button:
						case ModalItemTypeEnum.ExtendedEntry:
						default:
							buttonsStacklayout.Children.Add(new Button().SetModalItemProperty(b));
							break;
					}
				}
		}
    }
}
