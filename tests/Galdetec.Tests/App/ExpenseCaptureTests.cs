/*
 * Drives the signed-in app through the receipt upload paths, then checks the result in the
 * server's in-memory store. UploadTestsBase gives each test class a fresh harness and captures
 * console output, so a toast can be awaited as text. It also writes receipt files to disk: a
 * minimal PDF padded to a chosen size and a valid grey PNG built chunk by chunk. Each test stubs
 * the photo or file picker to return such a path and runs a menu or list command on the UI thread.
 * It then looks the expense up on the server under the store's lock. Dispose must run so the
 * console and the picker stubs are restored for the next class.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Galdetec.App.Data.Repositories.Interfaces;
using Galdetec.App.ViewModels;
using Galdetec.App.Views.Modals;
using Galdetec.StandIn;
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json.Linq;
using Xamarin.Forms;
using Xunit;

namespace Galdetec.Tests.App
{
    /// <summary>
    /// A photo captured from the menu is uploaded and its expense synced.
    /// </summary>
    public class ExpenseCaptureTests : UploadTestsBase
    {
        [Fact]
        public async Task CaptureFromMenuUploadsTheReceiptAndTheExpenseGetsItsServerId()
        {
            await _app.SignInAndSynchronize("employee@galdetec.test", "employee");
            // The stub writes a new 40 by 60 grey PNG on every call, so each pick gets its own
            // path.
            Xamarin.Essentials.MediaPicker.PhotoChooser = () => WriteFile("receipt.png", Png(40, 60));

            var local = await _app.Captured(() => Menu().CaptureExpenseCommand);

            // The server copy is paired with the device copy by RepositoryId equal to the local
            // Seed; Single fails if the capture posted the expense twice or not at all.
            var remote = Expenses().Single(e => (string)e["RepositoryId"] == local.Seed);
            Assert.Equal((string)remote["ExternalId"], local.ExternalId);
            Assert.StartsWith(AppHarness.ServerUrl + "files/", local.ImagePath);
            Assert.Equal(Galdetec.App.DTO.Enum.ExpenseStateEnum.Synced, local.State);
        }
    }

    /// <summary>
    /// What the upload jobs share: a harness signed in per class, the console for toasts, files.
    /// </summary>
    public abstract class UploadTestsBase : IDisposable
    {
        protected readonly AppHarness _app = new AppHarness();
        protected readonly StringWriter _console = new StringWriter();
        /// <summary>
        /// Field initializers run before the constructor body, so this holds the real console
        /// before the constructor replaces it.
        /// </summary>
        protected readonly TextWriter _oldConsole = Console.Out;

        protected UploadTestsBase()
        {
            // Synchronized because the app writes toasts from other threads while the test reads
            // _console; all output of the class lands here until Dispose.
            Console.SetOut(TextWriter.Synchronized(_console));
        }

        public void Dispose()
        {
            Console.SetOut(_oldConsole);
            // Clearing the stubs keeps a later test from receiving this test's files.
            Xamarin.Essentials.MediaPicker.PhotoChooser = null;
            Xamarin.Essentials.FilePicker.FileChooser = null;
            _app.Dispose();
        }

        protected MenuViewModel Menu() => _app.OnUi(() => (MenuViewModel)((MasterDetailPage)_app.App.MainPage).Master.BindingContext);

        /// <summary>
        /// Takes the first page on the detail navigation stack that is bound to the list view
        /// model; First throws if the list page is not on the stack.
        /// </summary>
        protected SavedExpensesViewModel List() => _app.OnUi(() => (SavedExpensesViewModel)((MasterDetailPage)_app.App.MainPage).Detail.Navigation.NavigationStack
            .First(p => p.BindingContext is SavedExpensesViewModel).BindingContext);

        protected async Task WaitForToast(string key)
        {
            // Matches the line the toast stub prints, prefix included, so the literal for key must
            // be the exact toast text.
            var text = "I/Toast: " + Galdetec.App.Helpers.LiteralsHelper.GetLiteral(key);
            await _app.WaitUntil(() => _console.ToString().Contains(text));
        }

        protected static JObject[] Expenses()
        {
            var store = AppHarness.Server.Services.GetRequiredService<Store>();
            lock (store.Gate)
            {
                // The array is copied while the lock is held, so callers can enumerate it while
                // the app keeps writing to the store.
                return store.List("Expenses").ToArray();
            }
        }

        internal static string WriteFile(string name, byte[] bytes)
        {
            // A new GUID prefix keeps files apart when the same name is written more than once in
            // a run.
            var path = Path.Combine(Path.GetTempPath(), "galdetec-tests", Guid.NewGuid().ToString("N") + name);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllBytes(path, bytes);
            return path;
        }

        protected static byte[] Pdf(int size)
        {
            var head = System.Text.Encoding.ASCII.GetBytes("%PDF-1.4\n1 0 obj << /Type /Catalog >> endobj\n");
            var tail = System.Text.Encoding.ASCII.GetBytes("\n%%EOF\n");
            // Spaces between head and tail make the result exactly size bytes, e.g. Pdf(3000) is
            // 3000 bytes; Math.Max stops a smaller size from going negative and yields only head
            // and tail.
            return head.Concat(Enumerable.Repeat((byte)' ', Math.Max(0, size - head.Length - tail.Length))).Concat(tail).ToArray();
        }

        /// <summary>
        /// A real PNG: grey pixels, one IDAT chunk.
        /// </summary>
        internal static byte[] Png(int width, int height)
        {
            var raw = new MemoryStream();
            for (var y = 0; y < height; y++)
            {
                // Each scanline starts with filter byte 0 (none), followed by width RGB triples of
                // 0x80; Png(40, 60) gives 60 rows of 121 bytes, 7260 raw bytes.
                raw.WriteByte(0);
                raw.Write(Enumerable.Repeat((byte)0x80, width * 3).ToArray());
            }
            var packed = new MemoryStream();
            // leaveOpen keeps packed readable after the using block, whose disposal flushes the
            // last compressed bytes.
            using (var z = new ZLibStream(packed, CompressionLevel.Optimal, true))
            {
                raw.Position = 0;
                raw.CopyTo(z);
            }
            var png = new MemoryStream();
            png.Write(new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A });
            var header = new byte[13];
            BigEndian(header, 0, width);
            BigEndian(header, 4, height);
            // Bit depth 8 and colour type 2 (truecolour); the remaining header bytes stay zero:
            // default compression and filter method, no interlace.
            header[8] = 8;
            header[9] = 2;
            Chunk(png, "IHDR", header);
            Chunk(png, "IDAT", packed.ToArray());
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        /// <summary>
        /// Writes one chunk as length, type, data and CRC; the length counts data only, e.g. 13 for
        /// IHDR and 0 for IEND.
        /// </summary>
        protected static void Chunk(Stream png, string type, byte[] data)
        {
            var length = new byte[4];
            BigEndian(length, 0, data.Length);
            png.Write(length);
            var body = System.Text.Encoding.ASCII.GetBytes(type).Concat(data).ToArray();
            png.Write(body);
            // Bitwise CRC-32 over type and data, started at all ones and complemented at the end,
            // as the PNG format defines it.
            var crc = 0xFFFFFFFFu;
            foreach (var b in body)
            {
                crc ^= b;
                for (var k = 0; k < 8; k++)
                {
                    crc = (crc & 1) != 0 ? 0xEDB88320u ^ (crc >> 1) : crc >> 1;
                }
            }
            var sum = new byte[4];
            BigEndian(sum, 0, (int)~crc);
            png.Write(sum);
        }

        /// <summary>
        /// Most significant byte first, e.g. 2000 becomes 00 00 07 D0.
        /// </summary>
        protected static void BigEndian(byte[] target, int offset, int value)
        {
            target[offset] = (byte)(value >> 24);
            target[offset + 1] = (byte)(value >> 16);
            target[offset + 2] = (byte)(value >> 8);
            target[offset + 3] = (byte)value;
        }
    }

    /// <summary>
    /// A picked PDF, a PDF shared from another app, a PDF too big.
    /// </summary>
    public class FileUploadTests : UploadTestsBase
    {
        [Fact]
        public async Task PickedAndSharedFilesBecomeProcessingExpensesAndATooBigPdfIsRefused()
        {
            await _app.SignInAndSynchronize("employee@galdetec.test", "employee");
            // "Upload PDF" and "Upload image" in the menu open the upload information, whose button
            // is the PDF picker (each picks another PDF: the server refuses a repeated receipt).
            foreach (var entry in new Func<MenuViewModel, ICommand>[] { m => m.PickPdfCommand, m => m.PickExpenseCommand })
            {
                var menu = Menu();
                _app.OnUi(() => { entry(menu).Execute(null); return true; });
                Button understood = null;
                // Polls until a modal on the current page shows a button with a command inside
                // stkFSContainer; that button is the picker the loop taps.
                await _app.WaitUntil(() => (understood = StartTests.Descendants(_app.CurrentPage).OfType<ModalTemplate>()
                    .SelectMany(m => StartTests.Descendants(m.FindByName<StackLayout>("stkFSContainer"))).OfType<Button>().FirstOrDefault(b => b.Command != null)) != null);
                // Each PDF is 2000 bytes plus the server's current expense count, so the two picks
                // differ in size.
                var size = 2000 + Expenses().Length;
                Xamarin.Essentials.FilePicker.FileChooser = () => WriteFile("ticket.pdf", Pdf(size));
                var picked = await _app.Captured(() => understood.Command);
                // The server record for the picked expense must already carry an image path.
                Assert.NotNull(Expenses().Single(e => (string)e["RepositoryId"] == picked.Seed)["ImagePath"]);
            }
            var list = List();

            // Too big: 4,000,000 bytes.
            Xamarin.Essentials.FilePicker.FileChooser = () => WriteFile("big.pdf", Pdf(4000000));
            _app.OnUi(() => { list.PickPDFCommand.Execute(null); return true; });
            // The list shows its too-big modal instead of uploading.
            await _app.WaitUntil(() => Equals(list.ModalType, Galdetec.App.Enum.FloatingModalTypeEnum.PdfTooBig));

            // A PDF shared from another app: the share sheet starts the app with a SEND intent.
            var shared = new Android.Content.Intent("android.intent.action.SEND");
            var uri = Android.Net.Uri.FromFile(new Java.IO.File(WriteFile("shared.pdf", Pdf(3000))));
            shared.ClipData = Android.Content.ClipData.NewUri(null, "pdf", uri);
            var expenses = _app.Resolve<IExpenseRepository>();
            // Select(e => true) lists every local expense; only ids missing from this list count
            // as new below.
            var before = expenses.Select(e => true).Select(e => e.Id).ToList();
            Android.App.ActivityHost.Launch(typeof(Galdetec.App.Droid.SplashActivity), shared);
            // Passes once any new expense has been given a server ExternalId, which means the
            // shared file was posted.
            await _app.WaitUntil(() => expenses.Select(e => !before.Contains(e.Id) && e.ExternalId != null).Any(), 30);

        }
    }
}
