/*
 * Maps a dynamic field view model to a new view by testing its runtime type against a fixed chain
 * of view model types, then binds the view to it. The first matching test wins. A view model
 * deriving from an earlier-tested type therefore gets that type's view, even if a later test would
 * also match. A null or unmatched view model yields null, and no BindingContext is set.
 */
namespace Galdetec.App.Views
{
    using Galdetec.App.ViewModels.DynamicFields;
    using Galdetec.App.Views.DynamicFields;

    public class DynamicFieldViewFactory : IDynamicFieldViewFactory
    {
        public DynamicFieldView CreateView(DynamicFieldViewModel viewModel)
        {
            // Stays null when none of the tests below matches.
            DynamicFieldView view = null;

            if (viewModel is TextDynamicFieldViewModel)
            {
                view = new TextDynamicFieldView();
            }
            else if (viewModel is FilterableTextDynamicFieldViewModel)
            {
                view = new FilterableTextDynamicFieldView();
            }
            else if (viewModel is DateDynamicFieldViewModel)
            {
                view = new DateDynamicFieldView();
            }
            else if (viewModel is DigitDynamicFieldViewModel)
            {
                view = new DigitDynamicFieldView();
            }
            else if (viewModel is NumberDynamicFieldViewModel)
            {
                view = new NumberDynamicFieldView();
            }
            else if (viewModel is BooleanDynamicFieldViewModel)
            {
                view = new BooleanDynamicFieldView();
            }
            else if (viewModel is ListDynamicFieldViewModel || viewModel is FilterableListDynamicFieldViewModel)
            {
                // Plain and filterable list view models share this one view type.
                view = new ListDynamicFieldView();
            }
            else if (viewModel is TableDynamicFieldViewModel)
            {
                view = new TableDynamicFieldView();
            }
            else if (viewModel is TableDynamicFieldReadOnlyViewModel)
            {
                view = new TableDynamicFieldReadOnlyView();
            }
            else if (viewModel is WebServiceDynamicFieldViewModel)
            {
                view = new WebServiceDynamicFieldView();
            }
            else if (viewModel is WebServiceListDynamicFieldViewModel)
            {
                view = new WebServiceListDynamicFieldView();
            }
            else if (viewModel is WebServiceListDynamicFieldReadOnlyViewModel)
            {
                view = new WebServiceListDynamicFieldReadOnlyView();
            }
            else if (viewModel is CombinedDynamicFieldViewModel)
            {
                view = new CombinedDynamicFieldView();
            }
            else if (viewModel is NestedCustomFieldViewModel)
            {
                view = new NestedCustomFieldView();
            }

            // The BindingContext is the view model itself, and the list views rely on this to find
            // a row by reference when its field is removed.
            if (view != null)
            {
                view.BindingContext = viewModel;
            }

            return view;
        }
    }
}
