/*
 * Checks that an upload the server refuses is retried and then given up. The test expires every
 * live token of user 1 in the Store and captures a receipt photo through the menu with a chosen
 * PNG. It waits for the image to reach ImageState.Failed, then checks that this took three
 * attempts, that its expense is UploadFailed, and that no server expense refers to it.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Galdetec.App.Core.Backgrounding;
using Galdetec.App.Data.Repositories.Interfaces;
using Galdetec.StandIn;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace Galdetec.Tests.App
{
    /// <summary>
    /// The upload queue: a failed upload is retried at once, three times at most.
    /// </summary>
    public class UploadQueueTests : UploadTestsBase
    {
        [Fact]
        public async Task ARefusedUploadIsRetriedThreeTimesThenMarkedFailed()
        {
            await _app.SignInAndSynchronize("employee@galdetec.test", "employee");
            var store = AppHarness.Server.Services.GetRequiredService<Store>();
            // The server refuses the app's token from now on (every upload answers 401).
            lock (store.Gate)
            {
                // Only grants of user 1 that are still valid are touched, and setting Expires to
                // the current time ends them from this instant.
                foreach (var grant in store.AccessTokens.Values.Where(g => g.UserId == 1 && g.Expires > DateTime.UtcNow))
                {
                    grant.Expires = DateTime.UtcNow;
                }
            }
            // The chooser is replaced so the capture command receives the file written from
            // Png(40, 60) instead of asking the user for a photo.
            Xamarin.Essentials.MediaPicker.PhotoChooser = () => WriteFile("receipt.png", Png(40, 60));
            _app.OnUi(() => { Menu().CaptureExpenseCommand.Execute(null); return true; });

            var images = _app.Resolve<IImageRepository>();
            await _app.WaitUntil(() => images.Select(i => i.State == ImageState.Failed).Any(), 30);
            var image = images.Select(i => true).Single();
            Assert.Equal(3, image.Attempts);
            var expense = _app.Resolve<IExpenseRepository>().Select(e => e.Id == image.EntityId).Single();
            Assert.Equal(Galdetec.App.DTO.Enum.ExpenseStateEnum.UploadFailed, expense.State);
            // No server expense may carry the local expense's Seed as its RepositoryId.
            Assert.DoesNotContain(Expenses(), e => e.S("RepositoryId") == expense.Seed);
        }
    }
}
