using Unity.Entities;
using Unity.Mathematics;
using Unity.Transforms;
using UnityEngine;
using Random = Unity.Mathematics.Random;
using Unity.Collections;
using Unity.Jobs;

namespace TowerRunner
{
}
