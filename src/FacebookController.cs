using Facebook.Unity;
using UnityEngine;

public class FacebookController : MonoBehaviour
{
    /// <summary>
    /// Reports the launch at once if the SDK is ready; FB.Init completes asynchronously, so
    /// otherwise activation waits for its callback.
    /// </summary>
    private void Awake()
    {
        if (FB.IsInitialized)
        {
            FB.ActivateApp();
        }
        else
        {
            //Handle FB.Init
            FB.Init(() =>
            {
                FB.ActivateApp();
            });
        }
    }
    
    /// <summary>
    /// Only a resume (pauseStatus false) is reported; going to background sends nothing.
    /// </summary>
    private void OnApplicationPause(bool pauseStatus)
    {
        // Check the pauseStatus to see if we are in the foreground
        // or background
        if (!pauseStatus)
        {
            //app resume
            if (FB.IsInitialized)
            {
                FB.ActivateApp();
            }
            else
            {
                //Handle FB.Init
                FB.Init(() =>
                {
                    FB.ActivateApp();
                });
            }
        }
    }

    void Update()
    {
        
    }
}
