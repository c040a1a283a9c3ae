/*
 * Opens sharing dialogs and studio pages in the system browser through Application.OpenURL. Share
 * texts come from entries 0 and 1 of a Vocabulary on the same GameObject. The wave-number variants
 * insert the integer saved under "WaveNumberSave" (0 if never saved) into entry 1, so that entry
 * must hold a {0} placeholder. The VK methods only open the studio page.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Source.Scripts.SocialsTools
{
    public class Social : MonoBehaviour
    {
        private Vocabulary voc;
        #region Awake

        private void Awake()
        {
            // Stays null when the GameObject has no Vocabulary, and GetVocString then returns a
            // placeholder string.
            voc = gameObject.GetComponent<Vocabulary>();
        }

        #endregion

        #region Constants

        private const string TwitterAddress = "http://twitter.com/intent/tweet";

        private const string FacebookAddress = "http://www.facebook.com/dialog/feed";
        private const string FacebookAppId = "YOUR_FACEBOOK_APP_ID";

        #endregion

        /// <summary>
        /// Builds the tweet intent query from four escaped values. An empty url still produces an
        /// empty url= parameter.
        /// </summary>
        public void TwitterShare(
            string text,
            string url,
            string related,
            string lang = "en")
        {
            Application.OpenURL(
                string.Concat(TwitterAddress, "?",
                    "text=", WWW.EscapeURL(text)) +
                    "&" + "url=" + WWW.EscapeURL(url) +
                    "&" + "related=" + WWW.EscapeURL(related) +
                    "&" + "lang=" + WWW.EscapeURL(lang));
        }

        /// <summary>
        /// Every value except the fixed app id is URL-escaped before being appended to the feed
        /// dialog query.
        /// </summary>
        public void FacebookShare(
            string link,
            string pictureLink,
            string name,
            string caption,
            string description,
            string redirectUri)
        {
            Application.OpenURL(
                string.Concat(FacebookAddress, "?",
                    "app_id=" + FacebookAppId) +
                    "&" + "link=" + WWW.EscapeURL(link) +
                    "&" + "picture=" + WWW.EscapeURL(pictureLink) +
                    "&" + "name=" + WWW.EscapeURL(name) +
                    "&" + "caption=" + WWW.EscapeURL(caption) +
                    "&" + "description=" + WWW.EscapeURL(description) +
                    "&" + "redirect_uri=" + WWW.EscapeURL(redirectUri));
        }

        public void GoToFacebook()
        {
            Application.OpenURL("https://www.facebook.com/SampleStudioPage");
        }

        public void GoToVK()
        {
            Application.OpenURL("http://vk.com/samplestudiopage");
        }

        public void GoToTwitter()
        {
            Application.OpenURL("https://twitter.com/SampleStudioPage");
        }

        public void VkShareGameLink()
        {
            GoToVK();
        }

        public void FbShareGameLink()
        {
            var link = "https://play.google.com/store/apps/details?id=com.samplestudio.endless.td";
            var pictureLink = "http://images.example/share.jpg";
            var name = "Endless TD";
            var caption = "SampleStudio";
            var description = GetVocString(0);
            var redirectUri = "https://play.google.com/store/apps/details?id=com.samplestudio.endless.td";

            FacebookShare(link, pictureLink, name, caption, description, redirectUri);
        }

        public void TwShareGameLink()
        {
            var text = GetVocString(0);
            
            // Tweets are always tagged with language "ru", whatever language is current.
            TwitterShare(text, string.Empty, "@SampleStudioPage", "ru");
        }

        public void VkShareWaveNumber()
        {
            GoToVK();
        }

        public void FbShareWaveNumber()
        {
            var link = "https://play.google.com/store/apps/details?id=com.samplestudio.endless.td";
            var pictureLink = "http://images.example/share.jpg";
            var name = "Endless TD";
            var caption = "SampleStudio";
            var description = string.Format(GetVocString(1), PlayerPrefs.GetInt("WaveNumberSave"));
            var redirectUri = "https://play.google.com/store/apps/details?id=com.samplestudio.endless.td";
            
            FacebookShare(link, pictureLink, name, caption, description, redirectUri);
        }

        public void TwShareWaveNumber()
        {
            var text = string.Format(GetVocString(1), PlayerPrefs.GetInt("WaveNumberSave"));
            TwitterShare(text, string.Empty, "@SampleStudioPage", "ru");
        }

        /// <summary>
        /// i must be a valid index into voc.text, which Vocabulary fills from the current language.
        /// </summary>
        private string GetVocString(int i)
        {
            if (voc != null)
                return voc.text[i];
            return "<<NoString>>";
        }
    }
}
