/*
 * Backs the card editing dialog by wrapping a Card, tracking whether audio or a clipboard image is
 * attached, and exposing commands whose handlers only raise events, so the view does the actual
 * file, clipboard and playback work. Audio is not held in memory but in a temp.mp3 file under
 * Preferences.WorkDir, which the Audiofile property writes, reads and deletes. Edits to the card's
 * Front or Back are forwarded as CardTextChanged. IsAudioPlayable is recomputed whenever
 * IsAudioAdded changes.
 */
using System;
using System.IO;
using BlitzFramework.Presentation;
using System.Windows.Input;
using BlitzFramework.Command;
using BlitzCards.Data;
using System.ComponentModel;

namespace BlitzCards.ViewModels
{
    /// <summary>
    /// ViewModel to edit a card (front and backsite for text, audio and images).
    /// </summary>
    public class CardEditorViewModel : ViewModelBase
    {
        /// <summary>
        /// The wrapped main card with front and backside
        /// </summary>
        private Card card;
        public Card Card
        {
            get { return card; }
            set
            {
                // The card before it no longer forwards its edits.
                if (card != null)
                {
                    card.PropertyChanged -= new PropertyChangedEventHandler(card_PropertyChanged);
                }
                card = value;

                // Subscribes only when the new card is non-null; assigning null just stores the
                // null and notifies.
                if (card != null)
                {
                    card.PropertyChanged += new PropertyChangedEventHandler(card_PropertyChanged);
                }

                OnPropertyChanged("Card");
            }
        }

        void card_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only changes to the two text sides are forwarded; any other property change of the
            // card is ignored here.
            if (e.PropertyName == "Front" || e.PropertyName == "Back")
            {
                if (CardTextChanged != null)
                {
                    CardTextChanged(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Is some audio added to the card?
        /// </summary>
        private bool isAudioAdded;
        public bool IsAudioAdded
        {
            get
            {
                return isAudioAdded;
            }
            set
            {
                isAudioAdded = value;
                OnPropertyChanged("IsAudioAdded");
                // IsAudioPlayable is derived from this flag, so bindings to it must be told to
                // refresh as well.
                OnPropertyChanged("IsAudioPlayable");
            }
        }

        public bool IsAudioPlayable
        {
            get
            {
                // True if text-to-speech is enabled in Preferences or a recording is attached; for
                // example, TTS off and no audio gives false, leaving nothing to play.
                return Preferences.IsAudioTTSEnabled || IsAudioAdded;
            }
        }

        /// <summary>
        /// Is the image added via the clipboard (it is copied!)
        /// </summary>
        private bool isImageClipboard;
        public bool IsImageClipboard
        {
            get
            {
                return isImageClipboard;
            }
            set
            {
                isImageClipboard = value;
                OnPropertyChanged("IsImageClipboard");
            }
        }

        private byte[] imageFile;
        public byte[] Imagefile
        {
            get
            {
                return imageFile;
            }
            set
            {
                imageFile = value;
                OnPropertyChanged("Imagefile");
            }
        }

        private byte[] audiofile;
        public byte[] Audiofile
        {
            get
            {
                // The audio lives only in the temp file, so a missing file means no audio and
                // yields null; otherwise any playback of that path is stopped before the file is
                // opened.
                if (!File.Exists(Preferences.WorkDir + @"\temp.mp3"))
                {
                    return null;
                }
                SystemContainer.Audio.Stop(Preferences.WorkDir + @"\temp.mp3");

                Stream s = File.Open(Preferences.WorkDir + @"\temp.mp3", FileMode.Open);

                // Reads the whole file in one Read call into a buffer sized to the stream length.
                byte[] file = new byte[s.Length];
                s.Read(file, 0, file.Length);
                s.Close();
                return file;
            }
            set
            {
                // CloseAudio is raised before anything is deleted, so subscribers can let go of
                // the old temp file first.
                if (CloseAudio != null)
                {
                    CloseAudio(this, EventArgs.Empty);
                }
                // The previous recording is always removed, whether the new value is data or null.
                if (File.Exists(Preferences.WorkDir + @"\temp.mp3"))
                {
                    File.Delete(Preferences.WorkDir + @"\temp.mp3");
                }

                // Null means the audio was removed: the temp file is already gone, so only the
                // flag is cleared.
                if (value == null)
                {
                    IsAudioAdded = false;
                    return;
                }

                // FileMode.Create makes a fresh temp.mp3 holding exactly the given bytes;
                // IsAudioAdded is set only after the stream is closed.
                Stream s = File.Open(Preferences.WorkDir + @"\temp.mp3", FileMode.Create);

                s.Write(value, 0, value.Length);
                s.Close();
                IsAudioAdded = true;
            }
        }

        public ICommand OpenImageCmd { get; protected set; }
        public ICommand DeleteImageCmd { get; protected set; }
        public ICommand ClipboardImageCmd { get; protected set; }
        public ICommand OpenAudioCmd { get; protected set; }
        public ICommand DeleteAudioCmd { get; protected set; }
        public ICommand PlayAudioCmd { get; protected set; }
        public ICommand OkCmd { get; protected set; }
        public ICommand CancelCmd { get; protected set; }

        public event EventHandler Ok;
        public event EventHandler Cancel;
        public event EventHandler OpenImage;
        public event EventHandler ClipboardImage;
        public event EventHandler DeleteImage;
        public event EventHandler OpenAudio;
        public event EventHandler DeleteAudio;
        public event EventHandler PlayAudio;
        public event EventHandler CloseAudio;
        public event EventHandler CardTextChanged;

        /// <summary>
        /// Each command is a DelegateCommand that calls the matching On method, which raises the
        /// event of the same name; with no subscriber the command does nothing.
        /// </summary>
        public CardEditorViewModel()
        {
            OkCmd = new DelegateCommand(OnOk);
            CancelCmd = new DelegateCommand(OnCancel);
            OpenAudioCmd = new DelegateCommand(OnOpenAudio);
            DeleteAudioCmd = new DelegateCommand(OnDeleteAudio);
            OpenImageCmd = new DelegateCommand(OnOpenImage);
            ClipboardImageCmd = new DelegateCommand(OnClipboardImage);
            DeleteImageCmd = new DelegateCommand(OnDeleteImage);
            PlayAudioCmd = new DelegateCommand(OnPlayAudio);
        }

        /// <summary>
        /// The On methods are public, so they can also be called directly; each one checks for
        /// subscribers before raising its event.
        /// </summary>
        public void OnOk(object commandParameter)
        {
            if (Ok != null)
            {
                Ok(this, EventArgs.Empty);
            }
        }

        public void OnCancel(object commandParameter)
        {
            if (Cancel != null)
            {
                Cancel(this, EventArgs.Empty);
            }
        }

        public void OnOpenImage(object commandParameter)
        {
            if (OpenImage != null)
            {
                OpenImage(this, EventArgs.Empty);
            }
        }

        public void OnClipboardImage(object commandParameter)
        {
            if (ClipboardImage != null)
            {
                ClipboardImage(this, EventArgs.Empty);
            }
        }

        public void OnDeleteImage(object commandParameter)
        {
            if (DeleteImage != null)
            {
                DeleteImage(this, EventArgs.Empty);
            }
        }

        public void OnOpenAudio(object commandParameter)
        {
            if (OpenAudio != null)
            {
                OpenAudio(this, EventArgs.Empty);
            }
        }

        public void OnDeleteAudio(object commandParameter)
        {
            if (DeleteAudio != null)
            {
                DeleteAudio(this, EventArgs.Empty);
            }
        }

        public void OnPlayAudio(object commandParameter)
        {
            if (PlayAudio != null)
            {
                PlayAudio(this, EventArgs.Empty);
            }
        }

    }
}
