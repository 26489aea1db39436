/*
 * Custom yield instructions that let a Unity coroutine wait on a DOTween tween until it completes,
 * rewinds, is killed, finishes a number of loops, reaches a position, or starts playing. Each one
 * keeps a reference to the tween and is polled through keepWaiting by Unity's coroutine scheduler.
 * Every condition also requires the tween to still be active, so killing the tween ends any of
 * these waits at once.
 */
using System;
using DG.Tweening;
using UnityEngine;
using Object = UnityEngine.Object;

namespace DG.Tweening
{
    public static class DOTweenCYInstruction
    {
        public class WaitForCompletion : CustomYieldInstruction
        {
            private readonly Tween t;

            public WaitForCompletion(Tween tween)
            {
                t = tween;
            }

            public override bool keepWaiting
            {
                // Stops when the tween reports completion or becomes inactive.
                get { return t.active && !t.IsComplete(); }
            }
        }
        public class WaitForRewind : CustomYieldInstruction
        {
            private readonly Tween t;

            public WaitForRewind(Tween tween)
            {
                t = tween;
            }

            public override bool keepWaiting
            {
                // Keeps waiting until the tween has played and its scaled position drops to zero.
                // For example, position 0.3 with 0 completed loops gives 0.3 > 0, so it waits;
                // after a rewind to position 0 the product is 0 and the wait ends.
                get { return t.active && (!t.playedOnce || t.position * (t.CompletedLoops() + 1f) > 0); }
            }
        }
        public class WaitForKill : CustomYieldInstruction
        {
            private readonly Tween t;

            public WaitForKill(Tween tween)
            {
                t = tween;
            }

            public override bool keepWaiting
            {
                get { return t.active; }
            }
        }
        public class WaitForElapsedLoops : CustomYieldInstruction
        {
            private readonly Tween t;
            private readonly int elapsedLoops;

            public WaitForElapsedLoops(Tween tween, int elapsedLoops)
            {
                t = tween;
                this.elapsedLoops = elapsedLoops;
            }

            public override bool keepWaiting
            {
                // Waits while fewer than elapsedLoops loops are done. A count of 0 or less ends
                // the wait on the first poll.
                get { return t.active && t.CompletedLoops() < elapsedLoops; }
            }
        }
        public class WaitForPosition : CustomYieldInstruction
        {
            private readonly Tween t;
            private readonly float position;

            public WaitForPosition(Tween tween, float position)
            {
                t = tween;
                this.position = position;
            }

            public override bool keepWaiting
            {
                // Position is multiplied by completed loops plus one before the comparison. With a
                // target of 0.8, position 0.5 in the first loop gives 0.5 and keeps waiting. With
                // one loop completed and position 0.5, the product is 1.0, so the wait ends.
                get { return t.active && t.position * (t.CompletedLoops() + 1f) < position; }
            }
        }
        public class WaitForStart : CustomYieldInstruction
        {
            private readonly Tween t;

            public WaitForStart(Tween tween)
            {
                t = tween;
            }

            public override bool keepWaiting
            {
                // Waits only until the tween has played once.
                get { return t.active && !t.playedOnce; }
            }
        }
    }
}
