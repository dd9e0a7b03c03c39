/*
 * Adds the reward on each AddRubin entity to the saved rubin total, then destroys that entity so
 * the reward counts once.
 */
using Unity.Collections;
using Unity.Entities;
using Unity.Jobs;
using Unity.Mathematics;
using Unity.Rendering;
using Unity.Transforms;

namespace TowerRunner
{
    public class AddRubinsSystem : ComponentSystem
    {
        [Inject] public Groups.AddRubin AddRubin;

        protected override void OnUpdate()
        {
            for (int i = 0; i < AddRubin.Length; i++)
            {
                var rubins = AddRubin.Value[i].Value;
                // Each write saves to PlayerPrefs and raises RubinsChanged, once per reward
                // entity.
                StaticData.Rubins += rubins;
                PostUpdateCommands.DestroyEntity(AddRubin.Entities[i]);
            }
        }
    }
}
