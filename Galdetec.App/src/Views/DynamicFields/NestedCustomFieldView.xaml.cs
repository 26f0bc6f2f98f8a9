/*
 * Shows a chain of dynamic field views built from the path of the bound
 * NestedCustomFieldViewModel, and rebuilds that chain whenever the model raises AddNewNode. Views
 * come from a factory resolved from the container handed to SetContainer. List and web-service
 * nodes receive this view as their nested-field service, so their item selections flow back to the
 * model through OnNodeItemSelected.
 */
using Autofac;
using Galdetec.App.Core.Infrastructure.Ioc;
using Galdetec.App.Interfaces;
using Galdetec.App.ViewModels.DynamicFields;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Galdetec.App.Views.DynamicFields
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NestedCustomFieldView : DynamicFieldView, IContainerHost, INestedCustomFieldService
    {
        private IDynamicFieldViewFactory _dynamicFieldViewFactory;
        private NestedCustomFieldViewModel _context;

        public NestedCustomFieldView()
        {
            InitializeComponent();
            Bootstrapper.InjectContainerToHost(this);
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            if (BindingContext is NestedCustomFieldViewModel context)
            {
                // Detaching from the previous model before attaching to the new one keeps each
                // model to a single handler, even when the same model is bound twice.
                if (_context != null) _context.AddNewNode -= AddNewNode;
                _context = context;
                _context.AddNewNode -= AddNewNode;
                _context.AddNewNode += AddNewNode;
            }

            // A binding context of another type keeps the earlier model and redraws from it.
            if (_context == null)
            {
                return;
            }

            var pathNodes = _context.GetDynamicFieldViewModelsPath();
            AddNewNode(pathNodes);
        }

        private void AddNewNode(IEnumerable<DynamicFieldViewModel> path)
        {
            // Each call rebuilds the whole stack: a three-node path gives three views, with the
            // second and third showing NestedIcon.
            NestedFields.Children.Clear();
            for (int i = 0; i < path.Count(); i++)
            {
                AddEventsToViewModel(path.ElementAt(i));
                var dynamicFieldView = _dynamicFieldViewFactory.CreateView(path.ElementAt(i));
                // The first node is the root, so it gets no nested marker.
                if (i > 0)
                {
                    // A view without a NestedIcon element returns null here and is left unchanged.
                    var nested = dynamicFieldView.FindByName<Label>("NestedIcon");
                    if (nested != null)
                    {
                        nested.IsVisible = true;
                    }
                }
                NestedFields.Children.Add(dynamicFieldView);
            }
        }

        private void AddEventsToViewModel(DynamicFieldViewModel pathNode)
        {
            if (pathNode is ListDynamicFieldViewModel listDynamicFieldViewModel)
            {
                listDynamicFieldViewModel.SetNestedCustomFieldService(this);
            }

            if (pathNode is WebServiceDynamicFieldViewModel webServiceDynamicFieldViewModel)
            {
                webServiceDynamicFieldViewModel.SetNestedCustomFieldService(this);
            }
        }

        void IContainerHost.SetContainer(IContainer container)
        {
            _dynamicFieldViewFactory = container.Resolve<IDynamicFieldViewFactory>();
        }

        public void OnNodeItemSelected(int selectedItemId, int customFieldId)
        {
            // Relies on a NestedCustomFieldViewModel having been bound already.
            _context.OnNodeItemSelected(selectedItemId, customFieldId);
        }
    }
}
