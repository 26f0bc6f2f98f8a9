using Galdetec.App.ViewModels.DynamicFields;

namespace Galdetec.App.Views
{
    /// <summary>
    /// Creates the input view for a dynamic field view model.
    /// </summary>
    public interface IDynamicFieldViewFactory
    {
        DynamicFieldView CreateView(DynamicFieldViewModel viewModel);
    }
}
