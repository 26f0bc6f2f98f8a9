/*
 * Splits cell setup into a one-time InitializeCell, called from PrepareCell, and SetupCell for
 * each binding context. PrepareCell must run first; after it, each binding context change calls
 * SetupCell(true).
 */
using Xamarin.Forms;

namespace Galdetec.App.Components
{
    public abstract class FastCell : ViewCell
    {
        bool _isInitialized;

        public object OriginalBindingContext;

        public bool IsInitialized { 
            get { return _isInitialized; }
            private set {
                if (_isInitialized == value)
                    return;
                _isInitialized = value;
                OnPropertyChanged();
        }}

        public void PrepareCell()
		{
			InitializeCell();

			if (BindingContext != null)
				SetupCell(false);

			IsInitialized = true;
		}

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            // Binding context changes before PrepareCell are ignored; PrepareCell handles the
            // context it finds.
            if(IsInitialized)
                SetupCell(true);
        }

        protected abstract void InitializeCell();
        protected abstract void SetupCell(bool isRecycled);

		public static IFastCellCache Cache { get; set; }
    }
}
