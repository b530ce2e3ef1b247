/*
 * Runs one modal edit of a card. The constructor picks the editor view by card style and hands it
 * a clone of the card. The view model's events call the handlers here, and ShowEditor blocks until
 * the window closes, returning the edited clone only when OK was pressed. Pictures are kept as
 * bytes, read from a file or re-encoded from the clipboard as PNG. Audio stays in the view model
 * until OK writes it to an mp3 named after the card's ID in the work folder, or deletes that file.
 * The header follows the card text until the user types a title.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Media.Imaging;
using BlitzCards.Data;
using BlitzCards.ViewModels;
using BlitzCards.Views;
using BlitzFramework.Converter;
using BlitzFramework.Manager;
using Microsoft.Win32;

namespace BlitzCards.Controllers
{
    /// <summary>
    /// Shows the card editor of the category's card style for a new card or to edit one.
    /// The editor works on a copy of the card, so Cancel drops the edits.
    /// </summary>
    public class CardEditorController
    {
        private CardEditor View;
        private CardEditorViewModel ViewModel;
        /// <summary>
        /// Set only in vm_Ok, so Cancel or closing the window any other way leaves it null and
        /// ShowEditor returns null.
        /// </summary>
        private Card result;
        private bool isNew;
        /// <summary>
        /// Once true, text changes no longer overwrite the header.
        /// </summary>
        private bool isTitleManuallyChanged;

        /// <summary>
        /// CardNumber and CategoryName are read only by ShowEditor, for a new card when
        /// IsCategoryTitle is on, so they must be set before that call.
        /// </summary>
        public int CardNumber { get; set; }
        public string CategoryName { get; set; }

        public CardEditorController(Window owner, CardStyle cardStyle)
            : this(new Card(), owner, cardStyle)
        {
            // Runs after the chained constructor has compared the empty card's header with its
            // automatic one, so a new card always starts with automatic titles.
            isNew = true;
            isTitleManuallyChanged = false;
        }

        public CardEditorController(Card card, Window owner, CardStyle cardStyle)
        {
            // CardStyle.General gets the general editor; any other style gets the vocabulary
            // editor.
            View = cardStyle == CardStyle.General ? (CardEditor)new GeneralCardEditor() : new VocabularyCardEditor();
            View.Owner = owner;
            View.TitleManuallyChanged += new EventHandler(View_TitleManuallyChanged);
            View.Closed += new EventHandler(View_Closed);

            ViewModel = CreateViewModel();
            // The editor changes only the clone, so the caller's card is untouched until it takes
            // the returned card.
            ViewModel.Card = (Card)card.Clone();
            ViewModel.Audiofile = card.Audio;
            // A header that differs from the automatic one counts as typed by the user. Example:
            // front "dog" and back "Hund" with both title options on give "dog - Hund", so a
            // header of "Animals 3" counts as typed and is kept.
            isTitleManuallyChanged = card.Header != AutoHeader(card);
            View.ViewModel = ViewModel;
        }

        private CardEditorViewModel CreateViewModel()
        {
            CardEditorViewModel vm = new CardEditorViewModel();
            vm.Ok += new EventHandler(vm_Ok);
            vm.Cancel += new EventHandler(vm_Cancel);
            vm.OpenImage += new EventHandler(vm_OpenImage);
            vm.ClipboardImage += new EventHandler(vm_ClipboardImage);
            vm.DeleteImage += new EventHandler(vm_DeleteImage);
            vm.OpenAudio += new EventHandler(vm_OpenAudio);
            vm.DeleteAudio += new EventHandler(vm_DeleteAudio);
            vm.PlayAudio += new EventHandler(vm_PlayAudio);
            vm.CloseAudio += new EventHandler(vm_CloseAudio);
            vm.CardTextChanged += new EventHandler(vm_CardTextChanged);
            return vm;
        }

        /// <summary>
        /// Shows the editor; returns the new or edited card, or null on cancel.
        /// </summary>
        public Card ShowEditor()
        {
            if (isNew && Preferences.IsCategoryTitle)
            {
                // Example: CategoryName "Animals" and CardNumber 3 give "Animals 3".
                // isTitleManuallyChanged stays false, so with automatic titles on, the next text
                // change replaces this header.
                ViewModel.Card.Header = String.Format("{0} {1}", CategoryName, CardNumber);
            }
            // Blocks until the window is closed by OK, Cancel or the window itself.
            View.ShowDialog();
            return result;
        }

        /// <summary>
        /// The title a card gets from its front and/or back, as the preferences choose, as long as the user has not typed one.
        /// </summary>
        private static string AutoHeader(Card card)
        {
            XamlTextConverter converter = new XamlTextConverter();
            // The converter turns the formatted XAML text into plain text for the title.
            string front = (string)converter.Convert(card.Front, typeof(string), null, null);
            string back = (string)converter.Convert(card.Back, typeof(string), null, null);
            // With the back option off, the front alone is returned, even if the front option is
            // off too. With the back on and the front off, the back alone is returned. With both
            // on, the result is "front - back".
            if (!Preferences.IsBackTitle)
                return front;
            if (!Preferences.IsFrontTitle)
                return back;
            return String.Format("{0} - {1}", front, back);
        }

        private string TempAudioPath
        {
            // vm_PlayAudio plays this file and vm_CloseAudio stops it, so both must use the same
            // path.
            get { return Preferences.WorkDir + @"\temp.mp3"; }
        }

        void View_TitleManuallyChanged(object sender, EventArgs e)
        {
            isTitleManuallyChanged = true;
        }

        void vm_CardTextChanged(object sender, EventArgs e)
        {
            // The header is rewritten on every text change only while no title was typed,
            // automatic titles are on, and at least one side is chosen for the title.
            if (!isTitleManuallyChanged && Preferences.IsAutoTitle && (Preferences.IsFrontTitle || Preferences.IsBackTitle))
            {
                ViewModel.Card.Header = AutoHeader(ViewModel.Card);
            }
        }

        void vm_OpenImage(object sender, EventArgs e)
        {
            OpenFileDialog dialog = new OpenFileDialog();
            dialog.Filter = "Images (*.bmp;*.gif;*.jpg;*.jpeg;*.png)|*.bmp;*.gif;*.jpg;*.jpeg;*.png";
            bool? success = dialog.ShowDialog();
            // ShowDialog returns a nullable bool; a null or false result means the user cancelled,
            // and the picture is left as it was.
            if (success.HasValue && success.Value == true)
            {
                // The whole file is stored as the picture's bytes, in its own format.
                ViewModel.Card.Picture = File.ReadAllBytes(dialog.FileName);
            }
        }

        void vm_ClipboardImage(object sender, EventArgs e)
        {
            BitmapSource image = Clipboard.GetImage();
            // GetImage returns null when the clipboard holds no image; the picture is then left
            // unchanged.
            if (image != null)
            {
                // The bitmap is encoded as PNG so the picture holds file bytes, like a picture
                // loaded from disk.
                PngBitmapEncoder encoder = new PngBitmapEncoder();
                encoder.Frames.Add(BitmapFrame.Create(image));
                MemoryStream stream = new MemoryStream();
                encoder.Save(stream);
                ViewModel.Card.Picture = stream.ToArray();
            }
        }

        void vm_DeleteImage(object sender, EventArgs e)
        {
            ViewModel.Card.Picture = null;
        }

        void vm_OpenAudio(object sender, EventArgs e)
        {
            byte[] audio = AudioManager.OpenAudio();
            // A null result, as on a cancelled choice, keeps the current audio.
            if (audio != null)
            {
                ViewModel.Audiofile = audio;
            }
        }

        void vm_DeleteAudio(object sender, EventArgs e)
        {
            ViewModel.Audiofile = null;
        }

        void vm_PlayAudio(object sender, EventArgs e)
        {
            // With no audio added, speech reads the card aloud instead.
            if (ViewModel.IsAudioAdded)
            {
                SystemContainer.Audio.Play(TempAudioPath);
            }
            else
            {
                SystemContainer.SpeechManager.Say(ViewModel.Card);
            }
        }

        void vm_CloseAudio(object sender, EventArgs e)
        {
            SystemContainer.Audio.Stop(TempAudioPath);
        }

        /// <summary>
        /// Keeps the edits and puts the audio where the card's audio is played from.
        /// </summary>
        void vm_Ok(object sender, EventArgs e)
        {
            // Each card's audio lives at the work folder's card ID plus ".mp3".
            string path = Preferences.WorkDir + @"\" + ViewModel.Card.ID + ".mp3";
            ViewModel.Card.Audio = ViewModel.Audiofile;
            // Playback of that file is stopped before it is overwritten or deleted.
            SystemContainer.Audio.Stop(path);
            if (ViewModel.Card.Audio != null)
            {
                File.WriteAllBytes(path, ViewModel.Card.Audio);
            }
            else if (File.Exists(path))
            {
                File.Delete(path);
            }

            result = ViewModel.Card;
            View.Close();
        }

        void vm_Cancel(object sender, EventArgs e)
        {
            View.Close();
        }

        void View_Closed(object sender, EventArgs e)
        {
            // Runs on every close. On OK the audio has already been copied into Card.Audio, so
            // clearing the view model here does not touch the result.
            ViewModel.Audiofile = null;
        }
    }
}
