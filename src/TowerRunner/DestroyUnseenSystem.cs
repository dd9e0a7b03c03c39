/*
 * Marks every tower-coordinate entity below DestroyFloor with Die. Because GenerateNewLevelSystem
 * keeps shifting floors down, passed parts of the tower cross that line.
 */
using Unity.Entities;
using Unity.Jobs;

namespace TowerRunner
{
    [UpdateAfter(typeof(ConvertFromPolarToWorldSystem))]
    public class DestroyUnseenSystem : ComponentSystem
    {
        [Inject] public Groups.TowerCoordinatesGroup TowerCoordinatesGroup;

        protected override void OnUpdate()
        {
            for (int i = 0; i < TowerCoordinatesGroup.Length; i++)
            {
                if (TowerCoordinatesGroup.TowerCoordinates[i].Floor < StaticData.Description.DestroyFloor)
                {
                    PostUpdateCommands.AddComponent(TowerCoordinatesGroup.Entities[i], new Die());
                }
            }
        }
    }
}
