/*
 * Drives one Animator bool from panel events so that each state can show or hide the panel through
 * animation. Focus gained, focus lost and closed each write their own configurable flag. Opening
 * has no handler, so visibility changes when the manager adds focus right after opening. At
 * initialization the starting state is replayed as either closed or focus gained.
 */
using UnityEngine;

namespace Prinetix.MangoMenus
{
    [RequireComponent(typeof(Panel), typeof(Animator))]
    public class PanelAnimator : MonoBehaviour, IPanelFocusGainedHandler, IPanelFocusLostHandler, IPanelClosedHandler, IPanelInitializedHandler
    {
        /// <summary>
        /// Must match the name of a bool parameter in the Animator controller.
        /// </summary>
        [SerializeField] private string animatorProperty = "IsOpen";

        [SerializeField] private bool visibleInForeground = true;
        [SerializeField] private bool visibleInBackground = false;
        [SerializeField] private bool visibleClosed = false;

        private Animator _animator;
        private Animator animator
        {
            get 
            {
                if(_animator == null)
                {
                    // Checks this object first, where RequireComponent guarantees an Animator.
                    _animator = GetComponentInChildren<Animator>();
                }
                
                return _animator;
            }
        }
        
        public void OnPanelFocusGained()
        {
            SetVisibility(visibleInForeground);
        }
        
        public void OnPanelFocusLost()
        {
            SetVisibility(visibleInBackground);
        }

        public void OnPanelClosed()
        {
           SetVisibility(visibleClosed);
        }

        public void OnPanelInitialized(PanelInitializedArgs args)
        {
            switch(args.InitialPanelState)
            {
                case InitialPanelState.Closed:
                    {
                        OnPanelClosed();
                        break;
                    }
                case InitialPanelState.Open:
                    {
                        OnPanelFocusGained();
                        break;
                    }
            }
        }

        private void SetVisibility(bool visible)
        {
            animator.SetBool(animatorProperty, visible);
        }
    }
}
