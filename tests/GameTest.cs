/*
 * Base class for the game tests. xUnit makes a new instance per test, so the constructor gives
 * each test its own temporary data folder through the data-path environment variable. It also
 * clears ADS_NO_FILL, resets the engine and captures the console in Output, and Dispose puts the
 * console back. The helpers run host commands, count text in the captured output, and read or
 * create entities through the active World's EntityManager.
 */
using System;
using System.IO;
using System.Linq;
using Example;
using Unity.Entities;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// Each test starts from a fresh data folder and engine, with the console (the stand-ins'
    /// screen and speaker) captured.
    /// </summary>
    public abstract class GameTest : IDisposable
    {
        private readonly TextWriter _console = Console.Out;
        protected readonly StringWriter Output = new StringWriter();
        protected readonly string DataPath = Directory.CreateTempSubdirectory("towerrunner").FullName;

        protected GameTest()
        {
            Environment.SetEnvironmentVariable(Application.DataPathVariable, DataPath);
            Environment.SetEnvironmentVariable("ADS_NO_FILL", null);
            EngineHost.Reset();
            Console.SetOut(Output);
        }

        public void Dispose()
        {
            Console.SetOut(_console);
            Environment.SetEnvironmentVariable("ADS_NO_FILL", null);
        }

        protected static void Do(params string[] commands)
        {
            foreach (var command in commands) Assert.Equal("", Host.Execute(command));
        }

        /// <summary>
        /// Counts non-overlapping matches by how much removing them shortens the output: for "abab"
        /// and "ab", (4 - 0) / 2 = 2. An empty text throws.
        /// </summary>
        protected int Count(string text) => (Output.ToString().Length - Output.ToString().Replace(text, "").Length) / text.Length;

        protected static EntityManager Entities => World.Active.GetExistingManager<EntityManager>();

        protected static Entity[] With<T>()
        {
            var all = Entities.GetAllEntities();
            return Enumerable.Range(0, all.Length).Select(i => all[i]).Where(Entities.HasComponent<T>).ToArray();
        }

        protected static T Get<T>(Entity entity) where T : struct, IComponentData => Entities.GetComponentData<T>(entity);

        /// <summary>
        /// Single throws unless exactly one entity has the Player component.
        /// </summary>
        protected static Entity Player => With<TowerRunner.Player>().Single();

        protected static Entity Create(params IComponentData[] components)
        {
            var entity = Entities.CreateEntity();
            // dynamic makes the generic AddComponentData bind to each component's own runtime type
            // rather than to IComponentData.
            foreach (dynamic component in components) Entities.AddComponentData(entity, component);
            return entity;
        }

        protected static void Update<T>() where T : ComponentSystem => World.Active.GetExistingManager<T>().Update();

        protected static bool Shown(string screen) => UnityEngine.Object.FindObjectsOfType<TowerRunner.Screen>().Any(s => s.name == screen);
    }
}
