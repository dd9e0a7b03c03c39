/*
 * Holds shared entity archetypes as static fields, so systems, screens and factories can create
 * entities with a fixed component layout in one call. Create must run once against an
 * EntityManager before any field is read; until then each field holds a default archetype.
 * GameOverArchetype, InFire, ContinueLevel, FirstClick, SegmentBounds and AddRubin each carry a
 * single component. Camera, GameObject, Character, CharacterView and Obstacle combine transform
 * components such as Position and Rotation with gameplay data like TowerCoordinates or Radius.
 */
using Unity.Entities;
using Unity.Transforms;

namespace TowerRunner
{
    public static class Archetypes
    {
        public static EntityArchetype GameOverArchetype;
        public static EntityArchetype InFire;
        public static EntityArchetype Obstacle;
        public static EntityArchetype Character;
        public static EntityArchetype GameObject;
        public static EntityArchetype SegmentBounds;
        public static EntityArchetype Camera;
        public static EntityArchetype CharacterView;
        public static EntityArchetype AddRubin;
        public static EntityArchetype ContinueLevel;
        public static EntityArchetype FirstClick;

        /// <summary>
        /// Assigns every field from the given manager, so calling it again overwrites all of them
        /// with archetypes of that manager.
        /// </summary>
        public static void Create(EntityManager entityManager)
        {
            GameOverArchetype = entityManager.CreateArchetype(typeof(GameOver));
            InFire = entityManager.CreateArchetype(typeof(InFire));
            ContinueLevel = entityManager.CreateArchetype(typeof(ContinueLevel));
            FirstClick = entityManager.CreateArchetype(typeof(FirstClick));
            SegmentBounds = entityManager.CreateArchetype(typeof(SegmentBounds));
            Camera = entityManager
                .CreateArchetype(
                    typeof(CameraMarker),
                    typeof(TowerCoordinates),
                    typeof(Radius),
                    typeof(Rotation),
                    typeof(Position)
                );
            GameObject = entityManager
                .CreateArchetype(
                    typeof(Position),
                    typeof(Scale),
                    typeof(Rotation)
                );
            AddRubin = entityManager
                .CreateArchetype(
                    typeof(AddRubin)
                );
            // CharacterFactory creates entities of this archetype and then sets AngularSpeed,
            // VerticalSpeed, TowerCoordinates and Radius on them.
            Character = entityManager
                .CreateArchetype(
                    typeof(Position),
                    typeof(Rotation),
                    typeof(Player),
                    typeof(Radius),
                    typeof(TowerCoordinates),
                    typeof(VerticalSpeed),
                    typeof(AngularSpeed)
                );
            // The view is kept on a separate entity whose ViewLink points at a GameObject.
            // CharacterFactory ties it to a Character entity through an Attach component.
            CharacterView = entityManager
                .CreateArchetype(
                    typeof(Position),
                    typeof(Rotation),
                    typeof(CharacterViewMarker),
                    typeof(ViewLink),
                    typeof(PlayerRotation)
                );
            Obstacle = entityManager
                .CreateArchetype(
                    typeof(SegmentType),
                    typeof(TowerCoordinates),
                    typeof(Position),
                    typeof(Rotation)
                );
        }
    }
}
