/*
 * Turns an image into an interactive crop selector: the image is shown with a movable, resizable
 * rectangle over it, and the area outside the rectangle is dimmed. Overlay boxes are kept as
 * children at fixed indices, and SetBounds lays them out from the crop fields _xCoord, _yCoord,
 * _cropWidth and _cropHeight. Touch input flows into OnTouchEvent, where TouchInCrop classifies
 * the touch-down point. MoveBox or the Grow methods then adjust the crop fields, and SetBounds
 * redraws. The image size and crop rectangle are published through the bindable Dimensions
 * property.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using Galdetec.App.Enum;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Galdetec.App.Components
{
    /// <summary>
    /// The child order is fixed and every index-based layout and colour loop depends on it. Index 0
    /// is the image container, 1-4 are the dimming strips (top, bottom, left, right) and 5-8 are
    /// the one-unit border lines. The remaining boxes are the handle squares: 9-12 are the corners
    /// and 13-16 are the edge midpoints.
    /// </summary>
    public class ImageCropper : AbsoluteLayout
    {
        /// <summary>
        /// Any move whose absolute delta is at or below this threshold is ignored by the Grow
        /// methods.
        /// </summary>
        private const double Precision = 0.0099999997764825821d;
        private readonly Image _image;
        private readonly StackLayout _imageContainer;
        /// <summary>
        /// The crop origin is stored relative to the image's top-left corner; SetBounds adds
        /// _image.X and _image.Y when it places the overlays.
        /// </summary>
        private double _xCoord;
        private double _yCoord;
        private double _cropWidth;
        private double _cropHeight;
        /// <summary>
        /// Serves both as the side length of each handle square and as the base child index of the
        /// handles, so changing its value also shifts which children get positioned.
        /// </summary>
        private const int TouchSize = 10;
        /// <summary>
        /// Set on touch-down by TouchInCrop and kept through every following move event until
        /// touch-up resets it to None.
        /// </summary>
        private LineTouch _currentMovement;
        private bool _allowChangeWidthHeight;
        /// <summary>
        /// Stays true until the first parameterless SetBounds call, which initializes the crop
        /// coordinates once and then clears this flag.
        /// </summary>
        private bool _initValues = true;
        /// <summary>
        /// Starts at 30, although TouchTolerance defaults to 10. It follows the tolerance only once
        /// TouchTolerance is set to a different value, because the setter ignores an equal value.
        /// </summary>
        private double _touchMargin = 30;
        /// <summary>
        /// These minimums are enforced only by the Grow methods, which reject a resize that would
        /// shrink the crop below them; MoveBox does not change the size.
        /// </summary>
        private int _minCropWidth = 100;
        private int _minCropHeight = 100;
        public int MinCropWidth
        {
            get => _minCropWidth;
            set
            {
                if (_minCropWidth == value)
                    return;
                _minCropWidth = value;
                OnPropertyChanged(nameof(MinCropWidth));
            }
        }

        public int MinCropHeight
        {
            get => _minCropHeight;
            set
            {
                if (_minCropHeight == value)
                    return;
                _minCropHeight = value;
                OnPropertyChanged(nameof(MinCropHeight));
            }
        }
        
        public Image Image => _image;

        public bool AllowChangeWidthHeight
        {
            get => _allowChangeWidthHeight;
            set
            {
                if (_allowChangeWidthHeight == value)
                    return;
                _allowChangeWidthHeight = value;
                OnPropertyChanged(nameof(AllowChangeWidthHeight));
            }
        }

        public double XCoord => _xCoord;

        public LineTouch CurrentMovement => _currentMovement;

        public double TouchMargin
        {
            get => _touchMargin;
            set
            {
                if (_touchMargin == value)
                    return;
                _touchMargin = value;
                OnPropertyChanged(nameof(TouchMargin));
            }
        }

        public double YCoord => _yCoord;

        public double CropWidth
        {
            get => _cropWidth;
            set
            {
                if (_cropWidth == value)
                    return;
                // On the first assignment, SetBounds() runs InitCoords before the new width is
                // stored, so the initial square does not overwrite the value. For example, setting
                // CropWidth = 200 on a fresh control first makes a default square, then widens it
                // to 200 and redraws.
                if (_initValues)
                    SetBounds();
                _cropWidth = value;
                OnPropertyChanged(nameof(CropWidth));
                SetBounds();
            }
        }

        public double CropHeight
        {
            get => _cropHeight;
            set
            {
                if (_cropHeight == value)
                    return;
                // Follows the same first-use order as CropWidth, so the initial square is created
                // before the assigned height replaces its height.
                if (_initValues)
                    SetBounds();
                _cropHeight = value;
                OnPropertyChanged(nameof(CropHeight));
                SetBounds();
            }
        }

        public ImageSource ImageSource
        {
            get => _image.Source;
            set
            {
                if (Equals(ImageSource, value))
                    return;
                _image.Source = value;
                OnPropertyChanged(nameof(ImageSource));
            }
        }

        private Color _shadowColor;

        public Color ShadowColor
        {
            get => _shadowColor;
            set
            {
                if (_shadowColor == value)
                    return;
                _shadowColor = value;
                OnPropertyChanged(nameof(ShadowColor));
                // Indices 1-4 are the four dimming strips, so this loop requires InitBoxes to have
                // run first.
                for (int i = 1; i < 5; i++)
                {
                    Children[i].BackgroundColor = value;
                }
            }
        }

        private Color _borderColor;

        public Color CropBorderColor
        {
            get => _borderColor;
            set
            {
                if (_borderColor == value)
                    return;
                _borderColor = value;
                OnPropertyChanged(nameof(CropBorderColor));
                // Indices 5-8 are the four thin border lines around the crop area.
                for (int i = 5; i < 9; i++)
                {
                    Children[i].BackgroundColor = value;
                }
            }
        }

        private Color _touchesColor;

        public Color TouchesColor
        {
            get => _touchesColor;
            set
            {
                if (_touchesColor == value)
                    return;
                _touchesColor = value;
                OnPropertyChanged(nameof(TouchesColor));
                // When AllowChangeWidthHeight is false, only children 9-12 (the corner squares)
                // are recoloured; when it is true, children 13-16 (the midpoint squares) are
                // included as well.
                for (int i = 9, end = AllowChangeWidthHeight ? 17 : 13; i < end; i++)
                {
                    Children[i].BackgroundColor = value;
                }
            }
        }

        /// <summary>
        /// When a readable stream arrives through the bindable Source, it becomes the image source.
        /// The factory lambda returns that same stream instance every time it is invoked, and null
        /// or unreadable streams are ignored.
        /// </summary>
        private static void OnPropertyChanged(BindableObject bindable, Stream oldValue, Stream newValue)
        {
            if (bindable is ImageCropper cropper && newValue != null && newValue.CanRead)
            {
                cropper.ImageSource = ImageSource.FromStream(() => newValue);
            }
        }
        
        public static BindableProperty SourceProperty =
            BindableProperty.Create<ImageCropper, Stream>(ctrl => ctrl.Source, null, BindingMode.TwoWay,
                propertyChanged: OnPropertyChanged);

        public Stream Source
        {
            get => (Stream) GetValue(SourceProperty);
            set
            {
                if (Equals(Source, value))
                    return;
                SetValue(SourceProperty, value);
                OnPropertyChanged(nameof(Source));
            }
        }
        
        /// <summary>
        /// Holds a tuple of the image rectangle and the crop rectangle. Because the binding mode is
        /// OneWayToSource, values are pushed out to the bound source rather than read from it.
        /// </summary>
        public static BindableProperty DimensionsProperty =
            BindableProperty.Create<ImageCropper, Tuple<Rectangle, Rectangle>>(c => c.Dimensions, null,
                BindingMode.OneWayToSource);

        public Tuple<Rectangle, Rectangle> Dimensions
        {
            get => (Tuple<Rectangle, Rectangle>) GetValue(DimensionsProperty);
            set
            {
                if (Equals(Dimensions, value))
                    return;
                SetValue(DimensionsProperty, value);
                OnPropertyChanged(nameof(Dimensions));
            }
        }

        /// <summary>
        /// Copies each new tolerance into TouchMargin, which widens or narrows the hit bands used
        /// by the Touch* checks.
        /// </summary>
        private static void TouchTolerancePropertyChanged(BindableObject bindable, int oldValue, int newValue)
        {
            if(bindable is ImageCropper cropper)
                cropper.TouchMargin = newValue;
        }
        
        public static BindableProperty TouchToleranceProperty =
            BindableProperty.Create<ImageCropper, int>(c => c.TouchTolerance, 10, BindingMode.OneWay, 
            propertyChanged: TouchTolerancePropertyChanged);
        
        public int TouchTolerance
        {
            get => (int)GetValue(TouchToleranceProperty);
            set
            {
                if (TouchTolerance == value)
                    return;
                SetValue(TouchToleranceProperty, value);
                OnPropertyChanged(nameof(TouchTolerance));
            }
        }

        /// <summary>
        /// The order here matters. The container must be child 0, and InitBoxes must run before
        /// InitTouches so that the indices match SetBounds. The colour setters come after the
        /// children exist, because they index into Children.
        /// </summary>
        public ImageCropper()
        {
            // AspectFit keeps the whole image visible, and InputTransparent lets touches pass
            // through to the cropper.
            _image = new Image()
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                InputTransparent = true,
                Aspect = Aspect.AspectFit,
                BackgroundColor = Color.Transparent
            };

            _imageContainer = new StackLayout()
            {
                InputTransparent = true,
                Children = { _image }
            };
            Children.Add(_imageContainer);
            InitBoxes();
            InitTouches();
            CropBorderColor = Color.Transparent;
            ShadowColor = Color.Gray;
            TouchesColor = Color.FromHex("#F9BA14");
            
            // Both image events lead to a full crop reset, while a resize of the control itself
            // only relays out the overlays.
            SizeChanged += ImageCroper_SizeChanged;
            _image.MeasureInvalidated += ImageOnMeasureInvalidated;
            _image.SizeChanged += ImageOnMeasureInvalidated;
        }
        
        /// <summary>
        /// Calls SetBounds(true), which resets the crop to its default square each time the image
        /// is remeasured or resized. It then publishes the rounded image and crop rectangles. This
        /// call does not clear _initValues.
        /// </summary>
        private void ImageOnMeasureInvalidated(object sender, EventArgs eventArgs)
        {
            SetBounds(true);
            Dimensions = new Tuple<Rectangle, Rectangle>(GetSourceRectangle(), GetCropRectangle());
        }

        public Rectangle GetSourceRectangle()
        {
            // The rectangle sits at the origin with the image's on-screen size rounded, so it
            // matches the coordinate space of the crop rectangle.
            return new Rectangle(0, 0, Math.Round(_image.Width, 0), Math.Round(_image.Height, 0));
        }

        /// <summary>
        /// Returns the crop in image-relative coordinates, with every value rounded to whole units;
        /// for example, an _xCoord of 12.6 becomes 13.
        /// </summary>
        public Rectangle GetCropRectangle()
        {
            return new Rectangle(Math.Round(_xCoord, 0), Math.Round(_yCoord, 0), Math.Round(_cropWidth, 0),
                Math.Round(_cropHeight, 0));
        }

        /// <summary>
        /// Relays out the overlays for the current crop without reinitializing it.
        /// </summary>
        private void ImageCroper_SizeChanged(object sender, EventArgs e)
        {
            SetBounds(false);
        }

        /// <summary>
        /// Builds a square at the image's top-left corner whose side is half the smaller image
        /// dimension. For example, a 400x300 image gives a 150x150 crop at (0,0).
        /// </summary>
        private void InitCoords()
        {
            _cropHeight = Math.Min(_image.Height / 2, _image.Width / 2);
            _cropWidth = _cropHeight;
            _xCoord = 0;
            _yCoord = 0;
        }

        /// <summary>
        /// Forces the control, the image and the container to the given size, anchors the control
        /// and the container at the layout origin, and then redraws the overlays. Passing init =
        /// true also resets the crop.
        /// </summary>
        public void SetNew(bool init, double width, double height)
        {
            HeightRequest = height;
            WidthRequest = width;
            Image.HeightRequest = height;
            Image.WidthRequest = width;
            _imageContainer.HeightRequest = height;
            _imageContainer.WidthRequest = width;
            SetLayoutBounds(this, new Rectangle(0, 0, width, height));
            SetLayoutBounds(_imageContainer, new Rectangle(0, 0, width, height));
            SetBounds(init);
        }

        /// <summary>
        /// Positions every overlay child from the current crop fields. The four dimming strips tile
        /// the image area around the crop. The borders are one-unit lines along the crop edges, and
        /// the handle squares sit inside the crop's corners and, optionally, its edge midpoints.
        /// </summary>
        private void SetBounds(bool init)
        {
            // On iOS the image's own size is used; on other platforms the control's size is used.
            // The image offset shifts all of the overlays.
            double
                newWidth = Device.OnPlatform(_image.Width, Width, Width),
                newHeight = Device.OnPlatform(_image.Height, Height, Height),
                x = _image.X,
                y = _image.Y;
            if (init)
            {
                // When init is true, the crop is reset and the control and container bounds are
                // resized to the measured area.
                InitCoords();
                SetLayoutBounds(this, new Rectangle(0, 0, newWidth, newHeight));
                SetLayoutBounds(_imageContainer, new Rectangle(0, 0, newWidth, newHeight));
            }
            // Worked case: with the image at (0,0) and 300 high, and a crop at y=50 that is 100
            // high, the top strip covers rows 0-50 and the bottom strip starts at 150 with a
            // height of 150.
            SetLayoutBounds(Children[1],
                new Rectangle(x, y, newWidth, YCoord));
            SetLayoutBounds(Children[2],
                new Rectangle(x, y + YCoord + _cropHeight, newWidth, newHeight - YCoord - _cropHeight));
            SetLayoutBounds(Children[3], new Rectangle(x, y + YCoord, _xCoord, _cropHeight));
            SetLayoutBounds(Children[4],
                new Rectangle(x + _xCoord + CropWidth, y + YCoord, newWidth - CropWidth - _xCoord, _cropHeight));
            // Each border line is 1 unit thick along the crop edge; this index is the top line.
            SetLayoutBounds(Children[5], new Rectangle(x + _xCoord, y + YCoord, _cropWidth, 1));
            SetLayoutBounds(Children[6],
                new Rectangle(x + _xCoord, y + YCoord + _cropHeight, _cropWidth, 1));
            SetLayoutBounds(Children[7], new Rectangle(x + _xCoord, y + YCoord, 1, _cropHeight));
            SetLayoutBounds(Children[8],
                new Rectangle(x + _xCoord + CropWidth, y + YCoord, 1, _cropHeight));
            // Children[9] to Children[12] are the corner handles. Each is offset inward by
            // TouchSize so that it stays within the crop rectangle.
            SetLayoutBounds(Children[TouchSize - 1],
                new Rectangle(x + _xCoord, y + YCoord, TouchSize, TouchSize));
            SetLayoutBounds(Children[TouchSize],
                new Rectangle(x + _xCoord + _cropWidth - TouchSize, y + YCoord, TouchSize, TouchSize));
            SetLayoutBounds(Children[TouchSize + 1],
                new Rectangle(x + _xCoord, y + YCoord + _cropHeight - TouchSize, TouchSize, TouchSize));
            SetLayoutBounds(Children[TouchSize + 2],
                new Rectangle(x + _xCoord + CropWidth - TouchSize, y + YCoord + _cropHeight - TouchSize, TouchSize,
                    TouchSize));

            // The midpoint handles are positioned from _xCoord and _yCoord without adding the
            // image offset that the other overlays use.
            if (AllowChangeWidthHeight)
            {
                SetLayoutBounds(Children[TouchSize + 3],
                    new Rectangle(_xCoord + (CropWidth - TouchSize) / 2, _yCoord, TouchSize, TouchSize));
                SetLayoutBounds(Children[TouchSize + 4], new Rectangle(_xCoord, _yCoord + (CropHeight - TouchSize) / 2, TouchSize,
                    TouchSize));
                SetLayoutBounds(Children[TouchSize + 5],
                    new Rectangle(_xCoord + (CropWidth - TouchSize) / 2, _yCoord + _cropHeight - TouchSize, TouchSize,
                        TouchSize));
                SetLayoutBounds(Children[TouchSize + 6],
                    new Rectangle(_xCoord + CropWidth - TouchSize, _yCoord + (CropHeight - TouchSize) / 2, TouchSize,
                        TouchSize));
            }
        }

        /// <summary>
        /// Runs initialization only on the first call, then redraws normally; the flag is cleared
        /// before the call so that the initialization cannot repeat.
        /// </summary>
        private void SetBounds()
        {
            bool init = _initValues;
            _initValues = false;
            SetBounds(init);
        }

        /// <summary>
        /// Returns the image's own position and size inside the control.
        /// </summary>
        public Rectangle GetBounds()
        {
            return new Rectangle(_image.X, _image.Y, _image.Width, _image.Height);
        }
        
        private void InitTouches()
        {
            // At construction AllowChangeWidthHeight is still false, so eight handle boxes are
            // created (children 9-16), which covers both the corner and the midpoint handles.
            for (int i = 0, count = AllowChangeWidthHeight ? 4 : 8; i < count; i++)
            {
                var box = new BoxView()
                {
                    Opacity = 0.5, HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    InputTransparent = true
                };
                Children.Add(box);
            }
        }

        /// <summary>
        /// Adds four half-transparent dimming boxes, followed by four opaque border boxes, which
        /// become children 1-8.
        /// </summary>
        private void InitBoxes()
        {
            for (int i = 0; i < 4; i++)
            {
                var box = new BoxView()
                {
                    Opacity = 0.5, HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    InputTransparent = true
                };
                Children.Add(box);
            }

            for (int i = 0; i < 4; i++)
            {
                var box = new BoxView()
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand, InputTransparent = true
                };
                Children.Add(box);
            }
        }

        /// <summary>
        /// The left band runs from GetMinX() to GetMinX() + 2 × margin, which is centred on the
        /// crop's left edge. It excludes the corner rows at the top and bottom. For example, with
        /// _xCoord = 50, a margin of 30 and the image at x = 0, the band is 20 &lt; x &lt; 80.
        /// </summary>
        private bool TouchLeft(TouchEventArgs e, Func<TouchEventArgs, float> xProperty, Func<TouchEventArgs, float> yProperty)
        {
            // The raw touch coordinates are divided by e.Delta to bring them into layout units
            // before they are compared with the crop bounds.
            float x = xProperty(e) / e.Delta;
            float y = yProperty(e) / e.Delta;
            if (x > GetMinX() && x < GetMinX() + _touchMargin * 2 && y > GetMinY() + 2 * _touchMargin &&
                y < GetMaxY() - _touchMargin * 2)
                return true;
            return false;
        }

        /// <summary>
        /// Mirrors TouchLeft on the right edge, so the band is centred on _xCoord + _cropWidth.
        /// </summary>
        private bool TouchRight(TouchEventArgs e, Func<TouchEventArgs, float> xProperty, Func<TouchEventArgs, float> yProperty)
        {
            float x = xProperty(e) / e.Delta;
            float y = yProperty(e) / e.Delta;
            if (x > GetMaxX() - _touchMargin * 2 && x < GetMaxX() && y > GetMinY() + 2 * _touchMargin &&
                y < GetMaxY() - _touchMargin * 2)
                return true;
            return false;
        }

        /// <summary>
        /// The top band spans the crop's middle columns and is 2 × margin tall, centred on the top
        /// edge.
        /// </summary>
        private bool TouchUp(TouchEventArgs e, Func<TouchEventArgs, float> xProperty, Func<TouchEventArgs, float> yProperty)
        {
            float x = xProperty(e) / e.Delta;
            float y = yProperty(e) / e.Delta;
            if (x > GetMinX() + 2 * _touchMargin && x < GetMaxX() - _touchMargin * 2 && y > GetMinY() &&
                y < GetMinY() + _touchMargin * 2)
                return true;
            return false;
        }

        /// <summary>
        /// The bottom band uses the same columns as TouchUp, centred on the bottom edge.
        /// </summary>
        private bool TouchDown(TouchEventArgs e, Func<TouchEventArgs, float> xProperty, Func<TouchEventArgs, float> yProperty)
        {
            float x = xProperty(e) / e.Delta;
            float y = yProperty(e) / e.Delta;
            if (x > GetMinX() + 2 * _touchMargin && x < GetMaxX() - _touchMargin * 2 &&
                y > GetMaxY() - _touchMargin * 2 && y < GetMaxY())
                return true;
            return false;
        }

        /// <summary>
        /// A corner hit requires the point to fall inside both the left band and the top band.
        /// </summary>
        private bool TouchUpLeft(TouchEventArgs e, Func<TouchEventArgs, float> xProperty, Func<TouchEventArgs, float> yProperty)
        {
            float x = xProperty(e) / e.Delta;
            float y = yProperty(e) / e.Delta;
            if (x > GetMinX() && x < GetMinX() + _touchMargin * 2 && y > GetMinY() && y < GetMinY() + _touchMargin * 2)
                return true;
            return false;
        }

        private bool TouchUpRight(TouchEventArgs e, Func<TouchEventArgs, float> xProperty, Func<TouchEventArgs, float> yProperty)
        {
            float x = xProperty(e) / e.Delta;
            float y = yProperty(e) / e.Delta;
            if (x > GetMaxX() - _touchMargin * 2 && x < GetMaxX() && y > GetMinY() && y < GetMinY() + _touchMargin * 2)
                return true;
            return false;
        }

        private bool TouchDownLeft(TouchEventArgs e, Func<TouchEventArgs, float> xProperty, Func<TouchEventArgs, float> yProperty)
        {
            float x = xProperty(e) / e.Delta;
            float y = yProperty(e) / e.Delta;
            if (x > GetMinX() && x < GetMinX() + _touchMargin * 2 && y > GetMaxY() - _touchMargin * 2 && y < GetMaxY())
                return true;
            return false;
        }

        private bool TouchDownRight(TouchEventArgs e, Func<TouchEventArgs, float> xProperty, Func<TouchEventArgs, float> yProperty)
        {
            float x = xProperty(e) / e.Delta;
            float y = yProperty(e) / e.Delta;
            if (x > GetMaxX() - _touchMargin * 2 && x < GetMaxX() && y > GetMaxY() - _touchMargin * 2 &&
                y < GetMaxY())
                return true;
            return false;
        }

        /// <summary>
        /// The expanded hit area is the crop rectangle grown by the margin on every side and
        /// shifted by the image offset. For example, _xCoord = 50, _cropWidth = 100 and a margin of
        /// 30 give MinX = 20 and MaxX = 180.
        /// </summary>
        internal double GetMaxX()
        {
            return _xCoord + _cropWidth + _touchMargin + _image.X;
        }

        internal double GetMaxY()
        {
            return _yCoord + _cropHeight + _touchMargin + _image.Y ;
        }

        internal double GetMinX()
        {
            return _xCoord - _touchMargin + _image.X;
        }

        internal double GetMinY()
        {
            return _yCoord - _touchMargin + Image.Y;
        }

        /// <summary>
        /// The result is None when the point lies outside the expanded crop rectangle. Otherwise
        /// the first matching band is returned, and In is returned when no band matches. Because
        /// the band checks use strict inequalities, a point exactly on a band boundary counts as
        /// In.
        /// </summary>
        private LineTouch TouchInCrop(TouchEventArgs e, Func<TouchEventArgs, float> xProperty,
            Func<TouchEventArgs, float> yProperty)
        {
            LineTouch result = LineTouch.None;
            float x = xProperty(e) / e.Delta;
            float y = yProperty(e) / e.Delta;
            if (x >= GetMinX() && x <= GetMaxX() && y >= GetMinY() && y <= GetMaxY())
            {
                result = LineTouch.In;
                // Order decides overlaps. On a crop narrower than 2 × margin, the left and right
                // bands overlap, and Right wins because it is checked before Left; likewise Down
                // is checked before Up.
                var touch = new[]
                {
                    new { Touch = LineTouch.Down, Calc = (Func <TouchEventArgs, Func<TouchEventArgs,float>, Func<TouchEventArgs,float>, bool>) this.TouchDown},
                    new { Touch = LineTouch.Up, Calc = (Func <TouchEventArgs, Func<TouchEventArgs,float>, Func<TouchEventArgs,float>,bool>) this.TouchUp },
                    new { Touch = LineTouch.Right, Calc = (Func <TouchEventArgs, Func<TouchEventArgs,float>, Func<TouchEventArgs,float>,bool>) this.TouchRight },
                    new { Touch = LineTouch.Left, Calc = (Func <TouchEventArgs, Func<TouchEventArgs,float>, Func<TouchEventArgs,float>,bool>) this.TouchLeft },
                    new { Touch = LineTouch.UpRight, Calc = (Func <TouchEventArgs, Func<TouchEventArgs, float>, Func<TouchEventArgs, float>, bool>) this.TouchUpRight },
                    new { Touch = LineTouch.UpLeft, Calc = (Func <TouchEventArgs, Func<TouchEventArgs, float>, Func<TouchEventArgs, float>, bool>) this.TouchUpLeft },
                    new { Touch = LineTouch.DownRight, Calc = (Func <TouchEventArgs, Func<TouchEventArgs, float>, Func<TouchEventArgs, float>, bool>)this. TouchDownRight },
                    new { Touch = LineTouch.DownLeft, Calc = (Func <TouchEventArgs, Func<TouchEventArgs, float>, Func<TouchEventArgs, float>, bool>) this.TouchDownLeft },
                }.FirstOrDefault(c => c.Calc(e, xProperty, yProperty));
                if (touch != null)
                {
                    result = touch.Touch;
                }
            }

            return result;
        }

        /// <summary>
        /// Moves the crop while clamping it inside the smaller of the control's size and the
        /// image's size. A negative delta stops at 0, and a positive delta stops where the far edge
        /// reaches that limit.
        /// </summary>
        private void MoveBox(float deltaX, float deltaY)
        {
            if (Math.Abs(deltaX) > 0)
            {
                
                if (deltaX < 0)
                {
                    _xCoord = _xCoord + deltaX >= 0 ? _xCoord + deltaX : 0;
                }

                if (deltaX > 0)
                {
                    // For example, with a limit of 280, a width of 100, x = 170 and deltaX = 20,
                    // the sum 290 exceeds the limit, so x becomes 180 instead of 190.
                    _xCoord = _xCoord + deltaX + _cropWidth <= Math.Min(Width, _image.Width) ? _xCoord += deltaX : _xCoord = Math.Min(Width, _image.Width) - _cropWidth;
                }
            }

            if (Math.Abs(deltaY) > 0)
            {
                if (deltaY < 0)
                {
                    _yCoord = _yCoord + deltaY >= 0 ? _yCoord + deltaY : 0;
                }

                if (deltaY > 0)
                {
                    if (_yCoord + deltaY + _cropHeight <= Math.Min(Height, _image.Height))
                        _yCoord += deltaY;
                    else
                        _yCoord = Math.Min(Height, _image.Height) - _cropHeight;
                }
            }
        }

        /// <summary>
        /// Moves the left edge by deltaX while keeping the right edge fixed. A change that would
        /// leave the width below the minimum is dropped entirely. For example, with a width of 150
        /// and a minimum of 100, deltaX = -20 gives a width of 170, but deltaX = 60 would give 90
        /// and is ignored.
        /// </summary>
        private void GrowLeft(float deltaX)
        {
            if (Math.Abs(deltaX) > Precision)
            {
                if (_cropWidth - deltaX >= _minCropWidth)
                {
                    _xCoord += deltaX;
                    _cropWidth -= deltaX;
                }
            }
        }

        /// <summary>
        /// Changes only the width, so the left edge stays where it is; a result below the minimum
        /// is rejected.
        /// </summary>
        private void GrowRight(float deltaX)
        {
            if (Math.Abs(deltaX) > Precision)
            {
                if (_cropWidth + deltaX >= _minCropWidth)
                {
                    _cropWidth += deltaX;
                }
            }
        }

        /// <summary>
        /// Moves the top edge by deltaY while keeping the bottom edge fixed, using the same
        /// all-or-nothing minimum check as GrowLeft.
        /// </summary>
        private void GrowUp(float deltaY)
        {
            if (Math.Abs(deltaY) > Precision)
            {
                if (_cropHeight - deltaY >= _minCropHeight)
                {
                    _yCoord += deltaY;
                    _cropHeight -= deltaY;
                }
            }
        }

        /// <summary>
        /// Changes only the height, so the top edge stays put.
        /// </summary>
        private void GrowDown(float deltaY)
        {
            if (Math.Abs(deltaY) > Precision)
            {
                if (_cropHeight + deltaY >= _minCropHeight)
                {
                    _cropHeight += deltaY;
                }
            }
        }

        /// <summary>
        /// Only single-pointer events are handled. A touch-down picks the gesture from the touch
        /// position, and every event that carries a movement delta then applies that gesture and
        /// redraws.
        /// </summary>
        public void OnTouchEvent(object sender, TouchEventArgs e)
        {
                
            if (e.PointerCount == 1)
            {
                float deltaX, deltaY; 
                switch (e.TouchEvent)
                {
                    case Galdetec.App.Enum.TouchEvent.Down:
                        // The gesture is decided once, from the touch-down position, so a drag
                        // keeps resizing the same edge even when the finger leaves that band.
                        _currentMovement = TouchInCrop(e, x => x.LastTouchX, y => y.LastTouchY);
                        break;
                    case Galdetec.App.Enum.TouchEvent.Up:
                        _currentMovement = LineTouch.None;
                        break;
                }
                // Deltas are scaled by e.Delta in the same way as the positions in the hit tests.
                deltaX = e.DeltaX / e.Delta;
                deltaY = e.DeltaY / e.Delta;
                // The threshold is checked against the raw deltas, but the scaled deltas are the
                // ones applied.
                if (Math.Abs(e.DeltaX) > 0.001 || Math.Abs(e.DeltaY) > 0.001)
                {
                    switch (_currentMovement)
                    {
                        case LineTouch.In:
                            MoveBox(deltaX, deltaY);
                            break;
                        case LineTouch.Left:
                            GrowLeft(deltaX);
                            break;
                        case LineTouch.Right:
                            GrowRight(deltaX);
                            break;
                        case LineTouch.Up:
                            GrowUp(deltaY);
                            break;
                        case LineTouch.Down:
                            GrowDown(deltaY);
                            break;
                        // A corner drag runs two independent edge resizes, so one axis can be
                        // rejected by its minimum while the other still changes.
                        case LineTouch.DownLeft:
                            GrowDown(deltaY);
                            GrowLeft(deltaX);
                            break;
                        case LineTouch.DownRight:
                            GrowDown(deltaY);
                            GrowRight(deltaX);
                            break;
                        case LineTouch.UpLeft:
                            GrowUp(deltaY);
                            GrowLeft(deltaX);
                            break;
                        case LineTouch.UpRight:
                            GrowUp(deltaY);
                            GrowRight(deltaX);
                            break;
                    }

                    // The parameterless overload is used, so if no earlier parameterless call has
                    // run, this call resets the crop first.
                    SetBounds();
                    // Keeps the previously published image rectangle and publishes the crop
                    // unrounded, unlike GetCropRectangle. This relies on Dimensions already
                    // holding a tuple, such as the one set by ImageOnMeasureInvalidated.
                    Dimensions = new Tuple<Rectangle, Rectangle>(Dimensions.Item1,
                        new Rectangle(_xCoord, _yCoord, CropWidth, CropHeight));
                }
            }
        }

        public void OnTouchMotionEvent(object sender, TouchEventArgs e)
        {
        }
    }
}
