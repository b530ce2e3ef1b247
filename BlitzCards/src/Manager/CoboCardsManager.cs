/*
 * Downloads card sets and search results from the web API whose address is the CoboCardsApi app
 * setting. GetCardset and GetSearchResults store their argument in a field, attach a DoWork
 * handler that removes itself, and start the shared BackgroundWorker. That handler puts the
 * fetched object into e.Result, where RunWorkerCompleted subscribers can read it through
 * CoboCardsWorker. GetCoboCardsRootObject turns the XML reply into Card objects and reports
 * progress, while GetCoboCardsSearchResult returns the deserialized reply as it is. Handled
 * failures show a message box and yield null. The worker must be idle before either start method
 * is called, because RunWorkerAsync throws while it is busy.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Configuration;
using System.Xml.Serialization;
using System.ComponentModel;
using System.Windows;
using BlitzCards.Data;

namespace BlitzCards.Manager
{
    public class CoboCardsManager
    {
        /// <summary>
        /// This single worker serves both fetches; its ProgressChanged and RunWorkerCompleted
        /// events are how progress and results leave this class.
        /// </summary>
        private System.ComponentModel.BackgroundWorker coboCardsWorker;
        /// <summary>
        /// These are hand-off fields: the start methods write them before RunWorkerAsync, and the
        /// DoWork handlers read them on the pool thread.
        /// </summary>
        private string searchTerm;
        private string id;

        public BackgroundWorker CoboCardsWorker
        {
            get { return coboCardsWorker; }
        }        

        public CoboCardsManager()
        {
            coboCardsWorker = new System.ComponentModel.BackgroundWorker();
        }

        public void GetCardset(string id)
        {
            this.id = id;
            coboCardsWorker.DoWork += new DoWorkEventHandler(cardsetBackgroundWorker);
            // This must be set before RunWorkerAsync, because GetCoboCardsRootObject calls
            // ReportProgress, which throws while progress reporting is off; the flag then stays
            // set for later searches.
            coboCardsWorker.WorkerReportsProgress = true;
            coboCardsWorker.RunWorkerAsync();
        }

        private void cardsetBackgroundWorker(object sender, DoWorkEventArgs e)
        {
            // The handler runs for the call that hooked it, not again on a later call.
            coboCardsWorker.DoWork -= cardsetBackgroundWorker;
            // The result is the card list, or null when the request or parsing fails or the reply
            // status is not "ok".
            e.Result = GetCoboCardsRootObject(id);
        }
       

        public void GetSearchResults(string searchTerm)
        {
            this.searchTerm = searchTerm;
            coboCardsWorker.DoWork += new DoWorkEventHandler(searchResultsBackgroundWorker);
            // Progress reporting is not switched on here; the search path never calls
            // ReportProgress.
            coboCardsWorker.RunWorkerAsync();
        }


        private void searchResultsBackgroundWorker(object sender, DoWorkEventArgs e)
        {
            coboCardsWorker.DoWork -= searchResultsBackgroundWorker;
            e.Result =  GetCoboCardsSearchResult(searchTerm);
        }

        private HttpWebRequest GetWebRequest(Uri uri)
        {
            return (HttpWebRequest)System.Net.WebRequest.Create(uri);
        }

        public List<Card> GetCoboCardsRootObject(string id)
        {
            // The query names the method cc.pool.getCards and passes the set id; the Uri is built
            // before the try, so a malformed address throws out to the worker instead of showing a
            // message.
            Uri uri = new Uri(ConfigurationManager.AppSettings["CoboCardsApi"] + "?api_key=YOUR_API_KEY&set_id=" + id + "&method=cc.pool.getCards");
            HttpWebRequest webRequest = null;
            try
            {
                webRequest = GetWebRequest(uri);
            }
            catch (Exception ex)
            {
                MessageBox.Show(String.Format(Helpers.LocalizeName("Error_InternetStream"), ex.Message), Helpers.LocalizeName("Error_Caption_InternetStream"), MessageBoxButton.OK, MessageBoxImage.Error);
                return null;
            }

            XmlSerializer deserializer = new XmlSerializer(typeof(BlitzCards.Data.Other.CoboCards.Set.rsp));
            // GetResponse is outside any try, so an HTTP or network failure throws out of DoWork,
            // and BackgroundWorker delivers it as the Error of RunWorkerCompleted.
            WebResponse response = webRequest.GetResponse();

            // Fehler in XML abfangen
            Data.Other.CoboCards.Set.rsp result = null;
            try
            {
                result = (BlitzCards.Data.Other.CoboCards.Set.rsp)deserializer.Deserialize(response.GetResponseStream());
            }
            catch (Exception ex)
            {
                MessageBox.Show(String.Format(Helpers.LocalizeName("Error_InternetStream"), ex.Message), Helpers.LocalizeName("Error_Caption_InternetStream"), MessageBoxButton.OK, MessageBoxImage.Hand);
            }
            // The response is closed whether or not parsing succeeded.
            response.Close();

            // A parse failure leaves result null, and any status other than "ok" is treated the
            // same way and yields null.
            if (result != null && result.stat == "ok")
            {
                List<Card> cards = new List<Card>();
                // i counts handled cards for the progress percent: with 3 cards, integer division
                // reports 100/3 = 33, then 66, then 100.
                int i = 0;
                foreach (var coboCardsCard in result.cards)
                {                    
                    Card card = new Card();
                    card.Front = coboCardsCard.title;
                    card.Back = coboCardsCard.content;
                    // The header joins both sides, so title "A" and content "B" give "A - B".
                    card.Header = coboCardsCard.title + " - " + coboCardsCard.content;
                    i++;

                    try
                    {
                        // Only the first image is fetched; an empty image list or a failed
                        // download is swallowed and leaves Picture unset, and the card is still
                        // added.
                        if (coboCardsCard.images != null)
                        {
                            WebClient wc = new WebClient();
                            card.Picture = wc.DownloadData(coboCardsCard.images[0].url);
                        }
                    }
                    catch 
                    {

                    }

                    // This is raised on the worker thread, and ProgressChanged handlers receive it
                    // on the starting thread when that thread has a synchronization context.
                    coboCardsWorker.ReportProgress(((i * 100) / result.cards.Count()));
                    
                    cards.Add(card);
                }
                
                return cards;
            }

            return null;
        }        

        public Data.Other.CoboCards.Search.rsp GetCoboCardsSearchResult(string searchTerm)
        {
            string url = ConfigurationManager.AppSettings["CoboCardsApi"] + "?api_key=YOUR_API_KEY&text={0}&method=cc.pool.search";
            // A null term becomes empty, and escaping keeps spaces or & from breaking the query,
            // so "a b&c" becomes "a%20b%26c".
            Uri uri = new Uri(string.Format(url, Uri.EscapeDataString(searchTerm ?? string.Empty)));
            HttpWebRequest webRequest = null;
            try
            {
                webRequest = GetWebRequest(uri);
            }
            catch (Exception ex)
            {
                MessageBox.Show(String.Format(Helpers.LocalizeName("Error_InternetStream"), ex.Message), Helpers.LocalizeName("Error_Caption_InternetStream"), MessageBoxButton.OK, MessageBoxImage.Error);
                return null;
            }            

            XmlSerializer deserializer = new XmlSerializer(typeof(BlitzCards.Data.Other.CoboCards.Search.rsp));
            WebResponse response = null;
            // Unlike the set fetch, a failed request here is caught, shown as an information
            // message, and returns null.
            try
            {
                response = webRequest.GetResponse();
            }
            catch
            {
                MessageBox.Show(String.Format(Helpers.LocalizeName("Error_SearchResults")), Helpers.LocalizeName("Error_Caption_SearchResults"), MessageBoxButton.OK, MessageBoxImage.Information);
                return null;
            }

            // Fehler in Stream abfangen
            BlitzCards.Data.Other.CoboCards.Search.rsp result = null;
            try
            {
                result = (BlitzCards.Data.Other.CoboCards.Search.rsp)deserializer.Deserialize(response.GetResponseStream());
            }
            catch (Exception ex)
            {
                MessageBox.Show(String.Format(Helpers.LocalizeName("Error_InternetStream"), ex.Message), Helpers.LocalizeName("Error_Caption_InternetStream"), MessageBoxButton.OK, MessageBoxImage.Error);
            }
            response.Close();

            // The return is null after a parse error; otherwise it is the deserialized reply,
            // whatever its status.
            return result;
        }
    }
}
