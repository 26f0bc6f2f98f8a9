/*
 * A Xamarin.Forms list cell whose content is built from its paired XAML markup by
 * InitializeComponent.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace Galdetec.App.Views.Filters {
    public partial class MultiSelectionItemView : ViewCell {
        public MultiSelectionItemView() {
            InitializeComponent();
        }
    }
}
