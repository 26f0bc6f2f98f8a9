/*
 * Setting the attached CornerRadius on any element adds exactly one instance of this routing
 * effect to that element, and the effect resolves by the name given to the base constructor.
 */
using System.Linq;
using Xamarin.Forms;

namespace Galdetec.App.Effects
{
    /// <summary>
    /// effects:RoundCornersEffect.CornerRadius="n" attaches this effect, which a platform effect
    /// registered as "Galdetec.RoundCornersEffect" draws with that radius.
    /// </summary>
    public class RoundCornersEffect : RoutingEffect
    {
        /// <summary>
        /// The change handler runs only when the value differs from the old one, so setting 0 on a
        /// fresh element adds no effect.
        /// </summary>
        public static readonly BindableProperty CornerRadiusProperty =
            BindableProperty.CreateAttached("CornerRadius", typeof(int), typeof(RoundCornersEffect), 0, propertyChanged: OnCornerRadiusChanged);

        public RoundCornersEffect() : base("Galdetec.RoundCornersEffect")
        {
        }

        public static int GetCornerRadius(BindableObject view)
        {
            return (int)view.GetValue(CornerRadiusProperty);
        }

        public static void SetCornerRadius(BindableObject view, int value)
        {
            view.SetValue(CornerRadiusProperty, value);
        }

        private static void OnCornerRadiusChanged(BindableObject bindable, object oldValue, object newValue)
        {
            // The check stops a second set from adding a duplicate. A later change, including back
            // to 0, never removes the effect, and bindables that are not Elements are ignored.
            if (bindable is Element element && !element.Effects.OfType<RoundCornersEffect>().Any())
            {
                element.Effects.Add(new RoundCornersEffect());
            }
        }
    }
}
