using UnityEngine;

namespace TowerRunner
{
    /// <summary>
    /// The prefabs and scene objects the game is shown through. ViewInstances is indexed by segment
    /// type; SIMPLE has no view.
    /// </summary>
    [System.Serializable]
    public class Views
    {
        public GameObject CharacterPrefab;
        public MeshFilter ZoneLine;
        public GameObject Lava;
        public ViewInstance[] ViewInstances;
        public DebugQuad DebugQuad;

        [System.Serializable]
        public class ViewInstance
        {
            public GameObject Prefab;
        }
    }
}
