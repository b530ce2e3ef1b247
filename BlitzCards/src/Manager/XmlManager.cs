/*
 * Opens and saves card-set files on a BackgroundWorker. Open parses the XML and builds the
 * categories in the background into an OpenedSet. On completion it copies the set's metadata and
 * categories into SystemContainer.DataManager. Save builds the whole XML from DataManager and
 * writes it to Filename. Both report progress per category as a percentage. Both show any error in
 * a message box and then raise their Finished event whether or not the work succeeded.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using BlitzCards.Data;
using BlitzCards.EventHandling;

namespace BlitzCards.Manager
{
    /// <summary>
    /// Reads and writes a card set (.bcdb, XML) in the background: the set's metadata and its
    /// categories with their cards, pictures and audio inside.
    /// </summary>
    public class XmlManager
    {
        /// <summary>
        /// Passed to the worker as its argument when Open or Save starts, so a later change affects
        /// only the next call.
        /// </summary>
        public string Filename { get; set; }

        public event OpenProgressChangedEventHandler OpenProgressChanged;
        public event OpenProgressChangedEventHandler SaveProgressChanged;
        public event EventHandler OpenFinished;
        public event EventHandler SaveFinished;

        /// <summary>
        /// Carries the parsed result from the worker to the completion handler, so DataManager is
        /// changed only when the work has finished.
        /// </summary>
        private class OpenedSet
        {
            public XElement Root;
            public List<CardCategory> Categories = new List<CardCategory>();
        }

        public void Open()
        {
            BackgroundWorker worker = new BackgroundWorker();
            worker.WorkerReportsProgress = true;
            worker.DoWork += Open_DoWork;
            worker.ProgressChanged += (sender, e) =>
            {
                if (OpenProgressChanged != null)
                    OpenProgressChanged(this, e.ProgressPercentage);
            };
            worker.RunWorkerCompleted += Open_RunWorkerCompleted;
            worker.RunWorkerAsync(Filename);
        }

        private void Open_DoWork(object sender, DoWorkEventArgs e)
        {
            BackgroundWorker worker = (BackgroundWorker)sender;
            OpenedSet set = new OpenedSet();
            // A missing file or bad XML throws here. That ends the work, and the exception reaches
            // Open_RunWorkerCompleted as e.Error.
            set.Root = XElement.Load((string)e.Argument);
            List<XElement> categories = set.Root.Elements("Category").ToList();
            // Must exist before the audio files below are written into it.
            Directory.CreateDirectory(Preferences.WorkDir);

            for (int i = 0; i < categories.Count; i++)
            {
                // A missing CardStyle attribute gives null, which Enum.Parse rejects, ending the
                // whole open with an error.
                CardStyle style = (CardStyle)Enum.Parse(typeof(CardStyle), (string)categories[i].Attribute("CardStyle"));
                CardCategory category = style == CardStyle.General ? new GeneralCategory() : new CardCategory { CardStyle = style };
                category.ID = (string)categories[i].Attribute("ID");
                category.Title = (string)categories[i].Attribute("Title");
                // Casting an absent element to string gives null, so a missing Overview, Header,
                // Front or Back stays null.
                category.Overview = (string)categories[i].Element("Overview");

                foreach (XElement element in categories[i].Elements("Card"))
                {
                    Card card = new Card();
                    card.ID = (string)element.Attribute("ID");
                    card.Header = (string)element.Element("Header");
                    card.Front = (string)element.Element("Front");
                    card.Back = (string)element.Element("Back");
                    card.Picture = FromBase64(element.Element("Picture"));
                    card.Audio = FromBase64(element.Element("Audio"));
                    // The audio is also written as ID.mp3 in WorkDir, replacing any file of that
                    // name.
                    if (card.Audio != null)
                        File.WriteAllBytes(Path.Combine(Preferences.WorkDir, card.ID + ".mp3"), card.Audio);
                    category.Cards.Add(card);
                }
                set.Categories.Add(category);
                // With 3 categories this reports 33, 66 and then 100, by integer division. A file
                // with no categories never enters the loop, so the division by zero is never
                // reached.
                worker.ReportProgress((i + 1) * 100 / categories.Count);
            }
            e.Result = set;
        }

        private void Open_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Error == null)
            {
                OpenedSet set = (OpenedSet)e.Result;
                DataManager dataManager = SystemContainer.DataManager;
                dataManager.ID = (string)set.Root.Element("ID");
                dataManager.Summary = (string)set.Root.Element("Summary");
                dataManager.CreatedBy = (string)set.Root.Element("CreatedBy");
                dataManager.ModifiedBy = (string)set.Root.Element("ModifiedBy");
                // The explicit cast requires a CanEdit element holding an XML boolean. It runs
                // here in the completion handler, outside the worker's error capture.
                dataManager.CanEdit = (bool)set.Root.Element("CanEdit");
                // The old categories are replaced only after the whole file has been read, so a
                // failed open leaves the current set in place.
                dataManager.Categories.Clear();
                foreach (CardCategory category in set.Categories)
                    dataManager.Categories.Add(category);
            }
            else
            {
                // On error, DataManager keeps what it had. OpenFinished still fires after the
                // message box is closed.
                System.Windows.MessageBox.Show(e.Error.Message, Helpers.LocalizeName("Error_Caption_UnspecifiedError"), System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
            }

            if (OpenFinished != null)
                OpenFinished(this, EventArgs.Empty);
        }

        public void Save()
        {
            BackgroundWorker worker = new BackgroundWorker();
            worker.WorkerReportsProgress = true;
            worker.DoWork += Save_DoWork;
            worker.ProgressChanged += (sender, e) =>
            {
                if (SaveProgressChanged != null)
                    SaveProgressChanged(this, e.ProgressPercentage);
            };
            worker.RunWorkerCompleted += (sender, e) =>
            {
                if (e.Error != null)
                    System.Windows.MessageBox.Show(e.Error.Message, Helpers.LocalizeName("Error_Caption_UnspecifiedError"), System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
                if (SaveFinished != null)
                    SaveFinished(this, EventArgs.Empty);
            };
            worker.RunWorkerAsync(Filename);
        }

        private void Save_DoWork(object sender, DoWorkEventArgs e)
        {
            BackgroundWorker worker = (BackgroundWorker)sender;
            // Runs on the worker thread and reads DataManager and its collections directly while
            // the save runs.
            DataManager dataManager = SystemContainer.DataManager;
            XElement root = new XElement("CardSet",
                new XElement("ID", dataManager.ID),
                new XElement("Summary", dataManager.Summary),
                new XElement("CreatedBy", dataManager.CreatedBy),
                new XElement("ModifiedBy", dataManager.ModifiedBy),
                new XElement("CanEdit", dataManager.CanEdit));

            // Snapshots the category list, while each category's cards are still enumerated live
            // in the Select below.
            List<CardCategory> categories = dataManager.Categories.ToList();
            for (int i = 0; i < categories.Count; i++)
            {
                // A null Header, Front, Back or Overview is written as an empty element, which
                // reads back as an empty string rather than null. XAttribute takes no null value,
                // so a null title is written as empty. CardStyle is written by its enum name,
                // which Enum.Parse accepts on open. XElement skips null content, so a card without
                // a picture or audio gets no such element, and FromBase64 gives null for it on
                // open.
                root.Add(new XElement("Category",
                    new XAttribute("ID", categories[i].ID),
                    new XAttribute("Title", categories[i].Title ?? string.Empty),
                    new XAttribute("CardStyle", categories[i].CardStyle),
                    new XElement("Overview", categories[i].Overview),
                    categories[i].Cards.Select(card => new XElement("Card",
                        new XAttribute("ID", card.ID),
                        new XElement("Header", card.Header),
                        new XElement("Front", card.Front),
                        new XElement("Back", card.Back),
                        card.Picture != null ? new XElement("Picture", Convert.ToBase64String(card.Picture)) : null,
                        card.Audio != null ? new XElement("Audio", Convert.ToBase64String(card.Audio)) : null))));
                worker.ReportProgress((i + 1) * 100 / categories.Count);
            }
            // The file is written only after every category has been built, so a failure before
            // this point leaves the old file unchanged.
            root.Save((string)e.Argument);
        }

        private static byte[] FromBase64(XElement element)
        {
            // Reverses the Convert.ToBase64String used by Save. An absent element means no picture
            // or audio.
            return element != null ? Convert.FromBase64String(element.Value) : null;
        }
    }
}
