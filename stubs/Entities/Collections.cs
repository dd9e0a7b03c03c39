// Stand-in for Unity.Collections and Unity.Jobs: native containers backed by managed storage, and
// jobs that run at once on the calling thread, batch after batch.
using System;
using System.Collections.Generic;

namespace Unity.Collections
{
    public enum Allocator
    {
        Invalid,
        None,
        Temp,
        TempJob,
        Persistent
    }

    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Parameter)]
    public sealed class ReadOnlyAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Parameter)]
    public sealed class WriteOnlyAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class NativeDisableParallelForRestrictionAttribute : Attribute
    {
    }

    /// <summary>Copies share their storage, as native arrays do.</summary>
    public struct NativeArray<T> where T : struct
    {
        private readonly T[] _items;

        public NativeArray(int length, Allocator allocator) => _items = new T[length];

        public NativeArray(T[] array, Allocator allocator) => _items = (T[])array.Clone();

        public int Length => _items.Length;

        public T this[int index]
        {
            get => _items[index];
            set => _items[index] = value;
        }

        /// <summary>
        /// Does nothing here; Unity's Dispose frees the native memory.
        /// </summary>
        public void Dispose()
        {
        }
    }

    public struct NativeList<T> where T : struct
    {
        private readonly List<T> _items;

        public NativeList(Allocator allocator) => _items = new List<T>();

        public int Length => _items.Count;

        public T this[int index]
        {
            get => _items[index];
            set => _items[index] = value;
        }

        public void Add(T item) => _items.Add(item);

        public void Clear() => _items.Clear();

        /// <summary>Moves the last item into the removed slot.</summary>
        public void RemoveAtSwapBack(int index)
        {
            _items[index] = _items[_items.Count - 1];
            _items.RemoveAt(_items.Count - 1);
        }

        public void Dispose()
        {
        }
    }
}

namespace Unity.Jobs
{
    public interface IJob
    {
        void Execute();
    }

    public interface IJobParallelForBatch
    {
        void Execute(int startIndex, int count);
    }

    public struct JobHandle
    {
        public void Complete()
        {
        }
    }

    public static class IJobExtensions
    {
        public static JobHandle Schedule<T>(this T jobData, JobHandle dependsOn = default) where T : struct, IJob
        {
            // Runs the job at once on the calling thread and ignores dependsOn; Unity queues it on
            // worker threads, and its results are only certain after Complete.
            jobData.Execute();
            return default;
        }
    }

    public static class IJobParallelForBatchExtensions
    {
        /// <summary>Execute(start, count) for each batch of batchSize indices, in order.</summary>
        public static JobHandle ScheduleBatch<T>(this T jobData, int arrayLength, int batchSize, JobHandle dependsOn = default)
            where T : struct, IJobParallelForBatch
        {
            // Batches run one after another on this thread rather than spread over Unity's worker
            // threads.
            for (var start = 0; start < arrayLength; start += batchSize) jobData.Execute(start, Math.Min(batchSize, arrayLength - start));
            return default;
        }
    }
}
