/*
 * Plays a one-shot sound on the required AudioSource for each of the four panel events, each
 * controlled by its own AudioOption toggle. PlayOneShot lets clips overlap, so an open followed at
 * once by focus gained can sound both. Without an initialized handler, a panel that starts open
 * plays nothing.
 */
using UnityEngine;

namespace Prinetix.MangoMenus
{
    [RequireComponent(typeof(AudioSource))]
    public class PanelAudio : MonoBehaviour, IPanelOpenedHandler, IPanelFocusGainedHandler, IPanelFocusLostHandler, IPanelClosedHandler
    {
        public AudioOption OpenAudio;
        public AudioOption FocusGainedAudio;
        public AudioOption FocusLostAudio;
        public AudioOption CloseAudio;

        private AudioSource _source;
        private AudioSource source
        {
            get
            {
                if(_source == null)
                {
                    _source = GetComponent<AudioSource>();
                }

                return _source;
            }
        }

        public void OnPanelOpened()
        {
            if(OpenAudio.UseOption)
            {
                source.PlayOneShot(OpenAudio.Clip);
            }
        }

        public void OnPanelFocusGained()
        {
            if(FocusGainedAudio.UseOption)
            {
                source.PlayOneShot(FocusGainedAudio.Clip);
            }
        }

        public void OnPanelFocusLost()
        {
            if(FocusLostAudio.UseOption)
            {
                source.PlayOneShot(FocusLostAudio.Clip);
            }
        }

        public void OnPanelClosed()
        {
            if(CloseAudio.UseOption)
            {
                source.PlayOneShot(CloseAudio.Clip);
            }
        }

        /// <summary>
        /// Serializable so Unity shows it in the inspector; Clip plays only when UseOption is true.
        /// </summary>
        [System.Serializable]
        public struct AudioOption
        {
            public bool UseOption;
            public AudioClip Clip;
        }
    }
}
