/*
 * Adds the named scene to the current one with an asynchronous additive load. The load is skipped
 * when that scene is already loaded, so no second copy appears.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

namespace TowerRunner
{
    public class LoadScene : MonoBehaviour
    {
        public string SceneName;
        
        public void Start()
        {
            if(!SceneManager.GetSceneByName(SceneName).isLoaded)
                  SceneManager.LoadSceneAsync(SceneName, LoadSceneMode.Additive);
        }
    }
}
