/*
 * Checks that FromBusyContext runs no other action while a first one is still pending, and that
 * IsBusy stays true until that first action finishes.
 */
using System;
using System.Threading.Tasks;
using Galdetec.App.Core.ViewModels;
using Xunit;

namespace Galdetec.Tests.Core
{
    public class BaseViewModelTests
    {
        [Fact]
        public async Task ACallSkippedWhileBusyLeavesTheRunningActionGuarded()
        {
            var model = new BusyViewModel { IsBusy = false };
            var running = new TaskCompletionSource<bool>();
            // This task is not completed until SetResult below, so the model is still busy during
            // the next two calls.
            var first = model.Busy(() => running.Task);
            var ran = 0;

            await model.Busy(() => { ran++; return Task.CompletedTask; });
            await model.Busy(() => { ran++; return Task.CompletedTask; });

            Assert.Equal(0, ran);
            Assert.True(model.IsBusy);
            running.SetResult(true);
            await first;
            Assert.False(model.IsBusy);
        }

        private class BusyViewModel : BaseViewModel
        {
            /// <summary>
            /// Exposes the protected FromBusyContext to the test.
            /// </summary>
            public Task Busy(Func<Task> action) => FromBusyContext(action);
        }
    }
}
