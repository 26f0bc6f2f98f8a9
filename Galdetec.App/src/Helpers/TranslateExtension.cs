using System;
using Galdetec.App.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Galdetec.App
{
    /// <summary>
    /// {i18n:Translate Text=Key}: the literal for Key, read where the code reads every literal.
    /// </summary>
    [ContentProperty(nameof(Text))]
    public class TranslateExtension : IMarkupExtension<string>
    {
        public string Text { get; set; }

        public string ProvideValue(IServiceProvider serviceProvider)
        {
            return LiteralsHelper.GetLiteral(Text);
        }

        object IMarkupExtension.ProvideValue(IServiceProvider serviceProvider)
        {
            return ProvideValue(serviceProvider);
        }
    }
}
