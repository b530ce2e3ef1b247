/*
 * Fetches flashcard sets and search results from a web JSON service on a background thread. A
 * caller subscribes to events of the exposed worker and then calls GetCardset or GetSearchResults.
 * Each call stores its argument in a field, hooks a one-shot DoWork handler and starts the worker.
 * The handler unhooks itself and puts either a List<Card> or a FlashcardExchangeSearchObject into
 * e.Result. Failures are shown in message boxes and usually give a null result, and card downloads
 * report percentage progress.
 */
#region Using Directives
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.Linq;
using System.Linq;
using System.Net;
using System.Configuration;
using System.Runtime.Serialization.Json;
using System.Windows;
using BlitzCards.Data;
using BlitzCards.Data.Other;

#endregion

namespace BlitzCards.Manager
{
    /// <summary>
    /// Both operations share one BackgroundWorker, so only one can run at a time; RunWorkerAsync
    /// throws InvalidOperationException while the worker is still busy.
    /// </summary>
    public class FlashcardExchangeManager
    {
        #region Properties

        private bool isImagesOnly;

        private BackgroundWorker flashcardExchangeWorker;
        /// <summary>
        /// Callers hook RunWorkerCompleted (and ProgressChanged for card sets) here before starting
        /// an operation, then read e.Result from the completed event.
        /// </summary>
        public BackgroundWorker FlashcardExchangeWorker
        {
            get { return flashcardExchangeWorker; }
        }

        #endregion Properties

        #region Additional Properties

        /// <summary>
        /// These fields carry the public call's argument to the DoWork handler on the worker
        /// thread, because RunWorkerAsync is called without an argument.
        /// </summary>
        private string searchTerm;
        private string id;

        #endregion Additional Properties

        #region Constructor

        public FlashcardExchangeManager()
        {
            flashcardExchangeWorker = new BackgroundWorker();
        }

        public FlashcardExchangeManager(bool isImagesOnly) : this() 
        {
            this.isImagesOnly = isImagesOnly;
        }

        #endregion Constructor

        #region Cardset

        /// <summary>
        /// GetCardset
        /// </summary>
        public void GetCardset(string id)
        {
            // Stored before the worker starts so the handler reads this call's id.
            this.id = id;
            flashcardExchangeWorker.DoWork += new DoWorkEventHandler(cardsetBackgroundWorker);
            // Required because GetFlashcardExchangeRootObject calls ReportProgress, which throws
            // when the worker does not report progress.
            flashcardExchangeWorker.WorkerReportsProgress = true;
            flashcardExchangeWorker.RunWorkerAsync();
        }
        
        private void cardsetBackgroundWorker(object sender, DoWorkEventArgs e)
        {
            // The handler runs for the call that hooked it, not again on a later call.
            flashcardExchangeWorker.DoWork -= cardsetBackgroundWorker;
            e.Result = GetFlashcardExchangeRootObject(id);
        }

        #endregion Cardset

        #region Search

        /// <summary>
        /// Search for sets
        /// </summary>
        /// <param name="searchTerm"></param>
        public void GetSearchResults(string searchTerm)
        {
            this.searchTerm = searchTerm;
            flashcardExchangeWorker.DoWork += new DoWorkEventHandler(searchResultsBackgroundWorker);
            flashcardExchangeWorker.RunWorkerAsync();
        }

        private void searchResultsBackgroundWorker(object sender, DoWorkEventArgs e)
        {
            // Unhooked like the card set handler so a later GetCardset does not also run a search.
            flashcardExchangeWorker.DoWork -= searchResultsBackgroundWorker;
            e.Result = GetFlashcardExchangeSearchResult(searchTerm);
        }

        #endregion Search

        #region Helpers

        private HttpWebRequest GetWebRequest(Uri uri)
        {
            return (HttpWebRequest)WebRequest.Create(uri);
        }

        private static bool TryGetWebUri(string url, out Uri uri)
        {
            if (String.IsNullOrEmpty(url) || !Uri.TryCreate(url, UriKind.Absolute, out uri))
            {
                uri = null;
                return false;
            }
            return uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps;
        }

        /// <summary>
        /// Returns the parsed cards, or null when the request cannot be created or the JSON cannot
        /// be read; it is called from the worker thread and reports progress through the shared
        /// worker.
        /// </summary>
        public List<Card> GetFlashcardExchangeRootObject(string id)
        {
            // The base address comes from the FlashcardExchangeApi app setting, and the id is
            // inserted into the query as given.
            Uri uri = new Uri(String.Format(ConfigurationManager.AppSettings["FlashcardExchangeApi"] + "get_card_set?card_set_id={0}&api_key=YOUR_API_KEY", id));
            HttpWebRequest httpWebRequest = null;
            try
            {
                httpWebRequest = GetWebRequest(uri);
            }
            catch (Exception exception)
            {
                MessageBox.Show(String.Format(Helpers.LocalizeName("Error_InternetStream"), exception.Message), Helpers.LocalizeName("Error_Caption_InternetStream"), MessageBoxButton.OK, MessageBoxImage.Stop);
                return null;
            }
            var dataContractJsonSerializer = new DataContractJsonSerializer(typeof(FlashcardExchangeRootObject));
            var httpWebResponse = httpWebRequest.GetResponse();
            FlashcardExchangeRootObject flashcardExchangeRootObject = null;
            try
            {
                flashcardExchangeRootObject = (FlashcardExchangeRootObject)dataContractJsonSerializer.ReadObject(httpWebResponse.GetResponseStream());
            }
            catch (Exception exception)
            {
                MessageBox.Show(String.Format(Helpers.LocalizeName("Error_InternetStream") + "\n{0}", exception.Message), Helpers.LocalizeName("Error_Caption_InternetStream"), MessageBoxButton.OK, MessageBoxImage.Stop);
            }
            // The response is closed whether or not parsing succeeded; a failed parse leaves the
            // root object null, so the method returns null.
            httpWebResponse.Close();
            if (flashcardExchangeRootObject != null)
            {
                // Parse Cards
                var cards = new List<Card>();
                int index = 0;
                foreach (var flashcardExchangeCard in flashcardExchangeRootObject.results.flashcards)
                {
                    Card card = new Card();
                    card.Front = flashcardExchangeCard.question;
                    card.Back = flashcardExchangeCard.answer;
                    // Combines both sides for display, e.g. question "cat" and answer "chat" give
                    // "cat - chat".
                    card.Header = String.Format("{0} - {1}", flashcardExchangeCard.question, flashcardExchangeCard.answer);
                    Uri mediaUri;
                    // A card holds one picture and one sound: the answer's are taken when the question has none.
                    if (TryGetWebUri(flashcardExchangeCard.question_image_url, out mediaUri))
                    {
                        // Each media file is downloaded synchronously, so a set with many pictures
                        // or sounds holds the worker for the total download time.
                        card.Picture = new WebClient().DownloadData(mediaUri);
                    }
                    else if (TryGetWebUri(flashcardExchangeCard.answer_image_url, out mediaUri))
                    {
                        card.Picture = new WebClient().DownloadData(mediaUri);
                    }
                    // Audio is chosen separately from the picture, so a card can take the
                    // question's picture together with the answer's audio.
                    if (TryGetWebUri(flashcardExchangeCard.question_audio_url, out mediaUri))
                    {
                        card.Audio = new WebClient().DownloadData(mediaUri);
                    }
                    else if (TryGetWebUri(flashcardExchangeCard.answer_audio_url, out mediaUri))
                    {
                        card.Audio = new WebClient().DownloadData(mediaUri);
                    }
                    index++;
                    // Integer percentage of cards done; with 3 cards it reports 33, 66 and 100,
                    // and the count is at least 1 inside the loop.
                    flashcardExchangeWorker.ReportProgress(index * 100 / flashcardExchangeRootObject.results.flashcards.Count());
                    cards.Add(card);
                }
                return cards;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Gets FlashcardExchange Search Results
        /// </summary>
        /// <param name="searchTerm">Search Term</param>
        /// <returns>flashcardExchangeSearchObject</returns>
        public FlashcardExchangeSearchObject GetFlashcardExchangeSearchResult(string searchTerm)
        {
            string uriMask = ConfigurationManager.AppSettings["FlashcardExchangeApi"] + "search?q={0}&api_key=YOUR_API_KEY&sort=bestmatch";
            // Escaping keeps spaces and '&' in the term from breaking the query, e.g. "a&b"
            // becomes "a%26b"; a null term gives an empty q parameter.
            Uri uri = new Uri(String.Format(uriMask, Uri.EscapeDataString(searchTerm ?? String.Empty)));
            HttpWebRequest httpWebRequest = null;
            try
            {
                httpWebRequest = GetWebRequest(uri);
            }
            catch (Exception exception)
            {
                MessageBox.Show(String.Format(Helpers.LocalizeName("Error_InternetStream"), exception.Message), Helpers.LocalizeName("Error_Caption_InternetStream"), MessageBoxButton.OK, MessageBoxImage.Stop);
                return null;
            }
            var dataContractJsonSerializer = new DataContractJsonSerializer(typeof(FlashcardExchangeSearchObject));
            WebResponse httpWebResponse = null;
            try
            {
                // A failed request is shown as an informational "no search results" message rather
                // than as a stream error.
                httpWebResponse = httpWebRequest.GetResponse();
            }
            catch
            {
                MessageBox.Show(String.Format(Helpers.LocalizeName("Error_SearchResults")), Helpers.LocalizeName("Error_Caption_SearchResults"), MessageBoxButton.OK, MessageBoxImage.Information);
                return null;
            }
            FlashcardExchangeSearchObject flashcardExchangeSearchObject = null;
            try
            {
                // If parsing fails, the object stays null and the caller receives null after the
                // error message.
                flashcardExchangeSearchObject = (FlashcardExchangeSearchObject)dataContractJsonSerializer.ReadObject(httpWebResponse.GetResponseStream());
                foreach (var set in flashcardExchangeSearchObject.results.sets)
                {
                }
            }
            catch (Exception exception)
            {
                MessageBox.Show(String.Format(Helpers.LocalizeName("Error_InternetStream"), exception.Message), Helpers.LocalizeName("Error_Caption_InternetStream"), MessageBoxButton.OK, MessageBoxImage.Stop);
            }
            // The response is closed on both the success and the parse-failure path before the
            // possibly null result is returned.
            httpWebResponse.Close();
            return flashcardExchangeSearchObject;
        }

        #endregion Helpers
    }
}
