/*
 * Builds the player from two entities. A Character entity holds tower coordinates, radius and
 * speeds. A CharacterView entity links to an instantiated prefab with the current skin as a child
 * object. A third entity with an Attach component makes the character the parent of the view. The
 * view component and its trail renderer are also stored in ViewCache statics for direct access.
 */
using Unity.Entities;
using Unity.Transforms;
using UnityEngine;
using Object = UnityEngine.Object;

namespace TowerRunner
{
    public class CharacterFactory
    {
        private readonly EntityManager _entityManager;
        private readonly CharacterCollection _characterCollection;
        private readonly GameObject _prefab;

        public CharacterFactory(EntityManager entityManager, CharacterCollection characterCollection, GameObject prefab)
        {
            _entityManager = entityManager;
            _characterCollection = characterCollection;
            _prefab = prefab;
        }

        /// <summary>
        /// floor and angle go into TowerCoordinates and radius into Radius. The speeds come from
        /// StaticData.Description, so it must be set before this is called.
        /// </summary>
        public void Create(float floor, float angle, float radius)
        {
            var character = _entityManager.CreateEntity(Archetypes.Character);
            _entityManager.SetComponentData(character, new AngularSpeed
            {
                Value = StaticData.Description.CharacterSpeed
            });
            _entityManager.SetComponentData(character, new VerticalSpeed
            {
                Value = StaticData.Description.VerticalSpeed
            });
            _entityManager.SetComponentData(character, new TowerCoordinates
            {
                Angle = angle,
                Floor = floor
            });
            _entityManager.SetComponentData(character, new Radius
            {
                Value = radius
            });

            var characterView = _entityManager.CreateEntity(Archetypes.CharacterView);
            _entityManager.SetComponentData(characterView, new PlayerRotation
            {
                Value = StaticData.Description.PlayerAngularSpeedBoost
            });

            var Obj = Object.Instantiate(StaticData.Views.CharacterPrefab);
            var characterView1 = Obj.GetComponent<CharacterView>();
            ViewCache.Trail = characterView1.TrailRenderer;
            // The skin is instantiated as a child of the view object, so it moves with the view's
            // transform.
            var child = Object.Instantiate(_characterCollection.GetCurrentSkin().Prefab, Obj.transform);
            characterView1.SkinView = child;
            ViewCache.CharacterView = characterView1;

            // CreateFromInstance returns an id that ViewLink stores. ChangeSegmentTypeSystem uses
            // ids like this to look up instances in ViewCache.ViewInstances.
            _entityManager.SetComponentData(characterView, new ViewLink
            {
                Id = ViewCache.CreateFromInstance(Obj)
            });

            // Attach lives on its own entity, naming the character as Parent and the view as
            // Child.
            var attachment = _entityManager.CreateEntity();
            _entityManager.AddComponentData<Attach>(attachment, new Attach
            {
                Child = characterView,
                Parent = character
            });
        }
    }
}
