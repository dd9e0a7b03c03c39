/*
 * Builds a level when a CreateLevel request and level data both exist. It picks a level
 * description by the request's index and has TowerFactory fill and create the tower into a
 * temporary command buffer. That buffer is played back immediately, and the request is destroyed
 * afterwards. Init must be called before the first update that finds a request, because it creates
 * the TowerFactory.
 */
using System.Linq;
using static TowerRunner.Groups;
using Unity.Collections;
using Unity.Entities;

namespace TowerRunner
{
    public class CreateLevelSystem : ComponentSystem
    {
        [Inject] public CreateLevelGroup CreateLevel;
        [Inject] public LevelDataGroup LevelData;
        [Inject] public CurrentLevelGroup CurrentLevel;

        private TowerFactory _towerFactory;

        public void Init()
        {
            _towerFactory = new TowerFactory(EntityManager, StaticData.Levels.ColumnCollectionAsset);
        }

        protected override void OnUpdate()
        {
            if (CreateLevel.Length == 0 || LevelData.Length == 0)
            {
                return;
            }

            // Requests beyond the first are destroyed, so several requests in one frame build only
            // one level.
            if (CreateLevel.Length > 1)
            {
                for (var i = 1; i < CreateLevel.Length; i++)
                {
                    PostUpdateCommands.DestroyEntity(CreateLevel.Entities[i]);
                }
            }

            var itemIndex = CreateLevel.Index;
            var levels = StaticData.Levels.Levels;
            // An index past the end wraps around: with 5 levels, index 7 uses level 2.
            var levelDescriptionAsset = levels.ElementAtOrDefault(itemIndex);
            if (levelDescriptionAsset == null)
            {
                var inRangeItemIndex = itemIndex % levels.Length;
                levelDescriptionAsset = levels.ElementAtOrDefault(inRangeItemIndex);
            }

            // The level commands use their own buffer, played back within this update, so the
            // tower exists before PostUpdateCommands destroys the request.
            var levelCommandBuffer = new EntityCommandBuffer(Allocator.Temp);
            _towerFactory.Fill(ref levelCommandBuffer, levelDescriptionAsset, 4, false);
            _towerFactory.CreateTower(ref levelCommandBuffer, levelDescriptionAsset);

            PostUpdateCommands.DestroyEntity(CreateLevel.Entities[0]);

            levelCommandBuffer.Playback(EntityManager);
            // The temporary buffer is disposed right after playback, as its Temp allocation only
            // lasts for this update.
            levelCommandBuffer.Dispose();
        }
    }
}
