/*
 * Converts text between Unicode characters, decimal codes, hex codes and Base64, and can also show
 * MD5, SHA-256 and SHA-512 hashes of it. A Translate click first turns the editor text into a list
 * of integer codes with one of the *ToDecimal methods, then renders that list in the target
 * format. A conversion method that fails shows its own alert and sets isError, which stops the
 * render. The picker handlers reset the labels and put an example note into the editor as real
 * text. focusCount tracks editor focus so that the note is cleared on first focus and the
 * Translate button appears only after the user has focused the editor.
 */
using PCLCrypto;
using Plugin.Share;
using Plugin.Share.Abstractions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Xamarin.Forms;


namespace SimpleBaseConverter
{

  
    public partial class MainPage : ContentPage
    {

        /// <summary>
        /// These notes are assigned to the editor's Text by pckrFrom_SelectedIndexChanged, and
        /// editorTextToTranslate_Focused clears them on the first focus after a source change.
        /// </summary>
        const string DECIMAL_PLACEHOLDER_TEXT = "Note: Use delimiters of space(' ') or plus('+') only.\nValid example: 104 101 108 108 111\nInvalid example: 104101108108111";
        const string HEX_PLACEHOLDER_TEXT     = "Note: Use delimiters of space(' ') or plus('+') only.\nValid example: 68 65 6c 6c 6f\nInvalid example: 68656c6c6f";
        const string BASE64_PLACEHOLDER_TEXT  = "Note: Include the padding character(s) of '=' if needed at the end of the string.\nValid example: aGVsbG8=\nInvalid example: aGVsbG8";

        const string NOT_AVAILABLE_IN_LITE_TITLE = "Not available in Lite version";
        const string NOT_AVAILABLE_IN_LITE_BODY  = "For this functionality you need to upgrade to the full version";
        const string GENERAL_ALERT_DISMIS        = "Ok";
        const string ERROR_TITLE                 = "Error";

        /// <summary>
        /// Set by a conversion method after it has already shown its alert. btnTranslate_Clicked
        /// checks it to stop quietly, and it is reset at the start of each translate and on each
        /// picker change.
        /// </summary>
        bool isError;
        /// <summary>
        /// Counts editor focus events, capped at 2, and is reset to 0 when the source format
        /// changes. While it is 0, TextChanged is ignored, so writing a note into the editor does
        /// not reveal the Translate button.
        /// </summary>
        int focusCount;

        /// <summary>
        /// All values are offered as targets, but the constructor leaves Hash out of the source
        /// list.
        /// </summary>
        enum TextFormat
        {
            Decimal,
            Hex,
            Unicode,
            Base64,
            Hash
        }

        /// <summary>
        /// Each member's underlying value is the character code of its separator, so rendering
        /// casts it back to char, for example Space to 32 to ' '. None is 0 and means nothing is
        /// appended.
        /// </summary>
        enum ResultDelimiter
        {
            Space = ' ',
            Comma = ',',
            Dash  = '-',
            Underline = '_',
            None = 0 ,
        }

       

        /// <summary>
        /// Intermediate code values shared by the conversion and render steps. It is cleared at the
        /// start of every translate; Base64ToDecimal replaces the list, while the other converters
        /// append to it.
        /// </summary>
        List<int>  lstTextToTranslateInts     = new List<int>();
        /// <summary>
        /// Input codes are split on space and '+', matching the note shown for decimal and hex
        /// input.
        /// </summary>
        char[]     delimiters                 = new char[] { ' ', '+' };
        /// <summary>
        /// Set by the Base64 switch. True keeps one byte per code, and false keeps all four bytes
        /// of each int.
        /// </summary>
        bool       isBase64ResultOneByte      = true;

		public MainPage()
		{
			InitializeComponent();

            var lstTextFormatForPickerTo = new List<TextFormat>();
            var lstTextFormatForPickerFrom = new List<TextFormat>();

            var lstDelimiters = new List<ResultDelimiter>();
           

            foreach (TextFormat value in Enum.GetValues(typeof(TextFormat)))
            {
                lstTextFormatForPickerTo.Add(value);

                // Hash output cannot be turned back into text, so it is offered only as a target.
                if (value != TextFormat.Hash)
                {
                    lstTextFormatForPickerFrom.Add(value);
                }
                
            }
            
            // Enum.GetValues returns members ordered by their underlying value, so the delimiter
            // picker lists None (0), Space (32), Comma (44), Dash (45), Underline (95).
            foreach (ResultDelimiter value in Enum.GetValues(typeof(ResultDelimiter)))
            {
                lstDelimiters.Add(value);
            }

            pckrFrom.ItemsSource = lstTextFormatForPickerFrom;
            pckrFrom.SelectedItem = TextFormat.Unicode;

            pckrTo.ItemsSource = lstTextFormatForPickerTo;
            pckrTo.SelectedItem = TextFormat.Decimal;

            pckrDelimiters.ItemsSource = lstDelimiters;
            pckrDelimiters.SelectedItem = ResultDelimiter.Space;

        }
            
        void btnTranslate_Clicked(object sender, EventArgs e)
        {
            // The casts rely on both pickers having a selection, which the constructor sets.
            var formatFrom = (TextFormat)pckrFrom.SelectedItem;
            var formatTo = (TextFormat)pckrTo.SelectedItem;
            isError = false;
            lstTextToTranslateInts.Clear();

            // One time conversion back to decimal as an intermediary step
            switch (formatFrom)
            {
                case TextFormat.Unicode:
                    UnicodeToDecimal(TextFormat.Unicode);
                    break;
                // Decimal input shares UnicodeToDecimal, which branches on the format it is given.
                // Hash has no case because it is never a source.
                case TextFormat.Decimal:
                    UnicodeToDecimal(TextFormat.Decimal);
                    break;
                case TextFormat.Hex:
                    HexToDecimal();
                    break;
                case TextFormat.Base64:
                   Base64ToDecimal();
                    break;
            }

            // Display error from conversion False
            if(isError == true)
            {
                // The failing converter has already alerted. The list may hold partial values from
                // before the failure, so it must not be rendered.
                return;
            }

            // Just double checking input
            if (!lstTextToTranslateInts.Any())
            {
                // Reached, for example, with an empty Unicode editor, or a Base64 string that
                // decodes to zero bytes.
                DisplayAlert(ERROR_TITLE, "Please enter text you want to translate and select its format", GENERAL_ALERT_DISMIS);
                return;
            }


            // Convert from Decimal to desired output format
            btnCopyResults.IsVisible = true;
            // The label is rebuilt by appending to its Text once per value.
            lblResult.Text = string.Empty;

            switch (formatTo)
            {
                case TextFormat.Unicode:
                    foreach (int val in lstTextToTranslateInts)
                    {
                        // Each code becomes one UTF-16 char, for example 104 to 'h', so "104 101
                        // 108 108 111" renders as "hello".
                        lblResult.Text += ((char)val).ToString();
                    }
                    break;
                case TextFormat.Decimal:
                    foreach (int val in lstTextToTranslateInts)
                    {
                        lblResult.Text += val.ToString();
                        // The delimiter is appended after every value, including the last. For
                        // example, 104 and 101 with Comma give "104,101,", and the copy handler's
                        // Trim removes only a trailing space.
                        if ((ResultDelimiter)pckrDelimiters.SelectedItem != ResultDelimiter.None)
                        {
                            lblResult.Text += ((char)Convert.ToInt32(pckrDelimiters.SelectedItem)).ToString();
                        }
                    }
                    break;
                case TextFormat.Hex:
                    foreach (int val in lstTextToTranslateInts)
                    {
                        // {0:x} gives lowercase hex with no padding, for example 10 to "a" and 255
                        // to "ff". Widths vary, so reading the result back depends on the
                        // delimiters.
                        lblResult.Text += string.Format("{0:x}", val);

                        if ((ResultDelimiter)pckrDelimiters.SelectedItem != ResultDelimiter.None)
                        {
                            lblResult.Text += ((char)Convert.ToInt32(pckrDelimiters.SelectedItem)).ToString();
                        }
                    }
                    break;
                case TextFormat.Base64:
                    // Base64 output ignores the delimiter picker. It is produced from the whole
                    // list at once.
                    lblResult.Text = DecimalToBase64(lstTextToTranslateInts, isBase64ResultOneByte);
                    break;


                case TextFormat.Hash:
                   
                    // Hash results go to three separate labels, each with its own copy button, so
                    // the main copy button is hidden.
                    btnCopyResults.IsVisible = false;
                    var input = string.Empty;

                    // The codes are turned back into a string, and HashMe then encodes that string
                    // as UTF-8. As a result, a code above 127, such as a Base64 byte 200, is
                    // hashed as two bytes, not one.
                    foreach (int val in lstTextToTranslateInts)
                    {
                        input += ((char)val).ToString();
                    }


                    // MD5
                    var md5 = WinRTCrypto.HashAlgorithmProvider.OpenAlgorithm(HashAlgorithm.Md5);
                    lblMd5Result.Text = HashMe(md5, input);

                    // SHA256
                    var sha256 = WinRTCrypto.HashAlgorithmProvider.OpenAlgorithm(HashAlgorithm.Sha256);
                    lblSha256Result.Text = HashMe(sha256, input);

                    //SHA512
                    var sha512 = WinRTCrypto.HashAlgorithmProvider.OpenAlgorithm(HashAlgorithm.Sha512);
                    lblSha512Result.Text = HashMe(sha512, input);
                    break;
            }
        }

        /// <summary>
        /// BitConverter.GetBytes(int) gives four bytes in the platform's byte order; on
        /// little-endian, bytes[0] is the low byte. In one-byte mode, 104 101 108 108 111 become
        /// "aGVsbG8=", and 256 keeps only its low byte, 0. In four-byte mode on little-endian, 104
        /// becomes 68 00 00 00 and then "aAAAAA==".
        /// </summary>
        public static string DecimalToBase64(List<int> lst, bool isBase64ResultOneByte)
        {
            var byteList = new List<byte>();

            foreach (int val in lst)
            {
                var bytes = BitConverter.GetBytes(val);

                if (isBase64ResultOneByte)
                {
                    if (bytes.Length > 0)
                    {
                        byteList.Add(bytes[0]);
                    }
                }
                else
                {
                    byteList.AddRange(bytes);
                }

            }
            return Convert.ToBase64String(byteList.ToArray());
        }

        /// <summary>
        /// Each decoded byte becomes one code from 0 to 255, for example "aGVsbG8=" to 104 101 108
        /// 108 111. The bare catch turns any decode failure, such as missing padding, into an alert
        /// plus isError.
        /// </summary>
        void Base64ToDecimal()
        {
            var input = editorTextToTranslate.Text;

            try
            {
                var bytes = Convert.FromBase64String(input);
                lstTextToTranslateInts = bytes.Select(c => Convert.ToInt32(c)).ToList();
            }
            catch
            {
                DisplayAlert(ERROR_TITLE, "There is an issue converting your Base64 input.  Please double check your string and don't forget to include padding, if needed.", GENERAL_ALERT_DISMIS);
                isError = true;
            }
        }

        /// <summary>
        /// Splitting on delimiters yields an empty token for a doubled or trailing delimiter. That
        /// token fails to parse, and the loop stops with an alert on the first bad token.
        /// </summary>
        void HexToDecimal()
        {
            foreach (string text in editorTextToTranslate.Text.Split(delimiters).ToList())
            {
                try
                {
                    // HexNumber accepts bare digits with no "0x" prefix, for example "6c" to 108.
                    // Eight digits with the top bit set parse as a negative value ("ffffffff"
                    // gives -1), and nine or more digits overflow into the catch.
                    var val = Int32.Parse(text, System.Globalization.NumberStyles.HexNumber);
                    lstTextToTranslateInts.Add(val);
                }
                catch
                {
                    DisplayAlert(ERROR_TITLE, "Double check your hexadecimal input\n'" + text + "' is not a valid entry", GENERAL_ALERT_DISMIS);
                    isError = true;

                    return;
                }
            }
        }

        /// <summary>
        /// Decimal mode parses delimited numeric tokens. Unicode mode takes the UTF-16 code of each
        /// character, so a character outside the Basic Multilingual Plane adds two surrogate
        /// values.
        /// </summary>
        void UnicodeToDecimal(TextFormat format)
        {
            if (format == TextFormat.Decimal)
            {
                foreach (string text in editorTextToTranslate.Text.Split(delimiters).ToList())
                {
                    try
                    {
                        // Convert.ToInt32(string) parses with the current culture and accepts a
                        // leading sign, so "-5" is accepted as a code.
                        lstTextToTranslateInts.Add(Convert.ToInt32(text));
                    }
                    catch
                    {
                        var str_err = "Double check your decimal input\nPlease check that you are using numbers only and correct delimiters.\n";

                        try
                        {
                            // An empty token, as in "104 101 " whose last token is "", gets the
                            // extra-delimiter hint. A non-empty token fails to parse again here,
                            // so the inner catch adds the "not a valid entry" line instead.
                            if (text == string.Empty || Convert.ToInt32(text) == 32)
                            {
                                str_err += "\nYou might have an extra delimiter at the end of your in your input.";
                            }
                            else
                            {
                                str_err += "\n'" + text + "' is not a valid entry";
                            }

                            DisplayAlert(ERROR_TITLE, str_err, GENERAL_ALERT_DISMIS);
                        }
                        catch
                        {
                          
                            str_err += "\n'" + text + "' is not a valid entry";

                            DisplayAlert(ERROR_TITLE, str_err, GENERAL_ALERT_DISMIS);
                        }

                        isError = true;

                        return;
                    }
                }
            }
            else if (format == TextFormat.Unicode)
            {
                var text = editorTextToTranslate.Text;
                for (int i = 0; i < text.Length; i++)
                {
                    try
                    {
                        // For example, "hello" gives 104 101 108 108 111.
                        lstTextToTranslateInts.Add(Convert.ToInt32(text[i]));
                    }
                    catch
                    {
                        DisplayAlert(ERROR_TITLE, "Looks like your input might have some bad characters.  Please double check your input.", GENERAL_ALERT_DISMIS);

                        isError = true;

                        break;
                    }


                }
            }

        }

        /// <summary>
        /// The text is encoded as UTF-8 and hashed with the given provider. Each byte is then
        /// written as two hex digits, uppercase by X2 and then lowercased, so MD5 gives 32
        /// characters, SHA-256 64 and SHA-512 128.
        /// </summary>
        string HashMe(IHashAlgorithmProvider algorithm, string text)
        {

            var sBuilder = new StringBuilder();
            var data = Encoding.UTF8.GetBytes(text);
            var hash = algorithm.HashData(data);


            //Convert it to String for printing
            for (int i = 0; i < hash.Length; i++)
            {
                sBuilder.Append(hash[i].ToString("X2"));
            }

            return sBuilder.ToString().ToLower();
        }
        /// <summary>
        /// Focusing the picker brings up its selection list, so this button acts as the picker's
        /// trigger.
        /// </summary>
        void btnPickerFrom_Clicked(object sender, EventArgs e)
        {
            pckrFrom.Focus();
        }

        /// <summary>
        /// Changing the source format discards the input and result. Resetting focusCount to 0
        /// makes the note written below count as a note: TextChanged ignores it, and the next focus
        /// clears it.
        /// </summary>
        void pckrFrom_SelectedIndexChanged(object sender, EventArgs e)
        {
            isError = false;
            focusCount = 0;

            var pickerFrom = pckrFrom.SelectedItem;

            btnCopyResults.IsVisible = false;
            editorTextToTranslate.Text = string.Empty;
            lblPickerFrom.Text = pickerFrom.ToString();
            lblResult.Text = string.Empty;
            btnTranslate.IsVisible = false;

           

            switch (pickerFrom)
            {
                case TextFormat.Unicode:
                    editorTextToTranslate.Text = string.Empty;
                    editorTextToTranslate.Keyboard = Keyboard.Default;
                    break;
                case TextFormat.Decimal:
                    editorTextToTranslate.Text = DECIMAL_PLACEHOLDER_TEXT;
                    // iOS gets a telephone keypad for digits. Android gets the default keyboard,
                    // and other platforms keep whichever keyboard was last set.
                    if (Device.RuntimePlatform == "Android")
                    {
                        editorTextToTranslate.Keyboard = Keyboard.Default;
                    }
                    else if (Device.RuntimePlatform == "iOS")
                    {
                        editorTextToTranslate.Keyboard = Keyboard.Telephone;
                    }
                
                    break;
                case TextFormat.Hex:
                    editorTextToTranslate.Text = HEX_PLACEHOLDER_TEXT;
                    editorTextToTranslate.Keyboard = Keyboard.Default;

                    break;
                case TextFormat.Base64:
                    editorTextToTranslate.Text = BASE64_PLACEHOLDER_TEXT;
                    editorTextToTranslate.Keyboard = Keyboard.Default;

            
                    break;



            }
        }

        /// <summary>
        /// Changing the target shows only the option panels it uses: delimiters for Decimal and
        /// Hex, byte mode for Base64, and the hash labels for Hash. It also clears any earlier
        /// result.
        /// </summary>
        void pckrTo_SelectedIndexChanged(object sender, EventArgs e)
        {
            isError = false;

            var pickerTo = pckrTo.SelectedItem;

            lblPickerTo.Text = pickerTo.ToString();

            lblResult.Text = string.Empty;
            btnCopyResults.IsVisible = false;
            stckDelimiters.IsVisible = false;
            stckHashResults.IsVisible = false;

            if ((TextFormat)pckrTo.SelectedItem == TextFormat.Decimal || (TextFormat)pckrTo.SelectedItem == TextFormat.Hex)
            {
                stckDelimiters.IsVisible = true;
            }
            else
            {
                stckDelimiters.IsVisible = false;
            }

            if ((TextFormat)pckrTo.SelectedItem == TextFormat.Base64)
            {
                stcklyBase64Type.IsVisible = true;
            }
            else
            {
                stcklyBase64Type.IsVisible = false;
            }
            // Translate is restored only if the editor has text and has been focused since the
            // last source change, so a note alone never enables it.
            if (editorTextToTranslate != null && editorTextToTranslate.Text.Length > 0 && focusCount > 0)
            {
                btnTranslate.IsVisible = true;
            }

            if ((TextFormat)pckrTo.SelectedItem == TextFormat.Hash)
            {

                stckHashResults.IsVisible = true;
                lblMd5Result.Text = string.Empty;
                lblSha256Result.Text = string.Empty;
                lblSha512Result.Text = string.Empty;
            }

        }

        void btnPickerTo_Clicked(object sender, EventArgs e)
        {
            pckrTo.Focus();
        }

        /// <summary>
        /// Before the first focus, changes come from code writing notes, not from the user.
        /// </summary>
        void editorTextToTranslate_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (focusCount == 0)
            {
                return;
            }
           

            if (e.NewTextValue.Length>0)
            {
                btnTranslate.IsVisible = true;
            }
            else
            {
                btnTranslate.IsVisible = false;
            }
                
        }

        /// <summary>
        /// On the first focus after a source change, the example note is removed. Unicode writes no
        /// note, so its text is left alone.
        /// </summary>
        void editorTextToTranslate_Focused(object sender, FocusEventArgs e)
        {
            var pickerFromFirstSelection = (TextFormat)pckrFrom.SelectedItem;

            // Since (focused) events fire first before (selections) and second at time of selection, change
            // count to ignore editor focus event changes
            if (focusCount < 2) { focusCount++; }


            // When editor is first focused and placehoder is showing, remove placeholder text
            if (focusCount == 1)
            {
                if (pickerFromFirstSelection == TextFormat.Decimal ||
                 pickerFromFirstSelection == TextFormat.Hex ||
                   pickerFromFirstSelection == TextFormat.Base64)
                {
                    editorTextToTranslate.Text = string.Empty;
                }
            }

        }

        /// <summary>
        /// The result is cleared so that Base64 produced in the other byte mode is not left on
        /// screen. The translation is not run again.
        /// </summary>
        void swtcBase64Type_Toggled(object sender, ToggledEventArgs e)
        {
            lblResult.Text = string.Empty;
            if (e.Value)
            {
                isBase64ResultOneByte = true;
            }
            else
            {
                isBase64ResultOneByte = false;
            }
        }

        /// <summary>
        /// Each copy handler checks clipboard support, copies its label text trimmed of surrounding
        /// whitespace, and confirms only when the copy reports success. A false result shows
        /// nothing.
        /// </summary>
        async void btnCopyResults_Clicked(object sender, EventArgs e)
        {

            if (!CrossShare.Current.SupportsClipboard)
            {
                await DisplayAlert(ERROR_TITLE, "We are having some issues accessing your clipboard to copy the results", GENERAL_ALERT_DISMIS);
                return;
            }

            
            var result = await CrossShare.Current.SetClipboardText(lblResult.Text.Trim());

            if (result)
            {
                await DisplayAlert("Success", "Text copied successfully!", GENERAL_ALERT_DISMIS);
            }
        }

        /// <summary>
        /// Same steps as btnCopyResults_Clicked, reading the MD5 label. The SHA-256 and SHA-512
        /// handlers below differ only in which label they copy.
        /// </summary>
        async void btnMd5ResultCopy_Clicked(object sender, EventArgs e)
        {

            if (!CrossShare.Current.SupportsClipboard)
            {
                await DisplayAlert(ERROR_TITLE, "We are having some issues accessing your clipboard to copy the results", GENERAL_ALERT_DISMIS);
                return;
            }

            var result = await CrossShare.Current.SetClipboardText(lblMd5Result.Text.Trim());

            if (result)
            {
                await DisplayAlert("Success", "Text copied successfully!", GENERAL_ALERT_DISMIS);
            }
        }

        async void btnSha256ResultCopy_Clicked(object sender, EventArgs e)
        {
            if (!CrossShare.Current.SupportsClipboard)
            {
                await DisplayAlert(ERROR_TITLE, "We are having some issues accessing your clipboard to copy the results", GENERAL_ALERT_DISMIS);
                return;
            }

            var result = await CrossShare.Current.SetClipboardText(lblSha256Result.Text.Trim());

            if (result)
            {
               await DisplayAlert("Success", "Text copied successfully!", GENERAL_ALERT_DISMIS);
            }

        }

        async void btnSha512ResultCopy_Clicked(object sender, EventArgs e)
        {
            if (!CrossShare.Current.SupportsClipboard)
            {
                await DisplayAlert(ERROR_TITLE, "We are having some issues accessing your clipboard to copy the results", GENERAL_ALERT_DISMIS);
                return;
            }


            var result = await CrossShare.Current.SetClipboardText(lblSha512Result.Text.Trim());

            if (result)
            {
                await DisplayAlert("Success", "Text copied successfully!", GENERAL_ALERT_DISMIS);
            }

        }

        void btnDelimiter_Clicked(object sender, EventArgs e)
        {
            pckrDelimiters.Focus();
        }
        /// <summary>
        /// The label shows the selected enum name, for example "Comma", not the character itself.
        /// </summary>
        void pckrDelimiters_SelectedIndexChanged(object sender, EventArgs e)
        {
            lblDelimiter.Text = pckrDelimiters.SelectedItem.ToString();
        }

}
}
