/*
 * Drives the real main page with Phone.Act lines, as a user types them, and checks labels,
 * visibility, focus, printed alerts and the clipboard. Each test gets a new App from Phone.Start
 * in its field initializer; the constructor then points Console at a StringWriter, so alerts and
 * the phone's messages can be read back from screen. Tests run one at a time because Console, the
 * Xamarin.Forms statics and the CrossShare clipboard are shared by all of them.
 */
using System;
using System.IO;
using Plugin.Share;
using Xamarin.Forms;
using Xunit;

// Xamarin.Forms keeps static state (Device.PlatformServices, Application.Current, MessagingCenter).
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SimpleBaseConverter.Tests
{
    /// <summary>
    /// Each test starts the real App on the stand-in phone and works the page with the phone's own
    /// actions, one line each, as a user types them.
    /// </summary>
    public class MainPageTests
    {
        /// <summary>
        /// Phone.Start removes the previous app's alert handler before adding its own, so each
        /// alert is printed only once.
        /// </summary>
        readonly Page page = Phone.Start().MainPage;
        readonly StringWriter screen = new StringWriter();

        public MainPageTests()
        {
            // Console.SetOut is process-wide, but because tests don't run in parallel, each test's
            // output lands only in its own writer.
            Console.SetOut(screen);
        }

        void Act(params string[] lines)
        {
            foreach (var line in lines)
            {
                Phone.Act(page, line);
            }
        }

        string Text(string name) => page.FindByName<Label>(name).Text;

        bool IsVisible(string name) => page.FindByName<VisualElement>(name).IsVisible;

        [Fact]
        public void Start_ShowsDefaultsAndPickerButtonFocusesPicker()
        {
            Assert.Equal("Unicode", Text("lblPickerFrom"));
            Assert.Equal("Decimal", Text("lblPickerTo"));
            Assert.Equal("Space", Text("lblDelimiter"));
            // The translate button starts hidden, so its line only prints a message. The test
            // expects the picker button to give pckrFrom focus through the phone's focus handler.
            Act("btnTranslate", "btnPickerFrom");
            Assert.Contains("btnTranslate is not on screen", screen.ToString());
            Assert.True(page.FindByName<Picker>("pckrFrom").IsFocused);
        }

        [Fact]
        public void ChoosingFormats_SetsNoteAndShowsTheirOptions()
        {
            var editor = page.FindByName<Editor>("editorTextToTranslate");
            Act("pckrFrom Hex");
            Assert.StartsWith("Note: Use delimiters", editor.Text);
            Assert.Contains("68 65 6c 6c 6f", editor.Text);
            // A line with no value is a tap. The note is expected to clear, and the translate
            // button stays hidden until the editor holds text.
            Act("editorTextToTranslate");
            Assert.Equal(string.Empty, editor.Text);
            Assert.False(IsVisible("btnTranslate"));
            Act("editorTextToTranslate 68");
            Assert.True(IsVisible("btnTranslate"));

            Act("pckrTo Base64");
            Assert.True(IsVisible("stcklyBase64Type"));
            Assert.False(IsVisible("stckDelimiters"));
            Act("pckrTo Hash");
            Assert.True(IsVisible("stckHashResults"));
            Assert.False(IsVisible("stcklyBase64Type"));
            Act("pckrTo Decimal");
            Assert.True(IsVisible("stckDelimiters"));
            Assert.False(IsVisible("stckHashResults"));
        }

        /// <summary>
        /// Each code is followed by its delimiter, the last one included: 'h' is 104 and 'i' is
        /// 105, giving 104,105, while 'j' is 6a in hex.
        /// </summary>
        [Theory]
        [InlineData("Decimal", "Comma", "hi", "104,105,")]
        [InlineData("Decimal", "None", "hi", "104105")]
        [InlineData("Hex", "Dash", "hj", "68-6a-")]
        public void TextToCodes_WritesEachCodeWithItsDelimiter(string to, string delimiter, string input, string expected)
        {
            Act("pckrTo " + to, "pckrDelimiters " + delimiter, "editorTextToTranslate " + input, "btnTranslate");
            Assert.Equal(expected, Text("lblResult"));
        }

        /// <summary>
        /// Decimal codes may be joined by '+' and hex codes by spaces, and aGk= is the Base64 of
        /// the bytes 68 69; all three read back as hi.
        /// </summary>
        [Theory]
        [InlineData("Decimal", "104+105")]
        [InlineData("Hex", "68 69")]
        [InlineData("Base64", "aGk=")]
        public void CodesToText_GivesTheText(string from, string input)
        {
            Act("pckrFrom " + from, "pckrTo Unicode", "editorTextToTranslate " + input, "btnTranslate");
            Assert.Equal("hi", Text("lblResult"));
        }

        [Fact]
        public void Base64Out_SwitchChoosesOneOrFourBytesPerCode()
        {
            Act("pckrTo Base64", "editorTextToTranslate hi", "btnTranslate");
            Assert.Equal("aGk=", Text("lblResult"));
            // Toggling the switch writes each character as four little-endian bytes, 68 00 00 00
            // 69 00 00 00, whose Base64 is aAAAAGkAAAA=.
            Act("swtcBase64Type", "btnTranslate");
            Assert.Equal("aAAAAGkAAAA=", Text("lblResult"));
        }

        [Fact]
        public void Hashes_ShowMd5Sha256AndSha512()
        {
            Act("pckrTo Hash", "editorTextToTranslate hello", "btnTranslate");
            Assert.Equal("5d41402abc4b2a76b9719d911017c592", Text("lblMd5Result"));
            Assert.Equal("2cf24dba5fb0a30e26e83b2ac5b9e29e1b161e5c1fa7425e73043362938b9824", Text("lblSha256Result"));
            // SHA-512 gives 64 bytes, so its lowercase hex is 128 characters long; only the start
            // is spelled out here.
            Assert.StartsWith("9b71d224bd62f378", Text("lblSha512Result"));
            Assert.Equal(128, Text("lblSha512Result").Length);
        }

        [Theory]
        [InlineData("Decimal", "104 x", "'x' is not a valid entry")]
        [InlineData("Decimal", "104+", "extra delimiter")]
        [InlineData("Hex", "zz", "hexadecimal input\n'zz' is not a valid entry")]
        [InlineData("Base64", "aGk", "issue converting your Base64 input")]
        public void InputErrors_AlertAndShowNoResult(string from, string input, string message)
        {
            Act("pckrFrom " + from, "editorTextToTranslate " + input, "btnTranslate");
            // One alert only: the failing parser's own.
            var alerts = screen.ToString().Split("Error: ");
            Assert.Equal(2, alerts.Length);
            Assert.Contains(message, alerts[1]);
            Assert.Equal(string.Empty, Text("lblResult"));
        }

        [Fact]
        public void Copy_PutsResultWithoutTrailingDelimiterOnClipboard()
        {
            // With the default Space delimiter the label ends in a space after 105, as the comma
            // case in the theory above shows; the copy leaves that space out.
            Act("editorTextToTranslate hi", "btnTranslate", "btnCopyResults");
            Assert.Equal("104 105", CrossShare.Current.ClipboardText);
            Assert.Contains("Success: Text copied successfully!", screen.ToString());

            Act("pckrTo Hash", "btnTranslate");
            foreach (var hash in new[] { "Md5", "Sha256", "Sha512" })
            {
                // Button and label names are built from the hash name, such as btnMd5ResultCopy
                // and lblMd5Result. Each copy overwrites the shared clipboard.
                Act("btn" + hash + "ResultCopy");
                Assert.Equal(Text("lbl" + hash + "Result"), CrossShare.Current.ClipboardText);
            }
        }
    }
}
