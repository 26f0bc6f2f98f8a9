/*
 * Gives each entry of DynamicFieldsValuesList a two-label row: a ReadOnlyActionableComponent whose
 * left and right texts bind to the entry's LeftString and RightString, with styles picked by
 * resource key.
 */
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Galdetec.App.Pages
{
    public partial class AdvanceDetailPage : GaldetecBaseContentPage
    {
        /// <summary>
        /// Called from the constructor once the XAML is loaded.
        /// </summary>
        private void SetDynamicFieldsValuesListItemTemplate()
        {
            // The factory runs once per cell the list builds, so each cell gets its own component
            // instance.
            DynamicFieldsValuesList.ItemTemplate = new DataTemplate(() => {
                // Create an ReadOnlyActionableComponent from XAML
                var readOnlyActionableComponentDataTemplate = new DataTemplate(typeof(Components.ReadOnlyActionableComponent));
                // Use dynamic resources to reduce scope of styling info
                var readOnlyActionableComponent = (Components.ReadOnlyActionableComponent)readOnlyActionableComponentDataTemplate.CreateContent();
                readOnlyActionableComponent.SetDynamicResource(Components.ReadOnlyActionableComponent.BaseStackLayoutStyleProperty, "ReadOnlyActionableInnerGridStyle");
                // The binding path is resolved against whichever entry becomes the cell's binding
                // context.
                readOnlyActionableComponent.SetBinding(Components.ReadOnlyActionableComponent.LeftLabelProperty, "LeftString");
                // The style is looked up by key and tracks later resource changes.
                readOnlyActionableComponent.SetDynamicResource(Components.ReadOnlyActionableComponent.LeftLabelStyleProperty, "Body1BlackLeft");
                readOnlyActionableComponent.SetBinding(Components.ReadOnlyActionableComponent.RightLabelProperty, "RightString");
                readOnlyActionableComponent.SetDynamicResource(Components.ReadOnlyActionableComponent.RightLabelStyleProperty, "Body1GrayRight");
                // The component is wrapped in a ViewCell because the template must return a cell.
                return new ViewCell { View = readOnlyActionableComponent };
            });
        }
    }
}
