/*
 * Fetches data from the Quizlet web API: either one card set by id, turned into Cards, or one page
 * of search results. Each fetch runs on the single BackgroundWorker exposed as QuizletWorker.
 * GetCardset and GetSearchResults store their argument in a field, attach a one-shot DoWork
 * handler and start the worker. The handler passes the stored value to the matching synchronous
 * fetch method and puts what it returns into e.Result. Failures caught while creating the request,
 * getting the response or parsing it show a localized error box.
 */
using System;
using System.Linq;
using System.Net;
using System.Configuration;
using System.Collections.Generic;
using System.Windows;
using System.IO;
using System.Runtime.Serialization.Json;
using System.ComponentModel;
using BlitzCards.Data.Other;
using BlitzCards.Data;


namespace BlitzCards.Manager
{
    public class QuizletManager
    {
        /// <summary>
        /// When true, search requests ask the API for sets that have images only.
        /// </summary>
        private bool isImagesOnly;
        public QuizletManager(bool isImagesOnly):this()
        {
            this.isImagesOnly = isImagesOnly;
        }
        public QuizletManager()
        {
            quizletWorker = new BackgroundWorker();
        }

        private BackgroundWorker quizletWorker;
        /// <summary>
        /// Exposed so callers can subscribe to the worker's completion and progress events and read
        /// e.Result.
        /// </summary>
        public BackgroundWorker QuizletWorker { get { return quizletWorker; } }
        /// <summary>
        /// Downloads a cardset
        /// </summary>
        public void GetCardset(string id)
        {
            // RunWorkerAsync is called without an argument, so the id reaches the handler through
            // this field. Calling again while the worker is still busy makes RunWorkerAsync throw
            // InvalidOperationException.
            this.id = id;
            quizletWorker.DoWork += cardsetBackgroundWorker;
            // Needed by the ReportProgress call in GetQuizletRootObject, which throws
            // InvalidOperationException when progress reporting is off.
            quizletWorker.WorkerReportsProgress = true;
            quizletWorker.RunWorkerAsync();
            
        }
        private void cardsetBackgroundWorker(object sender, DoWorkEventArgs e)
        {
            // The handler runs for the call that hooked it, not again on a later call.
            quizletWorker.DoWork -= cardsetBackgroundWorker;
            e.Result = GetQuizletRootObject(id);
        }
        public void GetSearchResults(string searchTerm)
        {
            this.searchTerm = searchTerm;
            // Progress reporting is not switched on here; the search result is delivered through
            // e.Result.
            quizletWorker.DoWork += searchResultsBackgroundWorker;
            quizletWorker.RunWorkerAsync();
            
        }
        private void searchResultsBackgroundWorker(object sender, DoWorkEventArgs e)
        {
            // Detaches itself for the same reason as cardsetBackgroundWorker.
            quizletWorker.DoWork -= searchResultsBackgroundWorker;
            e.Result = GetQuizletSearchResult(searchTerm);
        }
        string searchTerm, id;   
        HttpWebRequest GetWebRequest(Uri uri)
        {
            return (HttpWebRequest)WebRequest.Create(uri);
        }
        public List<Card> GetQuizletRootObject(string id)
        {
            // The id is placed in the path after the configured QuizletApi base address. For
            // example, id 415 gives the base followed by sets/415 and the client_id query.
            Uri uri = new Uri(String.Format(ConfigurationManager.AppSettings["QuizletApi"] + "sets/{0}?client_id=YOUR_CLIENT_ID", id));
            HttpWebRequest request = null;
            try
            {
                request = GetWebRequest(uri);
            }
            catch (Exception e)
            {
                MessageBox.Show(String.Format(Helpers.LocalizeName("Error_InternetStream"), e.Message)
                       , Helpers.LocalizeName("Error_Caption_InternetStream"), MessageBoxButton.OK, MessageBoxImage.Error);
                // Returning null tells the caller that no cards were loaded.
                return null;
            }
            DataContractJsonSerializer serializer = new DataContractJsonSerializer(typeof(QuizletRootObject));
            WebResponse response = request.GetResponse();
            QuizletRootObject quizletRootObject = null;
            try
            {
                quizletRootObject = (QuizletRootObject)serializer.ReadObject(response.GetResponseStream());
            }
            catch (Exception jex)
            {
                MessageBox.Show(String.Format(Helpers.LocalizeName("Error_InternetStream"), jex.Message)
                       , Helpers.LocalizeName("Error_Caption_InternetStream"), MessageBoxButton.OK, MessageBoxImage.Error);
            }
            response.Close();
            // A failed parse leaves quizletRootObject null, so the method returns null after
            // showing the error box.
            if (quizletRootObject != null)
            {
                var cards = new List<Card>();
                var count = 0;
                foreach (QuizletTerm term in quizletRootObject.terms)
                {
                    var card = new Card();
                    card.Front = term.term;
                    card.Back = term.definition;
                    // Header joins both sides. For example, term Hund and definition dog give
                    // "Hund - dog".
                    card.Header = String.Format("{0} - {1}", term.term, term.definition);
                    count++;
                    if (term.image != null)
                    {
                        // The picture is downloaded synchronously, on the worker thread when run
                        // through GetCardset, and kept as raw bytes.
                        card.Picture = new WebClient().DownloadData(term.image.url);
                    }
                    // The count is raised before this line, and integer division is used. Card 3
                    // of 8 reports 300 / 8 = 37, and the last card reports 100.
                    quizletWorker.ReportProgress((count * 100) / quizletRootObject.terms.Count());
                    cards.Add(card);
                }
                return cards;
            }
            return null;
        }
        public QuizletSearchObject GetQuizletSearchResult(string searchTerm)
        {
            // The images-only variant adds images_only=1. Both variants ask for sets sorted by
            // most studied, 50 per page.
            string urlResult = isImagesOnly ? ConfigurationManager.AppSettings["QuizletApi"] + "search/sets?client_id=YOUR_CLIENT_ID&q={0}&sort=most_studied&per_page=50&images_only=1"
                                            : ConfigurationManager.AppSettings["QuizletApi"] + "search/sets?client_id=YOUR_CLIENT_ID&q={0}&sort=most_studied&per_page=50";

            // The term is escaped for the query string, and null becomes an empty term. For
            // example, "big cats" is sent as big%20cats.
            Uri uri = new Uri(String.Format(urlResult, Uri.EscapeDataString(searchTerm ?? string.Empty)));
            HttpWebRequest request = null;
            try
            {
                request = GetWebRequest(uri);
            }
            catch (Exception e)
            {
                MessageBox.Show(String.Format(Helpers.LocalizeName("Error_InternetStream"), e.Message), Helpers.LocalizeName("Error_Caption_InternetStream"),
                    MessageBoxButton.OK, MessageBoxImage.Error);
                return null;
            }
            DataContractJsonSerializer serializer = new DataContractJsonSerializer(typeof(QuizletSearchObject));

            WebResponse response = null;
            try
            {
                response = request.GetResponse();
            }
            catch
            {
                // A failed request is reported as an information box about search results, not as
                // a network error.
                MessageBox.Show(String.Format(Helpers.LocalizeName("Error_SearchResults")), 
                    Helpers.LocalizeName("Error_Caption_SearchResults"), MessageBoxButton.OK, MessageBoxImage.Information);
             return null;
            }
            QuizletSearchObject result = null;
            try
            {
                result = (QuizletSearchObject)serializer.ReadObject(response.GetResponseStream());
                foreach (QuizletSearchDetails details in result.sets)
                {
                    // Each returned set converts its own timestamps right after parsing.
                    details.ConvertTimestamps();
                }
            }
            catch (Exception e)
            {
                // If parsing fails, result stays null. If a ConvertTimestamps call throws, the
                // parsed result is still returned, with only the sets before it converted.
                MessageBox.Show(String.Format(Helpers.LocalizeName("Error_InternetStream"), e.Message)
                       , Helpers.LocalizeName("Error_Caption_InternetStream"), MessageBoxButton.OK, MessageBoxImage.Error);
            }
            response.Close();
            return result;
        }

    }
}
