/*
 * Screen shown when a level is lost. Showing it asks the ad manager to load a rewarded video and
 * an interstitial. Its Restart button starts the level over by destroying every entity and then
 * reloading the active scene.
 */
using Unity.Collections;
using Unity.Entities;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace TowerRunner
{
    public class LoseScreen : Screen
    {
        public ContinueScreen ContinueScreen;
        public Screen RestartScreen;
        
        public Button Restart;
        
        void Awake()
        {
            Restart.onClick.AddListener(OnRestartClick);
        }

     
        public override void Show()
        {
            base.Show();

            StaticData.AdManager.RequestVideo();
            StaticData.AdManager.RequestInterstitial();
        }

     
        private void OnRestartClick()
        {
            // The entity world is not part of the scene, so its entities survive the reload;
            // destroying them all first leaves Game.Start to build the level in an empty world.
            var entityManager = World.Active.GetExistingManager<EntityManager>();
            var list = entityManager.GetAllEntities(Allocator.Temp);

            for (int i = 0; i < list.Length; i++)
            {
                entityManager.DestroyEntity(list[i]);
            }
            
            SceneManager.LoadScene(SceneManager.GetActiveScene().name);
        }

       
    }
}
