/*
 * Runs each spike through a four-state cycle every frame: show, wait, hide, wait, then show again.
 * Each entity's timer advances by the frame time and its view's spike root slides between the
 * view's min and max positions. The segment type flips to AnimatedSpike when the spike is fully
 * out and to Empty when fully in, so it keeps the previous type during each slide.
 */
using Unity.Entities;
using UnityEngine;

namespace TowerRunner
{
    public class AnimatedSpikeSystem : ComponentSystem
    {
        [Inject] public Groups.AnimatedSpikeGroup AnimatedSpikeGroup;

        protected override void OnUpdate()
        {
            var deltaTime = Time.deltaTime;

            for (var i = 0; i < AnimatedSpikeGroup.Length; i++)
            {
                var dynamicTypeTime = AnimatedSpikeGroup.DinamicTypeTime[i];

                dynamicTypeTime.Value += deltaTime;

                var viewLink = AnimatedSpikeGroup.ViewLink[i];
                // The view is looked up in ViewCache by the entity's link id; the cached object
                // must carry a SpikeView.
                var spikeView = ViewCache.ViewInstances[viewLink.Id].GetComponent<SpikeView>();

                var info = AnimatedSpikeGroup.AnimationInfo[i];
                var currentState = AnimatedSpikeGroup.CurrentState[i];

                var root = spikeView.SpikeRoot;

                switch (currentState.Value)
                {
                    case SpikeState.Show:
                    {
                        root.localPosition = Vector3.MoveTowards(root.localPosition, spikeView.MaxSpikePosition,
                            info.ShowVelocity * deltaTime);

                        // MoveTowards lands on the target exactly, so this fires on the frame the
                        // spike arrives, and the timer restarts to count the hide delay.
                        if (root.localPosition == spikeView.MaxSpikePosition)
                        {
                            currentState.Value = SpikeState.WaitingToHide;
                            dynamicTypeTime.Value = 0;
                            AnimatedSpikeGroup.Segment[i] = new SegmentType {Type = SegmentType.AnimatedSpike};
                        }
                    }
                        break;
                    case SpikeState.WaitingToHide:
                    {
                        if (dynamicTypeTime.Value > info.Delay)
                        {
                            currentState.Value = SpikeState.Hide;
                            dynamicTypeTime.Value = 0;
                        }
                    }
                        break;
                    case SpikeState.Hide:
                    {
                        root.localPosition = Vector3.MoveTowards(root.localPosition, spikeView.MinSpikePosition,
                            info.HideVelocity * deltaTime);

                        if (root.localPosition == spikeView.MinSpikePosition)
                        {
                            currentState.Value = SpikeState.WaitingToShow;
                            // Once fully retracted, the segment counts as Empty until the spike is
                            // fully out again.
                            AnimatedSpikeGroup.Segment[i] = new SegmentType {Type = SegmentType.Empty};

                            dynamicTypeTime.Value = 0;
                        }
                    }
                        break;
                    case SpikeState.WaitingToShow:
                    {
                        if (dynamicTypeTime.Value > info.DelayBeforeNext)
                        {
                            currentState.Value = SpikeState.Show;
                            dynamicTypeTime.Value = 0;
                        }
                    }
                        break;
                }

                // State and timer are struct copies, so they are written back here or the changes
                // made above would be lost.
                AnimatedSpikeGroup.CurrentState[i] = currentState;

                AnimatedSpikeGroup.DinamicTypeTime[i] = dynamicTypeTime;
            }
        }
    }
}
