// Stand-in for the Com.Airbnb.Xamarin.Forms.Lottie package (3.x API): only the members Galdetec calls.
using System;
using Xamarin.Forms;

namespace Lottie.Forms
{
    /// <summary>
    /// Keeps the playback state of an animation without drawing frames: a play of an animation
    /// that does not loop ends at once and raises OnFinish, as the end of the last frame would.
    /// </summary>
    public class AnimationView : View
    {
        public static readonly BindableProperty AnimationProperty =
            BindableProperty.Create(nameof(Animation), typeof(string), typeof(AnimationView), null,
                propertyChanged: (bindable, oldValue, newValue) => ((AnimationView)bindable).PlayIfAutoPlay());

        public static readonly BindableProperty LoopProperty =
            BindableProperty.Create(nameof(Loop), typeof(bool), typeof(AnimationView), false,
                propertyChanged: (bindable, oldValue, newValue) => ((AnimationView)bindable).FinishWhenNotLooping());

        public static readonly BindableProperty AutoPlayProperty =
            BindableProperty.Create(nameof(AutoPlay), typeof(bool), typeof(AnimationView), false,
                propertyChanged: (bindable, oldValue, newValue) => ((AnimationView)bindable).PlayIfAutoPlay());

        public event EventHandler OnFinish;

        public string Animation
        {
            get => (string)GetValue(AnimationProperty);
            set => SetValue(AnimationProperty, value);
        }

        public bool Loop
        {
            get => (bool)GetValue(LoopProperty);
            set => SetValue(LoopProperty, value);
        }

        public bool AutoPlay
        {
            get => (bool)GetValue(AutoPlayProperty);
            set => SetValue(AutoPlayProperty, value);
        }

        public bool IsPlaying { get; private set; }

        public void Play()
        {
            IsPlaying = true;
            FinishWhenNotLooping();
        }

        public void Pause()
        {
            IsPlaying = false;
        }

        public void PlayProgressSegment(float from, float to)
        {
            Play();
        }

        private void PlaybackFinished()
        {
            OnFinish?.Invoke(this, EventArgs.Empty);
        }

        private void PlayIfAutoPlay()
        {
            if (AutoPlay && Animation != null)
            {
                Play();
            }
        }

        /// <summary>
        /// The end is posted to the main thread, so the caller can still set Loop and attach
        /// OnFinish right after starting the play.
        /// </summary>
        private void FinishWhenNotLooping()
        {
            if (!IsPlaying || Loop)
            {
                return;
            }

            Device.BeginInvokeOnMainThread(() =>
            {
                if (IsPlaying && !Loop)
                {
                    IsPlaying = false;
                    PlaybackFinished();
                }
            });
        }
    }
}
