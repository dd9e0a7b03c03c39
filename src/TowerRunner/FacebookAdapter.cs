/*
 * Keeps one Facebook SDK adapter alive across scene loads. It reports app activation to the SDK at
 * startup and on every resume from pause, initializing the SDK first when needed.
 */
using Facebook.Unity;
using UnityEngine;
using Object = UnityEngine.Object;

namespace TowerRunner
{
    public class FacebookAdapter : MonoBehaviour
    {
        public static FacebookAdapter Instance;
        

        private void Awake()
        {
            // A second instance destroys its own object, so only the first one survives scene
            // loads.
            if (FacebookAdapter.Instance)
            {
                Destroy(gameObject);
                return;
            }

            Instance = this;
            Object.DontDestroyOnLoad(gameObject);

            if (FB.IsInitialized)
            {
                FB.ActivateApp();
            }
            else
            {
                FB.Init(() =>
                {
                    FB.ActivateApp();
                });
            }
            
        }

        private void OnDestroy()
        {
            // Clears the static reference only when it points to this object, so destroying a
            // duplicate leaves the live instance registered.
            if (Instance == this)
            {
                Instance = null;
            }
        }

        private void OnApplicationPause(bool pauseStatus)
        {
            // A false pauseStatus means the app is resuming.
            if (!pauseStatus)
            {
                if (FB.IsInitialized)
                {
                    FB.ActivateApp();
                }
                else
                {
                    FB.Init(() =>
                    {
                        FB.ActivateApp();
                    });
                }
            }
        }

    }
}
