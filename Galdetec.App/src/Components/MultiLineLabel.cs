/*
 * A Label with a MaxLines value, 1 by default, that raises property-changed only when the value
 * differs.
 */
using Xamarin.Forms;

namespace Galdetec.App.Components
{
    public class MultiLineLabel : Label
    {
        private int _maxLines;

        public MultiLineLabel()
        {
            MaxLines = 1;
        }

        
        public int MaxLines { 
            get
            { 
                return _maxLines;
            }
            set
            { 
                if (_maxLines == value)
                    return;

                _maxLines = value; 
                OnPropertyChanged(); 
            } 
        }
    }
}
