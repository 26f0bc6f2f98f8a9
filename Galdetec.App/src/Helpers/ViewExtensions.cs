/*
 * Extends VisualElement with a colour tween that returns a Task, and an endless opacity pulse with
 * a stop that fades back to full opacity. ColorTo always runs under the fixed name ColorTo, which
 * is why CancelAnimation can abort it by name. Breathing names include the element's Id, so the
 * stop call targets that element's pulse.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Galdetec.App.Helpers
{
    public static class ViewExtensions
    {
        public static Task<bool> ColorTo(this VisualElement self, Color fromColor, Color toColor, Action<Color> callback, uint length = 250, Easing easing = null)
        {
            // Interpolates each RGBA channel linearly. For example, at t = 0.5 a red channel going
            // from 0 to 1 gives 0.5. The easing has already shaped t.
            Func<double, Color> transform = (t) =>
                Color.FromRgba(fromColor.R + t * (toColor.R - fromColor.R),
                               fromColor.G + t * (toColor.G - fromColor.G),
                               fromColor.B + t * (toColor.B - fromColor.B),
                               fromColor.A + t * (toColor.A - fromColor.A));
            return ColorAnimation(self, "ColorTo", transform, callback, length, easing);
        }

        public static void CancelAnimation(this VisualElement self)
        {
            self.AbortAnimation("ColorTo");
        }

        private static Task<bool> ColorAnimation(VisualElement element, string name, Func<double, Color> transform, Action<Color> callback, uint length, Easing easing)
        {
            easing = easing ?? Easing.Linear;
            var taskCompletionSource = new TaskCompletionSource<bool>();
            // Ticks every 16 ms for the given length. The finished callback completes the task
            // with the cancelled flag, so an abort through CancelAnimation yields true.
            element.Animate<Color>(name, transform, callback, 16, length, easing, (v, c) => taskCompletionSource.SetResult(c));
            return taskCompletionSource.Task;
        }

        public static void StartBreathingAnimation(this VisualElement self)
        {
            var fadeIn = new Animation(d => self.Opacity = d, 1, 0.2, Easing.SinInOut);
            var fadeOut = new Animation(d => self.Opacity = d, 0.2, 1, Easing.SinInOut);
            var breath = new Animation();
            // The first half fades from 1 to 0.2 and the second half back to 1. Over 4000 ms, that
            // is 2 s each way.
            breath.Add(0, 0.5, fadeIn);
            breath.Add(0.5, 1, fadeOut);
            // The repeat callback returns true, so the pulse loops until StopBreathingAnimation
            // aborts it by the same name.
            breath.Commit(self, $"{self.Id}_breathing", 16, 4000, null, null, () => true);
        }

        public static void StopBreathingAnimation(this VisualElement self)
        {
            self.AbortAnimation($"{self.Id}_breathing");
            // Starts from the opacity at the moment of the stop and eases to 1 over 250 ms once,
            // because its repeat returns false.
            var restoreOpacity = new Animation(d => self.Opacity = d, self.Opacity, 1);
            restoreOpacity.Commit(self, $"{self.Id}_restoreOpacity", 16, 250, null, null, () => false);
        }
    }
}
