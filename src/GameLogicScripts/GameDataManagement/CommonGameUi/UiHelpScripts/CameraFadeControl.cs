/*
 * Runs a scripted camera sequence by fading a full-screen quad's material alpha and playing sounds
 * through the GameManager found at Awake. Awake makes the quad opaque and hides the engine fire.
 * StartFadeIn clears the quad over 3.5 seconds with engine sound, and StartFadeOut darkens it over
 * 4 seconds while showing full-screen text. The engine methods switch to the crash sound and show
 * the fire.
 */
using System.Collections;
using CoreScripts;
using UnityEngine;

namespace GameLogicScripts.GameDataManagement.CommonGameUi.UiHelpScripts
{
    public class CameraFadeControl : MonoBehaviour
    {
        public Renderer FadeQuadRenderer;
        public GameObject EngineFire;
        private GameManager _gameManager;

        void Awake()
        {
            _gameManager = FindObjectOfType<GameManager>();

            // Renderer.material gives this renderer its own material instance, so alpha changes
            // affect only this quad.
            var mat = FadeQuadRenderer.material;
            mat.color = new Color(mat.color.r, mat.color.g, mat.color.b, 1);
            
            EngineFire.SetActive(false);
        }

        public void StartFadeIn()
        {
            StartCoroutine(ChangeAlpha(3.5f, 1, 0));
            _gameManager.SoundManager.PlayAtmoshere("airplane_engine_work", 0.5f, 1, true);
        }
        
        public void StartFadeOut()
        {
            StartCoroutine(ChangeAlpha(4, 0, 1));
            
            _gameManager.DisplayManager.ShowFullScreenText("OCEAN IS HOME", 3f, 4, 2);
        }
        
        private IEnumerator ChangeAlpha(float time, float from, float to)
        {
            var mat = FadeQuadRenderer.material;
            
            float timeChange = 0;
            // Each frame sets alpha to the fraction of time elapsed; with a time of 4, after 1 s
            // the quad is a quarter of the way from from to to.
            while (timeChange < time)
            {
                mat.color = new Color(mat.color.r, mat.color.g, mat.color.b, Mathf.Lerp(from, to, timeChange / time));
                timeChange += Time.deltaTime;        
                yield return new WaitForEndOfFrame();
            }
        }

        public void StartEngineFailureSounds()
        {
            _gameManager.SoundManager.StopAtmosphere("airplane_engine_work", 0);
            _gameManager.SoundManager.PlayAtmoshere("airplane_crash", 0, 1, false);
        }
        
        public void StartEngineFire()
        {
            EngineFire.SetActive(true);
        }

        public void StartNewGame()
        {

        }
    }
}
