using Xamarin.Forms;

namespace Galdetec.App.Components
{
    /// <summary>
    /// Label whose platform renderer applies LineSpacing as a line-height multiplier.
    /// </summary>
    public class ExtendedLabel : Label
    {
        public static readonly BindableProperty LineSpacingProperty =
            BindableProperty.Create(nameof(LineSpacing), typeof(double), typeof(ExtendedLabel), 0d);

        public double LineSpacing
        {
            get { return (double)GetValue(LineSpacingProperty); }
            set { SetValue(LineSpacingProperty, value); }
        }
    }
}
