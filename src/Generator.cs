/*
 * Builds a tower level as ECS entities from the level asset: Start publishes the logic, views and
 * description to StaticData, creates archetypes and the tower factory, then calls Regenerate.
 * Regenerate tears down every entity and cached view, frames the camera on the tower, queues the
 * tower through a command buffer and adds a LevelData entity before playing the buffer back.
 */
using TowerRunner;
using Unity.Collections;
using Unity.Entities;
using UnityEngine;

public class Generator : MonoBehaviour
{
    public LevelDescriptionAsset Level;
    public ColumnCollectionAsset ColumnCollectionAsset;

    public Logic CurrentLogic;
    public Views CurrentViews;
    public Description CurrentDescription;
    private TowerFactory towerFactory;

    public Camera Camera;

    public Transform ElementsRoot;
    public Transform UniqueElementsRoot;
    public Transform RequiredElementsRoot;

    public bool IsRectangle = true;

    private void Start()
    {
        StaticData.Views = CurrentViews;
        StaticData.Description = CurrentDescription;
        StaticData.Logic = CurrentLogic;
        var entityManager = World.Active.GetOrCreateManager<EntityManager>();
        Archetypes.Create(entityManager);

        towerFactory = new TowerFactory(entityManager, ColumnCollectionAsset);

        towerFactory.DebugElementsRoot = ElementsRoot;
        towerFactory.UniqueElementsRoot = UniqueElementsRoot;
        towerFactory.RequiredElementsRoot = RequiredElementsRoot;

        Regenerate();
    }

    private void Update()
    {
        StaticData.isRectangle = IsRectangle;
    }

    public void Regenerate()
    {
        var em = World.Active.GetOrCreateManager<EntityManager>();

        // Every entity in the world is destroyed, not only the ones made for the tower.
        var entities = em.GetAllEntities(Allocator.Temp);
        for (var i = 0; i < entities.Length; i++)
        {
            em.DestroyEntity(entities[i]);
        }

        foreach (var gObject in ViewCache.ViewInstances.Values)
        {
            Destroy(gObject);
        }

        ViewCache.ViewInstances.Clear();

        // Centres the camera on the tower; with a size of 2, 4 sides and 10 floors, x is 4, y is 9
        // and the orthographic half-height is 10.
        Camera.transform.position = new Vector3(TowerFactory.DebugSize * Level.Sides / 2, TowerFactory.DebugSize * Level.Floors / 2 - TowerFactory.DebugSize / 2, 0);
        Camera.orthographicSize = TowerFactory.DebugSize * Level.Floors / 2;


        var entityCommandBuffer = new EntityCommandBuffer(Allocator.Persistent);

        towerFactory.Fill(ref entityCommandBuffer, Level, 4, true);

        var entity = em.CreateEntity();

        em.AddComponentData(entity,
            new LevelData
            {
                Floors = Level.Floors,
                FloorHeight = Level.FloorHeight,
                Radius = Level.Radius,
                PerRubin = Level.PerRubin,
                Sides = Level.Sides
            });

        // Playback applies the queued tower entities to the manager; the buffer holds native
        // memory, so it must be disposed afterwards.
        entityCommandBuffer.Playback(em);
        entityCommandBuffer.Dispose();
    }
}
