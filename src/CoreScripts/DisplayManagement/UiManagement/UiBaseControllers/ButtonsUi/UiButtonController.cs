/*
 * Base button for NGUI widgets. Initialize hooks the object's UIEventListener click and press
 * events and forwards them to a linked view, with virtual hooks around each forward for
 * subclasses. While Enabled is false, as after Hide, both events are ignored. It also offers
 * color, sprite and label setters that log a warning instead of acting when the serialized
 * reference is missing, plus DOTween scale animations on the background sprite.
 */
using DG.Tweening;
using UnityEngine;

using GameLogicScripts.GameDataManagement.CommonGameUi.UiHelpScripts;

namespace CoreScripts.DisplayManagement.UiManagement.UiBaseControllers.ButtonsUi
{
	public class UiButtonController : UiBaseView {

		[SerializeField]
		protected UISprite BackgroundSprite;
		[SerializeField]
		protected UISprite IconSprite;
		[SerializeField]
		protected UILabel Label;
		
		/// <summary>
		/// Set in Initialize, which must run before any input arrives, since both handlers call
		/// into this view.
		/// </summary>
		protected IUiButtonLinkedView LinkedView;

		/// <summary>
		/// The last press state forwarded to the linked view. Subclasses may change it to control
		/// which later events get through.
		/// </summary>
		protected bool PressedState;
		
		protected bool Enabled;

		public void Initialize(IUiButtonLinkedView linkedView)
		{
			LinkedView = linkedView;

			// Handlers are added with +=, so each extra call of Initialize adds another
			// subscription.
			UIEventListener.Get(gameObject).onClick += OnButtonClicked;
			UIEventListener.Get(gameObject).onPress += OnButtonPressed;

			Enabled = true;
			
			OnInitialize();
		}

		protected virtual void OnInitialize() { }

	    private void OnButtonPressed(GameObject go, bool state)
	    {
	        if (!Enabled)
	            return;
	        
	        // Repeated events with the same state are dropped, so the view sees press then
	        // release, never press twice.
	        if (PressedState == state)
	            return;

	        PressedState = state;
	        
			LinkedView.ButtonPressed(this, state);
            AfterOnButtonPressed();
        }
	    
	    protected virtual void AfterOnButtonPressed() { }


        private void OnButtonClicked(GameObject go)
		{
			if (!Enabled)
				return;
			
			// The order is the subclass pre-click step, then the linked view, then the after-click
			// hook, so the view sees any state that BeforeButtonClicked has already changed.
			BeforeButtonClicked();
			LinkedView.ButtonClicked(this);
            AfterOnButtonClicked();
        }

        protected virtual void BeforeButtonClicked() { }
        protected virtual void AfterOnButtonClicked() { }

	    public UISprite GetBackgroundSprite()
	    {
	        return BackgroundSprite;
	    }
	    
	    public UISprite GetIconSprite()
	    {
	        return IconSprite;
	    }
	    

        public void TweenScaleX(float target, float time)
		{
			BackgroundSprite.cachedTransform.DOScaleX(target, time);
		}
		
		public void TweenPressAnimation()
		{
			Sequence sequence = DOTween.Sequence();
			
			// The two appended 0.1 s tweens play one after the other: the background shrinks to
			// 0.9, then returns to 1.0, 0.2 s in all.
			sequence.Append(BackgroundSprite.cachedTransform.DOScale(0.9f, 0.1f));
			sequence.Append(BackgroundSprite.cachedTransform.DOScale(1.0f, 0.1f));
		}

		/// <summary>
		/// Set SPRITE color
		/// </summary>
		public void SetIconSpriteColor(Color color)
	    {
	        if(IconSprite != null)
				IconSprite.color = color;
	        else
	            Debug.LogWarning("Icon sprite is null");
	    }
	    
	    /// <summary>
	    /// Set SPRITE color
	    /// </summary>
	    public void SetBackgroundSpriteColor(Color color)
	    {
	        if(BackgroundSprite != null)
				BackgroundSprite.color = color;
	        else
	            Debug.LogWarning("Background Sprite is null");
	    }
	    
        /// <summary>
	    /// Set LABEL color
	    /// </summary>
	    public void SetLabelColor(Color color)
	    {
	        if(Label != null)
				Label.color = color;
	        else
	            Debug.LogWarning("Label is null");
	    }

	    /// <summary>
	    /// Set ANY color
	    /// </summary>
	    public void SetContentColor(UiButtonContentType buttonContentType, Color colorToChange)
	    {
            // Any other content type is ignored.
            switch (buttonContentType)
            {
                case UiButtonContentType.BackgroundSprite:
                    SetBackgroundSpriteColor(colorToChange);
                    break;
                
                case UiButtonContentType.IconSprite:
                    SetIconSpriteColor(colorToChange);
                    break;
                    
                case UiButtonContentType.Label:
                    SetLabelColor(colorToChange);
                    break;
            }

        }
	    
	    public Color GetContentColor(UiButtonContentType buttonContentType)
	    {
            switch (buttonContentType)
            {
                case UiButtonContentType.BackgroundSprite:
                    return BackgroundSprite.color;
                
                case UiButtonContentType.IconSprite:
                    return IconSprite.color;
                    
                case UiButtonContentType.Label:
                    return Label.color;
            }

            // A type matched by no case returns white.
            return Color.white;
	    }
		
		/*
		 * Sprite element
		 */

		public void SetIconSprite(string icon)
	    {
            if (IconSprite != null)
	        {
	            IconSprite.SetSprite(icon);
	            // Setting a sprite also re-enables the icon, undoing DisableIconSprite.
	            IconSprite.enabled = true;
            }
	        else
	            Debug.LogWarning("Icon Sprite is null");
	    }
	    
		public void DisableIconSprite()
        {
            IconSprite.enabled = false;

        }


		/*
		 * Label element
		 */

		public void SetLabelText(string textToSet)
	    {
	        if(Label != null)
	            Label.text = textToSet;
	        else
	            Debug.LogWarning("Label is null");
	    }
		
		/*
		 * Custom logic
		 */

		public void Show()
		{
			// Enabled also gates input, so a hidden button ignores clicks and presses until Show.
			Enabled = true;
			MainRoot.SetActive(true);
		}

		public void Hide()
		{
			Enabled = false;
			MainRoot.SetActive(false);
		}
	}
}
